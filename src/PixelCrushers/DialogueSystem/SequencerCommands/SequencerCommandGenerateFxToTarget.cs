/*
 * Publishes a GenerateFxToTargetCommand that attaches an effect to an existing object instead of a
 * fixed position. The parameters are name, effect name, target type, target name, play-on-awake
 * flag (default false) and loop delay (default 0). The target is looked up before anything is
 * published.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandGenerateFxToTarget : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("GenerateFxToTarget");

            GenerateFxToTargetCommand comm = new GenerateFxToTargetCommand();
            comm.Name = GetParameter(0);
            comm.FxName = GetParameter(1);
            ObjectType targetType = MMTools.ConvertStringToEnum<ObjectType>(GetParameter(2));
            string targetName = GetParameter(3);
            comm.TargetObject = MMTools.GetObject(targetType, targetName);
            // A missing target is logged only as a plain message, not an error, and the command
            // ends without publishing.
            if(comm.TargetObject == null)
            {
                Debug.LogFormat("can't find target object. targetType : {0}, targetName : {1}", targetType.ToString(), targetName);
                Stop();
                return;
            }
            comm.PlayOnAwake = GetParameterAsBool(4, false);
            comm.LoopDelay = GetParameterAsFloat(5, 0);
            Debug.LogFormat("name : {0}, fxName : {1}, targetType : {2}, targetName : {3}, playOnAwake : {4}, loopDelay : {5}", 
                comm.Name, comm.FxName, targetType.ToString(), targetName,
                comm.PlayOnAwake, comm.LoopDelay);
            uFrame.Kernel.uFrameKernel.EventAggregator.Publish<GenerateFxToTargetCommand>(comm);

            Debug.Log("GenerateFxToTarget End");
            Stop();
        }
    }
}
