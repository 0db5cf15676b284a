// Replacement for the Pixel Crushers Dialogue System's DisplaySettings: the dialogue UI, when a subtitle waits for
// the continue button, and the language.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class DisplaySettings
    {
        /// <summary>The object that holds the dialogue UI component (TextMeshProDialogueUI).</summary>
        public GameObject dialogueUI;

        public SubtitleSettings subtitleSettings = new SubtitleSettings();

        public LocalizationSettings localizationSettings = new LocalizationSettings();

        public class SubtitleSettings
        {
            public enum ContinueButtonMode
            {
                /// <summary>A line ends when its sequence ends.</summary>
                Never,

                /// <summary>A line ends when the dialogue UI's continue is pressed.</summary>
                Always
            }

            public ContinueButtonMode continueButton = ContinueButtonMode.Never;

            /// <summary>Reading speed for the default duration of a line.</summary>
            internal float subtitleCharsPerSecond = 30f;

            /// <summary>The shortest default duration of a line with text.</summary>
            internal float minSubtitleSeconds = 2f;

            /// <summary>How long a text takes to read (the value of {{end}}): nothing for no text.</summary>
            internal float GetDefaultDuration(string text)
            {
                if (string.IsNullOrEmpty(text)) return 0f;
                return Mathf.Max(minSubtitleSeconds, text.Length / subtitleCharsPerSecond);
            }
        }

        public class LocalizationSettings
        {
            /// <summary>The language code the dialogue manager starts with; empty keeps Localization.Language.</summary>
            public string language = string.Empty;
        }
    }
}
