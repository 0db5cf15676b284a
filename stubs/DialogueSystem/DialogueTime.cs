// Replacement for the Pixel Crushers Dialogue System's DialogueTime: the clock of sequences, barks and subtitles,
// either real time (not slowed or sped up by Time.timeScale) or game time.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueTime
    {
        public enum TimeMode
        {
            Realtime,
            Gameplay
        }

        public static TimeMode Mode { get; set; } = TimeMode.Realtime;

        /// <summary>Seconds on the current clock.</summary>
        internal static float time => Mode == TimeMode.Gameplay ? Time.time : Time.realtimeSinceStartup;
    }
}
