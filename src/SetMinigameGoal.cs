using Welravia;
using UnityEngine;
using uFrame.Kernel;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Publish command to set goal. If you want to only check goal value, then this command is not required.
/// </summary>
[TaskCategory("Welravia/Minigame"), TaskDescription("SetType : SetMaxCount / CountUp \n CountUp means countup my current score. \n SetMaxCount will initialize current score to 0")]
public class SetMinigameGoal : Action
{
    public MinigameGoalType setType;
    public SharedInt value;
    /// <summary>
    /// A single command instance is reused, and both fields are overwritten before every publish.
    /// </summary>
    SetMinigameGoalCommand cmd;

    public override void OnAwake()
    {
        cmd = new SetMinigameGoalCommand();
    }

    /// <summary>
    /// Each run publishes again. With CountUp, repeated runs send the same value repeatedly.
    /// </summary>
    public override TaskStatus OnUpdate()
    {
        cmd.ControlCommand = setType;
        // Reads the current shared value at publish time, not at awake.
        cmd.Value = value.Value;
        uFrameKernel.EventAggregator.Publish<SetMinigameGoalCommand>(cmd);
        return TaskStatus.Success;
    }
}
