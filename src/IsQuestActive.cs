/*
 * Four Dialogue System behavior tree conditions that query the QuestLog: two check a whole quest's
 * state and two check one numbered entry, for Active or for Success. Each fails when the quest
 * name variable is set to none and succeeds only on an exact state match, so any other state
 * fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PixelCrushers.DialogueSystem;
using UnityEngine;

[TaskCategory("Dialogue System")]
[TaskIcon("DialogueSystemIcon.png")]
public class IsQuestActive : Conditional
{
    public SharedString questName;

    public override TaskStatus OnUpdate()
    {
        // IsNone marks an unset shared variable, so the quest log is not queried at all.
        if (questName.IsNone)
        {
            return TaskStatus.Failure;
        }

        if (QuestLog.GetQuestState(questName.Value) == QuestState.Active)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}

[TaskCategory("Dialogue System")]
[TaskIcon("DialogueSystemIcon.png")]
public class IsQuestEntryActive : Conditional
{
    public SharedString questName;
    public SharedInt questEntry;

    public override TaskStatus OnUpdate()
    {
        if (questName.IsNone)
        {
            return TaskStatus.Failure;
        }

        // The entry number is passed to the quest log as given.
        if (QuestLog.GetQuestEntryState(questName.Value, questEntry.Value) == QuestState.Active)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}

[TaskCategory("Dialogue System")]
[TaskIcon("DialogueSystemIcon.png")]
public class IsQuestSuccess : Conditional
{
    public SharedString questName;

    public override TaskStatus OnUpdate()
    {
        if (questName.IsNone)
        {
            return TaskStatus.Failure;
        }

        if (QuestLog.GetQuestState(questName.Value) == QuestState.Success)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}

[TaskCategory("Dialogue System")]
[TaskIcon("DialogueSystemIcon.png")]
public class IsQuestEntrySuccess : Conditional
{
    public SharedString questName;
    public SharedInt questEntry;

    public override TaskStatus OnUpdate()
    {
        if (questName.IsNone)
        {
            return TaskStatus.Failure;
        }

        // Only the entry's own state is checked; the quest as a whole may be in any state.
        if (QuestLog.GetQuestEntryState(questName.Value, questEntry.Value) == QuestState.Success)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
