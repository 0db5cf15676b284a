/*
 * Action that hides one Doozy UI element, given by name and category, and succeeds at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Hide Doozy UIElement")]
    [TaskCategory("Welravia/Action")]
    public class DoozyHideUIElement : Action
    {
        public SharedString category;
        public SharedString elemntName;
        public override void OnAwake()
        {

        }

        public override TaskStatus OnUpdate()
        {
            // UIManager takes the element name first and the category second.
            DoozyUI.UIManager.HideUiElement(elemntName.Value, category.Value);
            return TaskStatus.Success;
        }
    }
}
