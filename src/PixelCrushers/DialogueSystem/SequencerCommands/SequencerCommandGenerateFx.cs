/*
 * Publishes a GenerateFxCommand built from six parameters: name, effect name, x, y, play-on-awake
 * flag and loop delay. Missing numbers default to 0 and the flag to false, and z is always 0. It
 * uses uFrame's kernel aggregator directly because it derives from the plain SequencerCommand.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandGenerateFx : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("GenerateFx");

            GenerateFxCommand comm = new GenerateFxCommand();
            comm.Name = GetParameter(0);
            comm.FxName = GetParameter(1);
            Vector3 pos = Vector3.zero; 
            pos.x = GetParameterAsFloat(2, 0);
            pos.y = GetParameterAsFloat(3, 0);
            comm.Position = pos;
            comm.PlayOnAwake = GetParameterAsBool(4, false);
            comm.LoopDelay = GetParameterAsFloat(5, 0);
            Debug.LogFormat("name : {0}, fxName : {1}, pos : {2}, playOnAwake : {3}, loopDelay : {4}", comm.Name, comm.FxName,
                comm.Position, comm.PlayOnAwake, comm.LoopDelay);
            uFrame.Kernel.uFrameKernel.EventAggregator.Publish<GenerateFxCommand>(comm);

            Debug.Log("GenerateFx End");
            Stop();
        }
    }
}
