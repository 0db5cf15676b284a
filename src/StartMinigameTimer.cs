/*
 * Minigame action that publishes a SetMinigameTimerCommand with a time limit and category, then
 * succeeds.
 */
using Welravia;
using UnityEngine;
using uFrame.Kernel;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia/Minigame")]
public class StartMinigameTimer : Action
{
    public SharedFloat timeLimit;
    public MinigameCategory gameCategory;

    SetMinigameTimerCommand cmd;

    public override void OnAwake()
    {
        cmd = new SetMinigameTimerCommand();
    }

    public override TaskStatus OnUpdate()
    {
        // One command instance from OnAwake is reused, with both fields overwritten before each
        // publish.
        cmd.Time = timeLimit.Value;
        cmd.Category = gameCategory;
        uFrameKernel.EventAggregator.Publish<SetMinigameTimerCommand>(cmd);
        return TaskStatus.Success;
    }
}
