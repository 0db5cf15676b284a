// Replacement for the Pixel Crushers Dialogue System's TextMeshProBarkUI: shows a bark's line over its speaker for
// as long as the text takes to read (DialogueTime), then clears it. Hide/Show hide the text for a while without
// ending the bark.
using TMPro;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.TextMeshPro
{
    public class TextMeshProBarkUI : MonoBehaviour
    {
        public TextMeshProUGUI textMeshProUGUI;

        private float _endTime;

        /// <summary>True from the start of a bark until its time is up.</summary>
        public bool IsPlaying { get; private set; }

        private void Awake()
        {
            if (textMeshProUGUI == null) textMeshProUGUI = TextMeshProDialogueUI.FindOrCreate<TextMeshProUGUI>(transform, "textMeshProUGUI");
        }

        public void Show()
        {
            if (textMeshProUGUI != null) textMeshProUGUI.enabled = true;
        }

        public void Hide()
        {
            if (textMeshProUGUI != null) textMeshProUGUI.enabled = false;
        }

        internal void Bark(Subtitle subtitle, float duration)
        {
            if (textMeshProUGUI == null) Awake();
            textMeshProUGUI.text = subtitle.text;
            _endTime = DialogueTime.time + duration;
            IsPlaying = true;
            Show();
        }

        private void Update()
        {
            if (IsPlaying && DialogueTime.time >= _endTime) EndBark();
        }

        private void OnDisable()
        {
            if (IsPlaying) EndBark();
        }

        private void EndBark()
        {
            IsPlaying = false;
            if (textMeshProUGUI != null) textMeshProUGUI.text = string.Empty;
            Hide();
        }
    }
}
