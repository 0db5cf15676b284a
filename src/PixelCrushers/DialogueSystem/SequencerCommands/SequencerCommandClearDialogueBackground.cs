/*
 * Publishes ClearDialogueBackgroundCommand and stops at once, without waiting for the background
 * to clear.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem.SequencerCommands;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandClearDialogueBackground : MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("ClearDialogueBackground");

            Publish(new ClearDialogueBackgroundCommand());

            Stop();
        }
    }
}
