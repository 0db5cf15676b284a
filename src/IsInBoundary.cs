/*
 * Behavior tree condition that succeeds on each update while this object's IsoObject position lies
 * inside the shared boundary rectangle, and fails otherwise; the IsoObject is fetched once in
 * OnAwake.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[RequiredComponent(typeof(IsoObject))]
[TaskCategory("Welravia")]
public class IsInBoundary : Conditional
{
    public SharedRect boundary;
    private IsoObject _thisIso;

    public override void OnAwake()
    {
        _thisIso = GetComponent<IsoObject>();
    }

    public override TaskStatus OnUpdate()
    {
        if (boundary.Value.Contains(_thisIso.Position))
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
