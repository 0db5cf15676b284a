/*
 * Action that finds a character's PolygonCollider2D and PolyNavObstacle in OnAwake and disables
 * both in OnUpdate, always returning Success. OnAwake searches the target's subtree, then its
 * parent's subtree, then the target and its ancestors. Each search runs only while that component
 * is still unfound. OnBehaviorComplete drops both references.
 */
using Welravia;
using UnityEngine;
using PolyNav;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Disable Character's PolyNav2D Obstacle and PolygonCollider")]
    [TaskCategory("Welravia/Action/Character")]
    public class DisablePolyNav2D : Action
    {
        public SharedGameObject target;

        PolyNavObstacle _polyObstacle;
        PolygonCollider2D _polyCollider;

        public override void OnAwake()
        {
            // With no target set, the task's own GameObject is used, and writing it back changes
            // the shared variable too.
            if (target.IsNone || target.Value == null)
            {
                target.Value = gameObject;
            }

            //update polynoav2d and polygoncollider component
            if (target.Value.transform.childCount > 0)
            {
                //em_marathon_man
                if (_polyObstacle == null)
                {
                    // GetComponentInChildren also checks the target itself, and it only runs here
                    // when the target has children.
                    _polyObstacle = target.Value.GetComponentInChildren<PolyNavObstacle>();
                }

                if (_polyCollider == null)
                {
                    _polyCollider = target.Value.GetComponentInChildren<PolygonCollider2D>();
                }
            }
            //em_idle_man
            if (_polyCollider == null && target.Value.transform.parent != null)
            {
                // Searching the parent's subtree finds components on sibling objects.
                _polyCollider = target.Value.transform.parent.GetComponentInChildren<PolygonCollider2D>();
            }

            if (_polyObstacle == null && target.Value.transform.parent != null)
            {
                _polyObstacle = target.Value.transform.parent.GetComponentInChildren<PolyNavObstacle>();
            }

            // Last fallback: the target itself and each of its ancestors.
            if (_polyCollider == null)
            {
                _polyCollider = target.Value.GetComponentInParent<PolygonCollider2D>();
            }

            if (_polyObstacle == null)
            {
                _polyObstacle = target.Value.GetComponentInParent<PolyNavObstacle>();
            }


        }

        public override TaskStatus OnUpdate()
        {
            // Either component may be missing. It is then skipped, and the task still succeeds.
            if (_polyCollider != null)
            {
                _polyCollider.enabled = false;
            }

            if (_polyObstacle != null)
            {
                _polyObstacle.enabled = false;
            }

            return TaskStatus.Success;
        }

        public override void OnBehaviorComplete()
        {
            base.OnBehaviorComplete();
            // Once cleared, OnUpdate disables nothing unless OnAwake fills the references again.
            _polyCollider = null;
            _polyObstacle = null;
        }
    }
}
