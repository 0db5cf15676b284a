/*
 * Debug dashboard view that copies a snapshot of game state into TextMeshPro labels each time it
 * becomes active. Initialize looks up each label by child name under panels assigned in the
 * Inspector. IsActiveChanged then runs the refresh chain, which reads Dialogue System Lua
 * variables and quest fields, the injected game manager's status, and the quest manager's current
 * quest info. The quest name label also works as shared state: SetCurrentGameQuest writes it and
 * SetQuestEntry reads it back as the quest key, so the two must run in that order.
 */
namespace Welravia {
    using UnityEngine;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    using uFrame.IOC;
    using Welravia;
    using uFrame.Kernel;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;
    using PixelCrushers.DialogueSystem;
    using uFrame.MVVM.Bindings;
    using TMPro;
  
    
    public class DashBoardDebugUIView : DashBoardDebugUIViewBase {
        
        /// <summary>
        /// Resolved by the uFrame container from the name in the attribute; SetGameState and
        /// SetQuestInfo read its GameStatus.
        /// </summary>
        [Inject("GameManager")]
        public GameManagerViewModel gameManager;
        
        /// <summary>
        /// Injected the same way; its QuestManager says whether a quest is running and gives the
        /// current quest info.
        /// </summary>
        [Inject("ConversationManager")]
        public ConversationManagerViewModel conversationManager;

        //Level
        public Transform pnlLevel;
        public Transform pnlChapter;
        public Transform pnlGameState;
        public Transform pnlPlayerState;
        
        private TextMeshProUGUI _textLevel;
        private TextMeshProUGUI _textChapter;
        private TextMeshProUGUI _textGameState;
        
        //Quest
        public Transform pnlQuestInfo;
        public Transform pnlQuestEntryContainer;
        public Transform pnlConversationTitle;
        public Transform pnlDialogueID;
        public Transform pnlQuestType;
        public Transform pnlStoneSize;
        public Transform pnlStoneNum;
        public Transform pnlCompletedStoneCount;
        
        //TextQuest
        private TextMeshProUGUI _textQuest;
        private TextMeshProUGUI _textQuestState;
        private TextMeshProUGUI _textConversationTitle;
        private TextMeshProUGUI _textDialogueID;
        private TextMeshProUGUI _textQuestType;
        private TextMeshProUGUI _textStoneSize;
        private TextMeshProUGUI _textStoneNum;
        private TextMeshProUGUI _textCompletedStoneCount;

        protected override void Initialize() {
            base.Initialize();

            // Find matches direct children by exact name, so each panel needs a child with these
            // names; a missing one makes Find return null and the GetComponent call throw.
            _textLevel = pnlLevel.Find("TextLevel").GetComponent<TextMeshProUGUI>();
            _textChapter = pnlChapter.Find("TextChapter").GetComponent<TextMeshProUGUI>();
            _textGameState = pnlGameState.Find("TextGameState").GetComponent<TextMeshProUGUI>();
            
            _textQuest = pnlQuestInfo.Find("TextQuest").GetComponent<TextMeshProUGUI>();
            _textQuestState = pnlQuestInfo.Find("TextQuestState").GetComponent<TextMeshProUGUI>();
            _textConversationTitle = pnlConversationTitle.Find("TextConversationTitle").GetComponent<TextMeshProUGUI>();
            _textDialogueID = pnlDialogueID.Find("TextDialogueID").GetComponent<TextMeshProUGUI>();
            _textQuestType = pnlQuestType.Find("TextQuestType").GetComponent<TextMeshProUGUI>();
            _textStoneSize = pnlStoneSize.Find("TextStoneSize").GetComponent<TextMeshProUGUI>();
            _textStoneNum = pnlStoneNum.Find("TextStoneNum").GetComponent<TextMeshProUGUI>();
            _textCompletedStoneCount = pnlCompletedStoneCount.Find("TextCompletedStoneCount").GetComponent<TextMeshProUGUI>();
        }
        
        /// <summary>
        /// Labels refresh only on the switch to active, so they keep the values from when the panel
        /// was shown and do not follow later changes while it stays open.
        /// </summary>
        public override void IsActiveChanged(bool value) {

            base.IsActiveChanged(value);
            
            if (value) {
                SetupDashBoardDebugUIData();
            }
        }

