/*
 * Three actions that write companion state into Dialogue System Lua variables, each succeeding at
 * once. SetCompanion stores a name in LastCompanionName, and DismissCompanion sets it to an empty
 * string. SaveCompanionPosition stores the named character's iso position in
 * LastSavedCompanionPosition. The two named actions only log in OnAwake when the name is missing.
 */
using Welravia;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Set Companion Variable in Dialogue database.")]
    [TaskCategory("Welravia/Action")]
    public class SetCompanion : Action
    {
        public SharedString companionName;

        public override void OnAwake()
        {
            if (companionName.IsNone || string.IsNullOrEmpty(companionName.Value))
            {
                Debug.LogError("Plz write the companion's name.");
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Written even when the name is empty, since OnAwake only logs.
            DialogueLua.SetVariable("LastCompanionName", companionName.Value);
            return TaskStatus.Success;
        }
    }

    [TaskDescription("Set Companion's position.")]
    [TaskCategory("Welravia/Action")]
    public class SaveCompanionPosition : Action
    {
        public SharedString companionName;

        public override void OnAwake()
        {
            if (companionName.IsNone || string.IsNullOrEmpty(companionName.Value))
            {
                Debug.LogError("There is no companion Name. plz check it");
            }
        }

        public override TaskStatus OnUpdate()
        {
            // The position comes from the Character category, looked up by the companion's name.
            DialogueLua.SetVariable("LastSavedCompanionPosition", MMTools.GetIsoPosition(ObjectType.Character, companionName.Value));
            return TaskStatus.Success;
        }
    }

    [TaskDescription("Set Companion Variable in Dialogue database.")]
    [TaskCategory("Welravia/Action")]
    public class DismissCompanion : Action
    {
        public override TaskStatus OnUpdate()
        {
            // An empty string stands for having no companion in LastCompanionName.
            DialogueLua.SetVariable("LastCompanionName", string.Empty);
            return TaskStatus.Success;
        }
    }
}
