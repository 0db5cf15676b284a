/*
 * Tells the effect object named by the first parameter to play, by publishing a ControlFxCommand
 * with the control string "play" through uFrame's kernel aggregator. StopFx sends "stop" the same
 * way, and the command ends without waiting.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandPlayFx : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("[PlayFx]");

            ControlFxCommand comm = new ControlFxCommand();
            comm.ObjectName = GetParameter(0);
            comm.ControlCommand = "play";
            Debug.LogFormat("objName : {0}, controlCommand : {1}", comm.ObjectName, comm.ControlCommand);
            uFrame.Kernel.uFrameKernel.EventAggregator.Publish<ControlFxCommand>(comm);

            Debug.Log("PlayFx End");
            Stop();
        }
    }
}
