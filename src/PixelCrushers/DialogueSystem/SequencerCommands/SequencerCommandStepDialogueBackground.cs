/*
 * Publishes StepDialogueBackgroundCommand and stops in the same call, without waiting for the
 * background to change.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem.SequencerCommands;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandStepDialogueBackground : MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("stepDialogueBackground");

            Publish(new StepDialogueBackgroundCommand());

            Stop();
        }
    }
}
