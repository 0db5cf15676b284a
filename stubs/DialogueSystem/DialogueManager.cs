// Replacement for the Pixel Crushers Dialogue System's DialogueManager: the static face of the dialogue manager
// component (DialogueSystemController) of the kernel scene.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueManager
    {
        internal static DialogueSystemController instance;

        /// <summary>The dialogue manager: the first one that woke, else any in the scene.</summary>
        public static DialogueSystemController Instance
        {
            get
            {
                if (instance == null) instance = Object.FindObjectOfType<DialogueSystemController>();
                return instance;
            }
        }

        public static DialogueDatabase MasterDatabase => Instance != null ? Instance.MasterDatabase : null;

        public static DatabaseManager DatabaseManager => Instance != null ? Instance.DatabaseManager : null;

        /// <summary>Whether Lua errors in conditions and scripts are thrown to the caller instead of logged.</summary>
        public static bool AllowLuaExceptions
        {
            get { return Instance != null && Instance.allowLuaExceptions; }
            set { if (Instance != null) Instance.allowLuaExceptions = value; }
        }

        public static bool IsConversationActive => Instance != null && Instance.IsConversationActive;

        /// <summary>The state of the running conversation, or null.</summary>
        public static ConversationState CurrentConversationState => Instance != null ? Instance.CurrentConversationState : null;

        /// <summary>The title of the last conversation started.</summary>
        public static string LastConversationStarted => Instance != null ? Instance.LastConversationStarted : null;

        public static void StartConversation(string title, Transform actor, Transform conversant, int initialDialogueEntryID = -1)
        {
            if (Instance != null) Instance.StartConversation(title, actor, conversant, initialDialogueEntryID);
        }

        /// <summary>True if the conversation has an entry after START whose conditions hold.</summary>
        public static bool ConversationHasValidEntry(string title)
        {
            return Instance != null && Instance.ConversationHasValidEntry(title);
        }

        public static void Bark(string conversationTitle, Transform speaker, BarkHistory barkHistory)
        {
            if (Instance != null) Instance.Bark(conversationTitle, speaker, barkHistory);
        }

        /// <summary>Plays a sequence on a new sequencer of the dialogue manager, which goes away when the sequence ends.</summary>
        public static Sequencer PlaySequence(string sequence)
        {
            return Instance != null ? Instance.PlaySequence(sequence) : null;
        }

        /// <summary>Puts the Lua variables and the actor, item and location fields back to the database's values.</summary>
        public static void ResetDatabase(DatabaseResetOptions databaseResetOptions)
        {
            if (Instance != null) Instance.ResetDatabase(databaseResetOptions);
            else DialogueLua.ResetTables();
        }
    }
}
