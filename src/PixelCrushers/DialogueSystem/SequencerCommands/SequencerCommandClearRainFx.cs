/*
 * Clears the rain effect through the FieldCamControlView on the main camera and stops in the same
 * call.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandClearRainFx : SequencerCommand
    {
        public void Start()
        {
            Camera.main.GetComponent<FieldCamControlView>().ClearRainFx();
            Stop();
        }
    }
}
