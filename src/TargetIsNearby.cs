/*
 * Behavior tree condition that succeeds when the distance between this object's IsoObject and the
 * target's is strictly less than searchRadious, also writing the outcome to the shared result.
 * This object's IsoObject comes from itself or its parents; the target's from the target, its
 * parents or its children, looked up again in OnStart only when the target changes.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Welravia")]
public class TargetIsNearby : Conditional
{
    public SharedGameObject target;
    public SharedBool result;
    public float searchRadious;
    private GameObject _oldTarget;
    private IsoObject _targetIso;
    private IsoObject _thisIso;

    public override void OnAwake()
    {
        base.OnAwake();
        _oldTarget = target.Value;
        GetIsoFromTarget();
        _thisIso = GetComponent<IsoObject>();
        if (_thisIso == null)
        {
            _thisIso = transform.GetComponentInParent<IsoObject>();
        }
    }

    public override void OnStart()
    {
        base.OnStart();
        if (_oldTarget != target.Value)
        {
            _oldTarget = target.Value;
            GetIsoFromTarget();
        }
    }

    public override TaskStatus OnUpdate()
    {
        if( _targetIso == null || _thisIso == null )
        {
            // Missing components fail without writing result, so it keeps its last value.
            return TaskStatus.Failure;
        }

        // Strict comparison: with a radius of 2, a distance of exactly 2 fails.
        if (Vector3.Distance(_thisIso.Position, _targetIso.Position) < searchRadious)
        {
            result.Value = true;
            return TaskStatus.Success;
        }
        result.Value = false;
        return TaskStatus.Failure;
    }

    private void GetIsoFromTarget()
    {
        _targetIso = null;
        if (_oldTarget != null)
        {
            _targetIso = _oldTarget.GetComponent<IsoObject>();
            if (_targetIso == null)
            {
                _targetIso = _oldTarget.GetComponentInParent<IsoObject>();
            }
            if (_targetIso == null)
            {
                _targetIso = _oldTarget.GetComponentInChildren<IsoObject>();
            }
        }
    }
}
