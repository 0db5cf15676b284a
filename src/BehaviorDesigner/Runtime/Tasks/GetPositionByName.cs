/*
 * Action that turns object names into positions through MMTools.GetIsoPosition. In single mode it
 * writes only the first name's position to onlyOneResult. Otherwise it appends one position per
 * name to result, in order. OnStart only warns when names is unset, and OnReset empties result.
 */
using Welravia;
using UnityEngine;
using uFrame.Kernel;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// Get isoobject position by name and add it to the list.
    /// </summary>
    [TaskCategory("Welravia/Action"), TaskDescription("Get isoobject position by name and add it to the list.")]
    public class GetPositionByName : Action
    {
        public SharedStringList names;

        [Tooltip("Choose between 'Position' and 'Minigame'")]
        public ObjectType posType;
        public SharedVector3List result;
        public SharedVector3 onlyOneResult;
        public bool isOnlyOnePosition = false;

        public override void OnStart()
        {
            if (names.IsNone)
            {
                Debug.LogWarning("variable 'names' is null.");
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (isOnlyOnePosition)
            {
                // Only the first name is used, so names must hold at least one entry.
                onlyOneResult.Value = MMTools.GetIsoPosition(posType, names.Value[0]);
            }
            else
            {
                for (int i = 0; i < names.Value.Count; i++)
                {
                    Debug.LogFormat("{0}'s PosName : {1}", gameObject.name, names.Value[i]);
                    Vector3 pos = MMTools.GetIsoPosition(posType, names.Value[i]);
                    // Appends without clearing, so each run of the task adds names.Count more
                    // entries after the ones already there.
                    result.Value.Add(pos);
                }
            }
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // The shared list is cleared in place, which also empties it for any other task
            // sharing it.
            result.Value.Clear();
            isOnlyOnePosition = false;
        }
    }
}
