/*
 * Action that shows one Doozy UI element, given by name and category, and succeeds at once.
 */
using UnityEngine;
using DoozyUI;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Show Doozy UIElement")]
    [TaskCategory("Welravia/Action")]
    public class DoozyShowUIElement : Action
    {
        public SharedString category;
        public SharedString elemntName;
        public override void OnAwake()
        {

        }

        public override TaskStatus OnUpdate()
        {
            // Argument order is element name, then category.
            UIManager.ShowUiElement(elemntName.Value, category.Value);
            return TaskStatus.Success;
        }
    }
}
