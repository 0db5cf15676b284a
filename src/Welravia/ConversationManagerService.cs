/*
 * Connects the Dialogue System to the game's command bus. Conversations come in as a
 * comma-separated list, and the first playable one is picked with its starting dialogue entry.
 * Starting it may first show a quest popup, then switches the game status to Event before the
 * dialogue begins. Barks play only while the game is in Normal status, and journal items are
 * unlocked when a quest or direction conversation ends. CheckEventCondition is exposed to Lua so
 * dialogue conditions can ask about quest state. Lua functions are registered while the component
 * is enabled, and the command subscriptions are made in Setup.
 */
using uFrame.IOC;
using uFrame.MVVM.Services;
using uFrame.Kernel;
using System;
using UnityEngine.Events;
using UniRx;
using DG.Tweening;
using GameDataEditor;
using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace Welravia {
    public class ConversationManagerService : ConversationManagerServiceBase {
        #region Variables
        [Inject("GameManager")]
        public GameManagerViewModel gameManager;

        [Inject("ConversationManager")]
        public ConversationManagerViewModel conversationManager;
        #endregion


        #region LifeCycles
        private void OnEnable() {
            // The same method is registered under a second Lua name below, so both names run the
            // same check.
            Lua.RegisterFunction("CheckEventCondition", this, SymbolExtensions.GetMethodInfo(() => CheckEventCondition(null)));
            Lua.RegisterFunction("CheckQuestEventCondition", this, typeof(ConversationManagerService).GetMethod("CheckEventCondition"));
        }

        /// <summary>
        /// Both names are removed on disable, so Lua conditions that call them fail while the
        /// service is disabled.
        /// </summary>
        private void OnDisable() {
            Lua.UnregisterFunction("CheckEventCondition");
            Lua.UnregisterFunction("CheckQuestEventCondition");
        }

        public override void Setup() {
            base.Setup();

            // Every subscription is disposed with the service. Both gossip commands pass only the
            // title, speaker and bark history on to StartGossip.
            OnEvent<StartEventCommand>().Subscribe(StartEventCommandHandler).DisposeWith(this);
            OnEvent<StartNPCGossipCommand>().Subscribe((a) => { StartGossip(a.conversationTitle, a.speaker, a.barkHistory); }).DisposeWith(this);
            OnEvent<StartPlayerGossipCommand>().Subscribe((a) => { StartGossip(a.conversationTitle, a.speaker, a.barkHistory); }).DisposeWith(this);

            // Journal unlocking reacts only to the end of Quest or Direction conversations; other
            // types and other states pass through untouched.
            OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.End &&
                (a.ConversationType == ConversationType.Quest || a.ConversationType == ConversationType.Direction))
                .Subscribe(a => { UnlockJournalItems(a.ConversationType); }).DisposeWith(this);

            OnEvent<StartActionConversationCommand>().Subscribe(a => StartActionConversation(a.ConversationInfo)).DisposeWith(this);
        }

        protected override void Start() {
            base.Start();

            // Lets Lua errors, including ones thrown from the registered functions, surface
            // instead of being swallowed.
            DialogueManager.AllowLuaExceptions = true;
        }
        #endregion


        #region Implements
        public override void FindValidConversationCommandHandler(FindValidConversationCommand data) {
            base.FindValidConversationCommandHandler(data);

            Debug.Log("---- FindValidConversationCommandHandler ----");
            Debug.Log("availableEventList : " + data.AvailableConversationList);
            var conversationList = data.AvailableConversationList.Split(',');

            // Cleared first so the sender sees null when no listed conversation qualifies.
            data.Sender.ConversationInfo = null;
            // Scans in list order and stops at the first qualifying conversation. For "A,B" where
            // A has no valid entry, B is chosen.
            for (int i = 0; i < conversationList.Length; i++) {
                ConversationInfo conversationInfo = new ConversationInfo(conversationList[i]);
                Debug.LogFormat("Event : {0}, Type : {1}", conversationList[i], conversationInfo.Type);

                if (conversationInfo.Type == ConversationType.Action ||
                    conversationInfo.Type == ConversationType.Minigame ||
                    conversationInfo.Type == ConversationType.Quest ||
                    conversationInfo.Type == ConversationType.Direction ||
                    conversationInfo.Type == ConversationType.LevelChange ||
                    conversationInfo.Type == ConversationType.GossipTouch ||
                    conversationInfo.Type == ConversationType.GossipTouchPlayer) {

                    // Conversations are looked up by their full list name in the master database.
                    // Ones without a valid entry are skipped.
                    var conversationModel = new ConversationModel(DialogueManager.MasterDatabase, conversationList[i]);
                    if (!conversationModel.HasValidEntry) {
                        continue;
                    }
                    Debug.LogFormat("{0} : {1}", i, conversationList[i]);
                    Debug.Log("pcResponses.length : " + conversationModel.FirstState.pcResponses.Length);
                    Debug.Log("npcResponses.length : " + conversationModel.FirstState.npcResponses.Length);

                    // The start entry is the destination of the first player response if there is
                    // one, otherwise that of the first NPC response.
                    DialogueEntry validEntry = null;
                    if (conversationModel.FirstState.pcResponses.Length > 0) {
                        validEntry = conversationModel.FirstState.pcResponses[0].destinationEntry;
                    }
                    else if (conversationModel.FirstState.npcResponses.Length > 0) {
                        validEntry = conversationModel.FirstState.npcResponses[0].destinationEntry;
                    }
                    conversationInfo.StartDialogueEntryID = validEntry.id;

                    // Only these four types get an EventDetailInfo, built from the chosen entry's
                    // Title. Action and the two gossip-touch types leave it unset.
                    if (conversationInfo.Type == ConversationType.Quest ||
                        conversationInfo.Type == ConversationType.Direction ||
                        conversationInfo.Type == ConversationType.LevelChange ||
                        conversationInfo.Type == ConversationType.Minigame) {
                        conversationInfo.EventDetailInfo = new EventDetailInfo(validEntry.Title);
                    }
                    Debug.Log("eventInfo.StartDialogueEntryID : " + conversationInfo.StartDialogueEntryID);
                    data.Sender.ConversationInfo = conversationInfo;
                    break;
                }
            }
        }

        /// <summary>
        /// Routes a start request. A Quest at its first entry shows the quest popup unless NoPopup
        /// is set; all other cases start the event directly.
        /// </summary>
        private void StartEventCommandHandler(StartEventCommand command) {
            var eventInfo = command.ConversationInfo;
            if (eventInfo == null) {
                Debug.LogError("eventInfoContainer is null");
                return;
            }
            Debug.Log("eventInfo.StartDialogueEntryID : " + eventInfo.StartDialogueEntryID);

            if (eventInfo.Type == ConversationType.Quest) {
                // EntryNum 1 with NoPopup false shows the popup. EntryNum 2, or NoPopup true,
                // skips it.
                if (eventInfo.EventDetailInfo.EntryNum == 1 && !command.NoPopup)
                    ShowQuestPopup(eventInfo);
                else {
                    ShowIllustPurchasePopupOrStartEvent(eventInfo);
                }
            }
            else if (eventInfo.Type == ConversationType.Direction) {
                StartEvent(eventInfo);
            }
            else {
                StartEvent(eventInfo);
            }
        }

        /// <summary>
        /// The event only starts from the popup's OK callback, so nothing starts if the popup is
        /// dismissed another way.
        /// </summary>
        private void ShowQuestPopup(ConversationInfo conversationInfo) {
            var popup = new ShowQuestPopupUICommand();
            popup.QuestInfo = conversationInfo.EventDetailInfo;
            popup.OkCallback = () => ShowIllustPurchasePopupOrStartEvent(conversationInfo);
            Publish(popup);
        }

        /// <summary>
        /// Starts the event directly; no purchase popup is shown on this path.
        /// </summary>
        private void ShowIllustPurchasePopupOrStartEvent(ConversationInfo conversationInfo) {
            StartEvent(conversationInfo);
        }

        /// <summary>
        /// Builds a purchase prompt whose price line reads as a free trial when the looked-up
        /// gold-crown price is 0, and as the price otherwise. The event starts after a successful
        /// purchase and also when the popup is closed.
        /// </summary>
        private void ShowPurchaseIllstPopup(string illustID, ConversationInfo conversationInfo) {
            int price = EncryptedStorage.GetNCIAPProductInfo("IAP_" + illustID).goldCrownPrice;
            string footer1 = null;
            if (price == 0)
                footer1 = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_PriceWithText),
                ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_FreeTrial));
            else
                footer1 = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_PriceWithGoldCrownIcon),
                            price.ToString());
            Publish(new ShowModalPopupCommand() {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_PurchaseIllust),
                Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Illust_TheCaseContainsAIllust),
                Footer1 = footer1,
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Purchase),
                Button1Callback = () => {
                    Publish(new PurchaseIllustCommand() {
                        IllustID = illustID,
                            PurchaseSuccessCallback = () => {
                                StartEvent(conversationInfo);
                            }
                    });
                },
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
                Button2Callback = () => {
                    StartEvent(conversationInfo);
                }
            });
        }
        #endregion


        #region Lua
        /// <summary>
        /// Lua condition over names like "Quest_3_2", with category, event number and entry number
        /// separated by underscores. While a quest or direction is running, it is true only for
        /// that event's number, when the quest is Active, this entry is Unassigned and earlier
        /// entries pass CheckPrecedingEvent. Otherwise only entry 1 can pass, and only when
        /// "Category_eventNum" is still Unassigned.
        /// </summary>
        public bool CheckEventCondition(string eventFullName) {
            Debug.Log("eventName : " + eventFullName);
            // The first underscore part must parse as an EventType. Categories other than Quest
            // and Direction leave isOnEvent false.
            var eventCategory = MMTools.ConvertStringToEnum<EventType>(eventFullName.Split('_')[0]);
            var eventInfo = new EventSerial(eventFullName);
            bool isOnEvent = false;
            if (eventCategory == EventType.Quest) {
                isOnEvent = conversationManager.QuestManager.IsOnQuest;
            }
            else if (eventCategory == EventType.Direction) {
                isOnEvent = conversationManager.DirectionManager.IsOnDirection;
            }

            if (isOnEvent) {
                Debug.Log("on event");
                EventDetailInfo curEventInfo = null;
                if (eventCategory == EventType.Quest) {
                    curEventInfo = conversationManager.QuestManager.CurQuestInfo;
                }
                else {
                    curEventInfo = conversationManager.DirectionManager.CurDirectionInfo;
                }

                // A running event with a different number falls through to false without checking
                // the other branch.
                if (curEventInfo.EventNum == eventInfo.eventNum) {
                    var eventState = QuestLog.GetQuestState(curEventInfo.MainName);
                    var eventEntryState = QuestLog.GetQuestEntryState(curEventInfo.MainName, eventInfo.entryNum);
                    Debug.LogFormat("eventState : {0}, eventEntryState : {1}", eventState, eventEntryState);
                    if (eventState == QuestState.Active &&
                        eventEntryState == QuestState.Unassigned && CheckPrecedingEvent(eventCategory, eventInfo)) {
                        Debug.Log("condition is true");
                        return true;
                    }
                }
            }
            else {
                // Example: "Quest_3_1" with no quest running checks the state of "Quest_3".
                // "Quest_3_2" with no quest running is always false here.
                if (eventInfo.entryNum == 1) { // because, there is only 1 entry on trigger quest.
                    Debug.Log("this is trigger stone");
                    var eventName = eventCategory.ToString() + "_" + eventInfo.eventNum;
                    var eventState = QuestLog.GetQuestState(eventName);

                    Debug.LogFormat("eventState : {0}", eventState);
                    if (eventState == QuestState.Unassigned) {
                        Debug.Log("condition is true");
                        return true;
                    }
                }
            }
            Debug.Log("condition is false");
            return false;
        }

        /// <summary>
        /// Decides whether earlier entries allow this one. Linear events need every entry before
        /// entryNum to be Success. Optional events always pass, and any other progress type fails.
        /// </summary>
        private bool CheckPrecedingEvent(EventType eventType, EventSerial questSerial) {
            Debug.Log("[CheckPrecedingEvent]");
            EventDetailInfo curEventDetailInfo = null;
            if (eventType == EventType.Quest) {
                curEventDetailInfo = conversationManager.QuestManager.CurQuestInfo;
            }
            else if (eventType == EventType.Direction) {
                curEventDetailInfo = conversationManager.DirectionManager.CurDirectionInfo;
            }
            else {
                Debug.LogError("Should not occur!!. please this eventtype cann't be checked : " + eventType);
            }
            Debug.LogFormat("Quest : {0}, Stone : {1}, Type : {2}", questSerial.eventNum, questSerial.entryNum, curEventDetailInfo.EventProgressType);

            if (curEventDetailInfo.EventProgressType == EventProgressType.Linear) {
                // For entryNum 3, entries 1 and 2 must both be Success. For entryNum 1 or 0 the
                // loop does not run and the result is true.
                for (int i = 1; i < questSerial.entryNum; ++i) {
                    if (curEventDetailInfo.GetEventEntryState(i) != QuestState.Success) {
                        Debug.LogFormat("Entry_{0}_State : {1}", i, curEventDetailInfo.GetEventEntryState(i).ToString());
                        return false;
                    }
                }
            }
            else if (curEventDetailInfo.EventProgressType == EventProgressType.Optional) {
                return true;
            }
            else {
                Debug.LogError("Should not occur!!. please check if quest type is null");
                return false;
            }
            Debug.Log("CheckPrecedingEvent - true");
            return true;
        }
        #endregion


        #region Private
        /// <summary>
        /// Unlike StartEvent, this sets up the conversation data without changing the game status.
        /// </summary>
        private void StartActionConversation(ConversationInfo conversationInfo) {
            conversationManager.ExecuteSetupConversationData(conversationInfo);
            StartConverstaion(conversationInfo);
        }

        /// <summary>
        /// Barks requested in any status other than Normal are dropped, not queued.
        /// </summary>
        private void StartGossip(string eventName, Transform speaker, BarkHistory barkHistory) {
            Debug.Log("[StartGossip] " + eventName);
            if (gameManager.GameStatus == GameStatus.Normal) {
                DialogueManager.Bark(eventName, speaker, barkHistory);
            }
        }

        /// <summary>
        /// Sets up the conversation data and switches the status to Event before the dialogue
        /// starts. The event type is read from conversationManager.CurConversationInfo rather than
        /// from the argument, so it runs after ExecuteSetupConversationData.
        /// </summary>
        private void StartEvent(ConversationInfo conversationInfo) {
            Debug.Log("[StartEvent] " + conversationInfo.Name);
            Debug.Log("[StartDialogueEntryID] " + conversationInfo.StartDialogueEntryID);
            conversationManager.ExecuteSetupConversationData(conversationInfo);
            Publish(new GameStatusChangeCommand() {
                NextStatus = GameStatus.Event,
                    NextEventType = conversationManager.CurConversationInfo.EventDetailInfo.EventType
            });

            Debug.Log("[StartDialogueEntryID] " + conversationInfo.StartDialogueEntryID);
            StartConverstaion(conversationInfo);
        }

        /// <summary>
        /// Finds the conversation by Name, resolves its actor and conversant names to scene
        /// objects, and starts at StartDialogueEntryID. A participant not found in the scene is
        /// passed as a null transform.
        /// </summary>
        private void StartConverstaion(ConversationInfo conversationInfo) {
            Debug.Log("[StartConversation] " + conversationInfo.Name);
            Debug.Log("conversationInfo.StartDialogueEntryID : " + conversationInfo.StartDialogueEntryID);

            var database = DialogueManager.Instance.MasterDatabase;
            var conversation = database.GetConversation (conversationInfo.Name);
            var actorName = database.GetActor (conversation.ActorID).Name;
            var conversantName = database.GetActor (conversation.ConversantID).Name;

            GameObject actor = MMTools.GetObject (MMTools.GetObjectType(actorName), actorName);
            GameObject conversant = MMTools.GetObject (MMTools.GetObjectType(conversantName), conversantName);
            Debug.LogFormat("title : {0}, actorName : {1}, conversantName : {2}", conversation?.Title,
                actor != null ? actor.transform.name : null, conversant != null ? conversant.transform.name : null);
            Debug.Log ("conversationInfo.StartDialogueEntryID : " + conversationInfo.StartDialogueEntryID);
            DialogueManager.StartConversation(conversation.Title,
                actor != null ? actor.transform : null, conversant != null ? conversant.transform : null,
                conversationInfo.StartDialogueEntryID);
        }

        /// <summary>
        /// Reads the Lua quest field "Entry_&lt;EntryNum&gt;_Journal" for the current quest or
        /// direction, for example "Entry_2_Journal" for entry 2. The field holds comma-separated
        /// item keys, and one unlock command is published per recognized key.
        /// </summary>
        private void UnlockJournalItems(ConversationType conversationType) {
            Debug.Log("[UnlockJournalItems] " + conversationType.ToString());
            string entryJournalGDEKeys = null;
            if (conversationType == ConversationType.Quest) {
                var eventDetailInfo = conversationManager.CurConversationInfo.EventDetailInfo;
                var journalField = DialogueLua.GetQuestField(eventDetailInfo.MainName,
                    "Entry_" + eventDetailInfo.EntryNum + "_Journal");
                entryJournalGDEKeys = journalField.AsString;
                Debug.LogFormat("hi {0},{1}", eventDetailInfo.MainName, eventDetailInfo.EntryNum);
            }
            else if (conversationType == ConversationType.Direction) {
                // Direction journal data comes from the direction manager's current info rather
                // than from the current conversation info.
                var eventDetailInfo = conversationManager.DirectionManager.CurDirectionInfo;
                entryJournalGDEKeys = DialogueLua.GetQuestField(eventDetailInfo.MainName,
                    "Entry_" + eventDetailInfo.EntryNum + "_Journal").AsString;
            }

            // An empty, null or nil field means the entry unlocks nothing.
            if (entryJournalGDEKeys.IsNullOrEmptyOrNil()) {
                Debug.Log("Journal Unlock Event do not exist");
                return;
            }
            Debug.Log("entryJournalGDEKeys : " + entryJournalGDEKeys);
            var gdeItems = entryJournalGDEKeys.Split(',');

            // Each key goes to the first matching substring check in this order. Keys containing
            // none of the three markers are ignored.
            foreach (var key in gdeItems) {
                Debug.Log("key : " + key);
                if (key.Contains("QuestJournalItemInfo")) {
                    var unlockItemCommand = new UnlockQuestJournalItemInfoCommand();
                    unlockItemCommand.ItemInfoGDEKey = key;
                    unlockItemCommand.ShouldShowMessage = true;
                    Publish(unlockItemCommand);
                }
                else if (key.Contains("LondonJournalItem")) {
                    var unlockItemCommand = new UnlockLondonJournalItemCommand();
                    unlockItemCommand.ItemGDEKey = key;
                    Publish(unlockItemCommand);
                }
                else if (key.Contains("CharacterJournalItem")) {
                    var unlockItemCommand = new UnlockCharacterJournalItemInfoCommand();
                    unlockItemCommand.ItemGDEKey = key;
                    unlockItemCommand.ShouldShowMessage = true;
                    Publish(unlockItemCommand);
                }
            }
        }
        #endregion
    }

    #region CustomType
    /// <summary>
    /// Parses names like "Quest_3_2" into event number 3 and entry number 2. "Quest_3" gives entry
    /// number 0. A name with fewer than two parts, or with non-numeric parts, makes parsing throw.
    /// </summary>
    public struct EventSerial {
        public int eventNum;
        public int entryNum;
        public EventSerial(string eventName) {
            var entries = eventName.Split('_');
            eventNum = int.Parse(entries[1]);
            entryNum = entries.Length > 2 ? int.Parse(entries[2]) : 0;
        }
        public EventSerial(int eventNum, int entryNum) {
            this.eventNum = eventNum;
            this.entryNum = entryNum;
        }
    }
    #endregion
}
