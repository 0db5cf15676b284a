// Replacement for the Pixel Crushers Dialogue System's DialogueSystemController: the dialogue manager component of
// the kernel scene. It holds the database (loaded into Lua on Awake), runs conversations on its dialogue UI, barks
// and sequences, and tells the objects taking part by Unity-style messages (to every MonoBehaviour on the object
// and its children): OnConversationStart/OnConversationEnd(Transform other) to the actor, the conversant and the
// dialogue manager's own object, OnBarkStart/OnBarkEnd(Transform listener) and OnBarkLine(Subtitle) to the speaker.
using System.Collections;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem.TextMeshPro;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class DialogueSystemController : MonoBehaviour
    {
        /// <summary>The database to start with (set by the host); when null, Resources/DialogueDatabase.json is loaded.</summary>
        public DialogueDatabase initialDatabase;

        public DisplaySettings displaySettings = new DisplaySettings();

        internal bool allowLuaExceptions;

        private ActiveConversation _activeConversation;

        internal DatabaseManager DatabaseManager { get; private set; }

        public DialogueDatabase MasterDatabase => DatabaseManager != null ? DatabaseManager.MasterDatabase : null;

        internal string LastConversationStarted { get; private set; }

        internal bool IsConversationActive => _activeConversation != null && _activeConversation.IsActive;

        internal ConversationState CurrentConversationState => IsConversationActive ? _activeConversation.State : null;

        private void Awake()
        {
            if (DialogueManager.instance == null) DialogueManager.instance = this;
            if (displaySettings == null) displaySettings = new DisplaySettings();
            if (!string.IsNullOrEmpty(displaySettings.localizationSettings.language))
            {
                Localization.Language = displaySettings.localizationSettings.language;
            }
            DatabaseManager = new DatabaseManager(initialDatabase ?? DatabaseManager.LoadDefaultFile());
            ResetDatabase(DatabaseResetOptions.RevertToDefault);
        }

        private void OnDestroy()
        {
            if (DialogueManager.instance == this) DialogueManager.instance = null;
        }

        internal void ResetDatabase(DatabaseResetOptions options)
        {
            if (DatabaseManager != null) DatabaseManager.ResetLua(options);
        }

        internal TextMeshProDialogueUI DialogueUI
        {
            get
            {
                var ui = displaySettings.dialogueUI != null ? displaySettings.dialogueUI.GetComponent<TextMeshProDialogueUI>() : null;
                return ui != null ? ui : FindObjectOfType<TextMeshProDialogueUI>();
            }
        }

        /// <summary>
        /// Starts a conversation from its START entry (or the given entry) on the dialogue UI. While another
        /// conversation runs, the new one does not start.
        /// </summary>
        internal void StartConversation(string title, Transform actor, Transform conversant, int initialDialogueEntryID)
        {
            if (IsConversationActive)
            {
                Debug.LogWarning(string.Format("{0}: Another conversation is already active. Not starting '{1}'.", DialogueDebug.Prefix, title));
                return;
            }
            var model = new ConversationModel(MasterDatabase, title, actor, conversant, initialDialogueEntryID, allowLuaExceptions);
            if (model.Conversation == null || model.StartEntry == null)
            {
                Debug.LogWarning(string.Format("{0}: Conversation '{1}' not found in database.", DialogueDebug.Prefix, title));
                return;
            }
            var ui = DialogueUI;
            if (ui == null)
            {
                Debug.LogError(string.Format("{0}: No dialogue UI to run conversation '{1}'.", DialogueDebug.Prefix, title));
                return;
            }
            LastConversationStarted = title;
            _activeConversation = new ActiveConversation(this, model, ui);
            _activeConversation.Start();
        }

        internal void ConversationEnded(ActiveConversation conversation)
        {
            if (_activeConversation == conversation) _activeConversation = null;
        }

        internal bool ConversationHasValidEntry(string title)
        {
            return new ConversationModel(MasterDatabase, title, null, null, -1, allowLuaExceptions).HasValidEntry;
        }

        internal Sequencer PlaySequence(string sequence, float endTime = 0f)
        {
            var sequencer = gameObject.AddComponent<Sequencer>();
            sequencer.disposeOnFinish = true;
            sequencer.PlaySequence(sequence, endTime);
            return sequencer;
        }

        /// <summary>
        /// The speaker says the next of the conversation's valid lines (in the bark history's order): the line's
        /// script runs, its text shows on the speaker's TextMeshProBarkUI and its sequence plays.
        /// </summary>
        internal void Bark(string conversationTitle, Transform speaker, BarkHistory barkHistory)
        {
            if (speaker == null) return;
            var model = new ConversationModel(MasterDatabase, conversationTitle, speaker, null, -1, allowLuaExceptions);
            var state = model.FirstState;
            if (state == null || !state.HasAnyResponses) return;
            var responses = new List<Response>(state.npcResponses);
            responses.AddRange(state.pcResponses);
            var index = barkHistory != null ? barkHistory.GetNextIndex(responses.Count) : 0;
            var entry = responses[index].destinationEntry;
            var subtitle = model.GetState(entry, true).subtitle;
            subtitle.speakerInfo.transform = speaker;
            var duration = displaySettings.subtitleSettings.GetDefaultDuration(subtitle.text);
            var barkUI = speaker.GetComponentInChildren<TextMeshProBarkUI>();
            SendMessageTo(speaker, "OnBarkStart", null);
            SendMessageTo(speaker, "OnBarkLine", subtitle);
            if (barkUI != null) barkUI.Bark(subtitle, duration);
            Sequencer sequencer = null;
            if (!string.IsNullOrEmpty(subtitle.sequence))
            {
                sequencer = PlaySequence(subtitle.sequence, duration);
                sequencer.entrytag = subtitle.entrytag;
            }
            StartCoroutine(FinishBark(speaker, barkUI, sequencer, DialogueTime.time + duration));
        }

        private IEnumerator FinishBark(Transform speaker, TextMeshProBarkUI barkUI, Sequencer sequencer, float endTime)
        {
            while ((barkUI != null ? barkUI.IsPlaying : DialogueTime.time < endTime) || (sequencer != null && sequencer.IsPlaying))
            {
                yield return null;
            }
            if (speaker != null) SendMessageTo(speaker, "OnBarkEnd", null);
        }

        /// <summary>Calls the method of that name on every MonoBehaviour of the object and its active children, as Unity's BroadcastMessage.</summary>
        internal static void SendMessageTo(Transform target, string message, object argument)
        {
            if (target == null) return;
            foreach (var behaviour in target.GetComponentsInChildren<MonoBehaviour>())
            {
                if (behaviour == null) continue;
                if (Behaviour.FindMethod(behaviour.GetType(), message, 1) != null) behaviour.Call(message, argument);
                else if (Behaviour.FindMethod(behaviour.GetType(), message, 0) != null) behaviour.Call(message);
            }
        }
    }
}
