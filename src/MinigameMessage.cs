/*
 * Minigame action that publishes a MinigameMessageCommand carrying the shared message text. The
 * work is done in OnStart, and OnUpdate is not overridden.
 */
using Welravia;
using UnityEngine;
using uFrame.Kernel;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia/Minigame")]
[RequireComponent(typeof(IsoObject))]
public class MinigameMessage : Action
{
    public SharedString message;
    MinigameMessageCommand cmd;

    public override void OnAwake()
    {
        // One command instance is reused, and its Message is overwritten each start.
        cmd = new MinigameMessageCommand();
    }

    public override void OnStart()
    {
        // An unset message publishes nothing.
        if (message.IsNone)
        {
            Debug.LogError("no message assigned. do nothing");
            return;
        }
        cmd.Message = message.Value;
        uFrameKernel.EventAggregator.Publish<MinigameMessageCommand>(cmd);
    }
}
