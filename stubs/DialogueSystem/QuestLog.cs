// Replacement for the Pixel Crushers Dialogue System's QuestLog: quest and quest entry states kept as the quest
// fields "State" and "Entry_<n>_State" (texts "unassigned", "active", "success", "failure", "abandoned") of the
// Lua Quest table, and the entry count as the field "Entry_Count".
namespace PixelCrushers.DialogueSystem
{
    public static class QuestLog
    {
        internal const string StateField = "State";
        internal const string EntryCountField = "Entry_Count";

        internal static string EntryStateField(int entryNumber)
        {
            return "Entry_" + entryNumber + "_State";
        }

        public static QuestState GetQuestState(string questName)
        {
            return StringToState(DialogueLua.GetQuestField(questName, StateField).AsString);
        }

        public static void SetQuestState(string questName, QuestState state)
        {
            // Only the Lua field is written in this stub, unlike the Dialogue System's
            // SetQuestState, which also informs quest state listeners and updates the quest
            // tracker.
            DialogueLua.SetQuestField(questName, StateField, StateToString(state));
        }

        public static QuestState GetQuestEntryState(string questName, int entryNumber)
        {
            return StringToState(DialogueLua.GetQuestField(questName, EntryStateField(entryNumber)).AsString);
        }

        public static void SetQuestEntryState(string questName, int entryNumber, QuestState state)
        {
            // As with SetQuestState, this stub only writes the field; the Dialogue System also
            // sends a quest state change notification and a tracker update here.
            DialogueLua.SetQuestField(questName, EntryStateField(entryNumber), StateToString(state));
        }

        public static int GetQuestEntryCount(string questName)
        {
            return DialogueLua.GetQuestField(questName, EntryCountField).AsInt;
        }

        public static bool IsQuestActive(string questName)
        {
            return GetQuestState(questName) == QuestState.Active;
        }

        public static bool IsQuestSuccessful(string questName)
        {
            return GetQuestState(questName) == QuestState.Success;
        }

        public static bool IsQuestUnassigned(string questName)
        {
            return GetQuestState(questName) == QuestState.Unassigned;
        }

        /// <summary>The state named by a text (any case); unknown text or nil is Unassigned.</summary>
        public static QuestState StringToState(string s)
        {
            if (string.IsNullOrEmpty(s)) return QuestState.Unassigned;
            switch (s.Trim().ToLowerInvariant())
            {
                case "active":
                    return QuestState.Active;
                case "success":
                    return QuestState.Success;
                case "failure":
                    return QuestState.Failure;
                case "abandoned":
                    return QuestState.Abandoned;
                default:
                    return QuestState.Unassigned;
            }
        }

        internal static string StateToString(QuestState state)
        {
            switch (state)
            {
                case QuestState.Active:
                    return "active";
                case QuestState.Success:
                    return "success";
                case QuestState.Failure:
                    return "failure";
                case QuestState.Abandoned:
                    return "abandoned";
                default:
                    return "unassigned";
            }
        }
    }
}
