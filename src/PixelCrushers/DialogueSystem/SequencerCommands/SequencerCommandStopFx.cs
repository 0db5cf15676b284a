/*
 * Sends "stop" to the effect object named by the first parameter, through a ControlFxCommand on
 * uFrame's kernel aggregator, and ends at once. It is the counterpart of PlayFx.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandStopFx : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("StopFx");

            ControlFxCommand comm = new ControlFxCommand();
            comm.ObjectName = GetParameter(0);
            comm.ControlCommand = "stop";
            Debug.LogFormat("objName : {0}, controlCommand : {1}", comm.ObjectName, comm.ControlCommand);
            uFrame.Kernel.uFrameKernel.EventAggregator.Publish<ControlFxCommand>(comm);

            Debug.Log("StopFx End");
            Stop();
        }
    }
}
