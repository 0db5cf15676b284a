/*
 * Minigame action that copies the goal, timer, category, number and password into a reused
 * StartMinigameCommand, publishes it through the uFrame event aggregator and succeeds.
 * OnBehaviorComplete sets the shared goal and timer back to 0.
 */
using Welravia;
using UnityEngine;
using uFrame.Kernel;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Publish TapMiniGame start event. TapMiniGame's goal can be send by this action. However, you should check TapMiniGameManager too.
/// </summary>
[TaskCategory("Welravia/Minigame"), TaskDescription("Publish MiniGame Start Command  \n MiniGame Category : Tap .. \n Usage : Goal - count to tap or time to push , Timer - timer/seconds")]
public class StartMiniGame : Action
{
    public SharedInt goal;
    public SharedFloat timer;
    public MinigameCategory gameCategory;
    public SharedInt minigameNumber;
    public SharedString password;
    /// <summary>
    /// Created once in OnAwake, then refilled and republished on every update.
    /// </summary>
    StartMinigameCommand cmd;

    public override void OnAwake()
    {
        cmd = new StartMinigameCommand();
    }

    public override TaskStatus OnUpdate()
    {
        cmd.Goal = goal.Value;
        cmd.Timer = timer.Value;
        cmd.MinigameCategory = gameCategory;
        cmd.MinigameNumber = minigameNumber.Value;
        cmd.Password = password.Value;
        uFrameKernel.EventAggregator.Publish<StartMinigameCommand>(cmd);
        return TaskStatus.Success;
    }

    /// <summary>
    /// Zeroes the shared variables themselves, so any other task reading them sees 0. The password
    /// and number are kept.
    /// </summary>
    public override void OnBehaviorComplete()
    {
        goal.Value = 0;
        timer.Value = 0;
    }
}