        private void SetupDashBoardDebugUIData() {

            SetLevelName();
            SetChapter();
            SetGameState();
            SetCurrentGameQuest();
            SetQuestInfo();
        }

        private void SetLevelName() {
            _textLevel.text = DialogueLua.GetVariable("CurLevelName").AsString;
        }

        private void SetChapter() {
            _textChapter.text = DialogueLua.GetVariable("Chapter").AsString;
        }

        private void SetGameState() {
            _textGameState.text = gameManager.GameStatus.ToString();
        }

        private void SetCurrentGameQuest() {
            Debug.Log("SetCurrentGameQuest");

            // The quest's main name is both shown on screen and used as the Lua quest key for its
            // State field.
            if (conversationManager.QuestManager.IsOnQuest) {
                _textQuest.text = conversationManager.QuestManager.CurQuestInfo.MainName;
                _textQuestState.text = DialogueLua.GetQuestField(_textQuest.text, "State").AsString;
            }
            else {
                // Clearing the name makes SetQuestEntry hide every entry row.
                _textQuest.text = null;
                _textQuestState.text = null;
            }
            
            SetQuestEntry();
        }
        
        private void SetQuestEntry() {
	        Debug.Log("SetQuestEntry : " + _textQuest.text);
	        
	        // Rows map entry numbers 1 to 10 onto container children 0 to 9, so the container
	        // needs at least ten children.
	        if (string.IsNullOrEmpty(_textQuest.text)) {
                for (int i = 1; i <= 10; i++) {
                    var curObj = pnlQuestEntryContainer.GetChild(i - 1);
                    curObj.gameObject.SetActive(false);
                }

                return;
            }
            
            // Example: with 3 entries, children 0 to 2 are shown with the Lua fields Entry_1_State
            // to Entry_3_State, and children 3 to 9 are hidden; entries past the tenth are never
            // shown.
            int questEntryCount = QuestLog.GetQuestEntryCount(_textQuest.text);
            for (int i = 1; i <= 10; i++) {
                var curObj = pnlQuestEntryContainer.GetChild(i - 1);
                if (i <= questEntryCount) {
                    curObj.gameObject.SetActive(true);
                    curObj.Find("TextEventEntryState").GetComponent<TextMeshProUGUI>().text = DialogueLua
                        .GetQuestField(_textQuest.text, "Entry_" + i + "_State").AsString;
                }
                else
                    curObj.gameObject.SetActive(false);
            }
        }
        
        private void SetQuestInfo() {
	        EventDetailInfo info = conversationManager.QuestManager.CurQuestInfo;
            
            // The title and dialogue ID come from the current subtitle's dialogue entry and are
            // filled only while the game status is Event; otherwise they are blank.
            _textConversationTitle.text = ( gameManager.GameStatus == GameStatus.Event )
	            ? DialogueManager.MasterDatabase.GetConversation(DialogueManager.CurrentConversationState.subtitle.dialogueEntry.conversationID).Title
	            : string.Empty;
            
            _textDialogueID.text = ( gameManager.GameStatus == GameStatus.Event )
	            ? DialogueManager.CurrentConversationState.subtitle.dialogueEntry.id.ToString()
	            : string.Empty;
            
            // With no current quest info, these four labels are blank.
            _textQuestType.text = ( info != null ) ? info.EventProgressType.ToString() : string.Empty;
            _textStoneSize.text = ( info != null ) ? info.EntrySize.ToString() : string.Empty;
            _textCompletedStoneCount.text = ( info != null ) ? info.GetCompletedEntryCount().ToString() : string.Empty;
            _textStoneNum.text = ( info != null ) ? info.EntryNum.ToString() : string.Empty;
            
            // This assignment replaces the one above, so the dialogue ID label shows the current
            // entry's id whenever a conversation state exists, whatever the game status.
            _textDialogueID.text = (DialogueManager.CurrentConversationState != null)
	            ? DialogueManager.CurrentConversationState.subtitle.dialogueEntry.id.ToString()
	            : string.Empty;
        }
    }
}
