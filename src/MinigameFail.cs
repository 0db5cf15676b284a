/*
 * Minigame action that publishes a MinigameOverEvent through the uFrame event aggregator and
 * succeeds.
 */
using Welravia;
using UnityEngine;
using uFrame.Kernel;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia/Minigame")]
[RequireComponent(typeof(IsoObject))]
public class MinigameFail : Action
{
    /// <summary>
    /// Built once in OnAwake, and the same instance is published on every run.
    /// </summary>
    MinigameOverEvent evt;
    public override void OnAwake()
    {
        evt = new MinigameOverEvent();
    }

    public override TaskStatus OnUpdate()
    {

        uFrameKernel.EventAggregator.Publish(evt);
        return TaskStatus.Success;
    }
}
