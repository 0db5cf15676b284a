/*
 * Ends immediately without doing anything else, so the sequence continues at once.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandShowRateAppPopup : MMSequencerCommand
    {
        public void Start()
        {
            Stop();
        }
    }
}
