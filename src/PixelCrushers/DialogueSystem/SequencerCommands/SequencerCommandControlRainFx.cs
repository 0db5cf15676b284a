/*
 * Passes an integer control code and a duration to FieldCamControlView.RainControl on the main
 * camera, then stops. Both values default to 0 when missing.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandControlRainFx : SequencerCommand
    {
        public void Start()
        {
            int controlCommand = GetParameterAsInt(0, 0);
            float duration = GetParameterAsFloat(1, 0);
            Camera.main.GetComponent<FieldCamControlView>().RainControl(controlCommand, duration);
            Stop();
        }
    }
}
