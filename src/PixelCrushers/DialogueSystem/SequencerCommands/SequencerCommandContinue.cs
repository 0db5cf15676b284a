/*
 * Publishes an OnContinueDialogueCommand and ends in the same call, so the sequence does not wait
 * on how it is handled.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem.SequencerCommands;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandContinue : MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("[Continue]");
            Publish(new OnContinueDialogueCommand());

            Debug.Log("Continue End");
            Stop();
        }
    }
}
