/*
 * Calls SetRainFxToCamera on the main camera's FieldCamControlView and stops in the same call.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandCreateRainFx : SequencerCommand
    {
        public void Start()
        {
            Camera.main.GetComponent<FieldCamControlView>().SetRainFxToCamera();
            Stop();
        }
    }
}
