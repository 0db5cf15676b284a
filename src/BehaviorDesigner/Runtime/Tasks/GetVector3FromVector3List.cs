/*
 * Action that copies the Vector3 at the given index of a shared list into a shared Vector3,
 * failing only when the list or result variable is unset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Get string from List<string> and set sharedstring with that")]
    [TaskCategory("Welravia/Action")]
    public class GetVector3FromVector3List : Action
    {
        public SharedVector3List seed;
        public SharedInt index;
        public SharedVector3 result;

        public override TaskStatus OnUpdate()
        {
            if (seed.IsNone || result.IsNone)
            {
                return TaskStatus.Failure;
            }
            // The index is not range-checked. Valid values run from 0 to Count - 1.
            result.Value = seed.Value[index.Value];
            return TaskStatus.Success;
        }
    }
}
