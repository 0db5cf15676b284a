/*
 * Publishes a ClearFxCommand and stops immediately. Because it derives from the plain
 * SequencerCommand, it publishes through uFrame's kernel event aggregator directly.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandClearFx : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("ClearFx");

            ClearFxCommand comm = new ClearFxCommand();
            uFrame.Kernel.uFrameKernel.EventAggregator.Publish<ClearFxCommand>(comm);

            Debug.Log("ClearFx End");
            Stop();
        }
    }
}
