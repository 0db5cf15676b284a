/*
 * Behavior tree condition that succeeds when the target's IsoObject position lies inside the
 * shared boundary rectangle. The IsoObject is looked up in OnAwake and again in OnStart only when
 * the shared target has changed, so updates do no searching.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Welravia")]
public class TargetIsInBoundary : Conditional
{
    public SharedRect boundary;
    public SharedGameObject target;
    private GameObject _oldTarget;
    private IsoObject _iso;

    public override void OnAwake()
    {
        _oldTarget = target.Value;
        GetComponentsFromTarget();
    }

    public override void OnStart()
    {
        if (_oldTarget != target.Value)
        {
            _oldTarget = target.Value;
            GetComponentsFromTarget();
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (_iso == null)
        {
            // No target, or no IsoObject on it or its children, counts as outside.
            return TaskStatus.Failure;
        }

        if (boundary.Value.Contains(_iso.Position))
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }

    private void GetComponentsFromTarget()
    {
        // Looks on the target itself first, then in its children.
        _iso = null;
        if (_oldTarget != null)
        {
            _iso = _oldTarget.GetComponent<IsoObject>();
            if (_iso == null)
            {
                _iso = _oldTarget.GetComponentInChildren<IsoObject>();
            }
        }
    }
}
