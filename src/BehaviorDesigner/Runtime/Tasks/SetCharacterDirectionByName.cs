/*
 * Action that looks up a character by name through MMTools.GetObject and turns it to face one of
 * eight directions by index. It finds a CharacterAutoAction on the character, its children or its
 * ancestors, and passes it a point one step from the character in the chosen direction. It fails
 * when the name is unset, no object is found or the component is missing.
 */
using Welravia;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Welravia/Action"), TaskDescription("finds target by name and sets direction of target")]
    public class SetCharacterDirectionByName : Action
    {
        public SharedString targetName;
        public SharedInt directionIndex;

        public override void OnAwake()
        {
            // Only logs. Out-of-range indices still run, and OnUpdate then gives a zero offset.
            if (directionIndex.Value < 0 || directionIndex.Value > 7)
            {
                Debug.LogError("wrong direction input : " + directionIndex);
                Debug.Log("CharacterDirection End");
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Only an unset variable is caught here. An empty or unknown name is caught by the
            // null check below.
            if (targetName.IsNone)
            {
                Debug.LogError("character not exist : " + targetName.Value);
                Debug.Log("CharacterDirection End");
                return TaskStatus.Failure;
            }
            // Objects are looked up in the Character category only.
            GameObject go = MMTools.GetObject(ObjectType.Character, targetName.Value);
            if (go == null)
            {
                Debug.LogError("character not exist : " + targetName.Value);
                Debug.Log("CharacterDirection End");
                return TaskStatus.Failure;
            }

            // Searches children first, then ancestors, the same order SetCharacterDirection uses.
            CharacterAutoAction cc = go.GetComponentInChildren<CharacterAutoAction>();
            if (cc == null)
            {
                cc = go.GetComponentInParent<CharacterAutoAction>();
                if (cc == null)
                {
                    Debug.LogError("no CharacterAutoAction component : " + go.name);
                    Debug.Log("CharacterDirection End");
                    return TaskStatus.Failure;
                }
            }

            // Index map: 0 down, 1 down-left, 2 left, 3 up-left, 4 up, 5 up-right, 6 right, 7
            // down-right. Diagonals are not normalized, and any other index leaves the zero
            // vector.
            Vector2 dir = Vector2.zero;
            switch (directionIndex.Value)
            {
                case 0:
                    dir = Vector2.down;
                    break;
                case 1:
                    dir = Vector2.down + Vector2.left;
                    break;
                case 2:
                    dir = Vector2.left;
                    break;
                case 3:
                    dir = Vector2.left + Vector2.up;
                    break;
                case 4:
                    dir = Vector2.up;
                    break;
                case 5:
                    dir = Vector2.up + Vector2.right;
                    break;
                case 6:
                    dir = Vector2.right;
                    break;
                case 7:
                    dir = Vector2.right + Vector2.down;
                    break;
            }

            // Example: a character at (0, 0, 5) with index 5 passes (1, 1, 5), one unit up and one
            // unit right.
            cc.SetDirection(go.transform.position + (Vector3)dir);

            return TaskStatus.Success;
        }
    }
}
