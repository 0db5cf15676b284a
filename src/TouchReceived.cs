/*
 * Behavior tree condition that succeeds once per touch on this object made while the shared
 * targetIsNearby flag was true. The EasyTouch handler, attached in OnAwake and removed when the
 * behavior completes, latches the touch, and OnUpdate consumes it.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using HedgehogTeam.EasyTouch;
using Welravia;
using uFrame.Kernel;
using UnityEngine;

[TaskCategory("Welravia")]
public class TouchReceived : Conditional
{
    public SharedBool targetIsNearby;
    private bool _isTouched;

    public override void OnAwake()
    {
        _isTouched = false;
        EasyTouch.On_TouchStart += HandleOn_TouchStart;
    }

    public override void OnStart()
    {
        base.OnStart();
    }


    private void HandleOn_TouchStart(Gesture gesture)
    {
        // The nearby flag is read at touch time, and touches also latch while the task is not
        // running, to be reported on its next update.
        if (targetIsNearby.Value && gesture.pickedObject == gameObject)
        {
            _isTouched = true;
            Debug.Log("Touch Received");
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (_isTouched)
        {
            _isTouched = false;
            return TaskStatus.Success;
        }
        
        return TaskStatus.Failure;
    }

    public override void OnEnd()
    {
        // Drops a latched touch not yet reported when the task ends.
        _isTouched = false;
    }

    public override void OnBehaviorComplete()
    {
        _isTouched = false;
        EasyTouch.On_TouchStart -= HandleOn_TouchStart;
    }
}
