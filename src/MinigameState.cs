/*
 * Behavior tree condition that waits for a minigame outcome: OnAwake subscribes to success and
 * game-over events through the uFrame kernel, and the handlers set the state that OnUpdate reports
 * as Running, Success or Failure. OnStart resets the state to Running and starts the clock; a
 * success also publishes an analytics event with the fail count, quest name and seconds taken.
 * Both subscriptions are disposed when the behavior completes.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Welravia;
using UniRx;
using uFrame.Kernel;
using UnityEngine;

[TaskCategory("Welravia/Minigame")]
public class MinigameState : Conditional
{
    private enum MinigameCondition
    {
        Running,
        Success,
        Failure,
    }
    public SharedBool minigameResult;
    private MinigameCondition minigameCondition;
    System.IDisposable successEventHook;
    System.IDisposable failureEventHook;

    private System.DateTime _minigameStartDateTime;
    private int _failCount;
    private AnalyticsMinigameClearEvent _analyticsMinigameClearEvent = default(AnalyticsMinigameClearEvent);


    public override void OnAwake()
    {

        successEventHook =
            uFrameKernel.Instance.OnEvent<MinigameSuccessEvent>().Subscribe(Success);
        failureEventHook =
            uFrameKernel.Instance.OnEvent<MinigameOverEvent>().Subscribe(Failure);
        _analyticsMinigameClearEvent = default(AnalyticsMinigameClearEvent);
        // Reset only here, so failures from earlier runs of this task add up until a success is
        // reported.
        _failCount = 0;
    }

    public override void OnStart()
    {
        minigameCondition = MinigameCondition.Running;
        _minigameStartDateTime = System.DateTime.Now;
        minigameResult.Value = false;
    }

    private void Success(MinigameSuccessEvent evt)
    {
        minigameCondition = MinigameCondition.Success;
        minigameResult.Value = true;

        _analyticsMinigameClearEvent.FailCount = _failCount;
        // GameName is filled only when a current quest exists; otherwise the event keeps whatever
        // name it held before.
        if( MMTools.ConversationManager.QuestManager.CurQuestInfo != null )
        {
            _analyticsMinigameClearEvent.GameName = MMTools.ConversationManager.QuestManager.CurQuestInfo.FullName;
        }
        // Whole seconds since the latest OnStart, truncated: 90.7 seconds gives 90.
        _analyticsMinigameClearEvent.ClearTimespan = (int)(System.DateTime.Now - _minigameStartDateTime).TotalSeconds;
        uFrameKernel.Instance.Publish(_analyticsMinigameClearEvent);
    }

    private void Failure(MinigameOverEvent evt)
    {
        minigameCondition = MinigameCondition.Failure;
        _failCount++;
    }

    public override TaskStatus OnUpdate()
    {
        switch (minigameCondition)
        {
            case MinigameCondition.Running:
                return TaskStatus.Running;
            case MinigameCondition.Success:
                minigameResult.Value = true;
                return TaskStatus.Success;
            case MinigameCondition.Failure:
                return TaskStatus.Failure;
        }

        // Only reached for a value outside the three named states.
        return TaskStatus.Failure;
    }

    public override void OnBehaviorComplete()
    {
        base.OnBehaviorComplete();
        successEventHook.Dispose();
        failureEventHook.Dispose();
    }
}
