/*
 * Action that copies the element count of a shared Vector3 list into a shared int and succeeds.
 * OnStart only logs when the list is unset. OnBehaviorComplete resets the count to 0.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Get count of shared list")]
    [TaskCategory("Welravia/Action")]
    public class GetSharedVector3ListCount : Action
    {
        public SharedVector3List target;
        public SharedInt result;

        public override void OnStart()
        {
            if (target.IsNone)
            {
                Debug.LogError("target is null");
            }
        }

        public override TaskStatus OnUpdate()
        {
            result.Value = target.Value.Count;
            return TaskStatus.Success;
        }

        public override void OnBehaviorComplete()
        {
            // Readers after the tree finishes see 0, not the last count.
            result.Value = 0;
        }
    }
}
