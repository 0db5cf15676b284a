/*
 * Action that starts the Disappear coroutine on MMHelper for a named object of the chosen type,
 * then succeeds at once without waiting for the coroutine to finish.
 */
using Welravia;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Welravia/Action")]
    public class Disappear : Action
    {
        public ObjectType objType;
        public SharedString objName;

        public override void OnAwake()
        {
            if (objName.IsNone)
            {
                Debug.LogError("objName is null.");
            }
        }

        public override TaskStatus OnUpdate()
        {
            // The coroutine runs on this task, and Success is returned in the same update it
            // starts.
            StartCoroutine(MMHelper.Instance.Disappear(objType, objName.Value));
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            objName.Value = string.Empty;
        }
    }

}
