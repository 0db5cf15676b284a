/*
 * Publishes a SetDialogueBackgroundCommand whose spriteKey is the first parameter, which is null
 * when none is given, then stops.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem.SequencerCommands;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetDialogueBackground : MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("SetDialogueBackground");

            Publish(new SetDialogueBackgroundCommand()
            {
                spriteKey = GetParameter(0)
            });

            Stop();
        }
    }
}
