/*
 * Action that publishes one minigame event or command chosen by an enum field, then succeeds.
 * Success and Over publish events, while Finish and Prepare publish commands.
 */
using UnityEngine;
using Welravia;
using uFrame.Kernel;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Welravia/Action")]
    //set result command to minigamemannger
    [TaskDescription("Publish Mini Game Status ( Success, Over, Finish, Prepare")]
    public class PublishMiniGameResult : Action
    {
        public MinigameResult result;

        public override TaskStatus OnUpdate()
        {
            // Any value not listed, such as None, publishes nothing but still returns Success.
            switch (result)
            {
                case MinigameResult.Success:
                    uFrameKernel.Instance.Publish(new MinigameSuccessEvent());
                    break;
                case MinigameResult.Over:
                    uFrameKernel.Instance.Publish(new MinigameOverEvent());
                    break;
                case MinigameResult.Finish:
                    uFrameKernel.Instance.Publish(new FinishMinigameCommand());
                    break;
                case MinigameResult.Prepare:
                    uFrameKernel.Instance.Publish(new PrepareMinigameCommand());
                    break;
            }
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // After a reset the task publishes nothing until a result is chosen again.
            result = MinigameResult.None;
        }
    }
}
