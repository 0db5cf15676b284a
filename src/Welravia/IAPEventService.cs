/*
 * Runs additional quest events on top of the main story, driven by commands and events on the
 * event aggregator. Unlocking marks the quest in Dialogue System Lua and, unless the debug UI
 * asked for it, queues a popup. Playing saves the main-story state into a set of
 * JustBeforeAdditionalQuestEvent Lua variables and switches scenes. Returning or cancelling copies
 * that snapshot back into the LastSaved variables and CurQuestDate, blanks it and announces the
 * end or cancel. These Lua variables are the only state shared between the steps, so Return and
 * Cancel rely on what Play wrote.
 */
using UniRx;
using UnityEngine;
using uFrame.Kernel;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using System;
using UnityEngine.Events;

namespace  Welravia
{
    public partial class IAPEventService : IAPEventServiceBase
    {
        /// <summary>
        /// Fade-out in seconds when returning after finishing an event. A cancelled return uses 1.5
        /// seconds instead, the same fade used going into an event.
        /// </summary>
        const float RETURN_TO_MAIN_STORY_FADE_OUT_DURATION = 3f;

        public IAPEventService():base()
        {
        }

        public override void Setup ()
        {
            base.Setup ();
            // Each subscription is tied to the service with DisposeWith, so all of them end when
            // the service is disposed. The Start event filtered below is also published by
            // PlayIAPQuestEvent, so starting an event from this service also triggers a quest
            // refresh through OnIAPEventStart.
            OnEvent<UnlockIAPQuestEventCommand> ().Subscribe (OnUnlockIAPQuestEvent).DisposeWith (this);
            OnEvent<IAPQuestEventEvent> ().Where (a => a.State == IAPQuestEventState.Start).Subscribe (_ => {
                OnIAPEventStart ();
            }).DisposeWith(this);
            // Going to the main menu while JHTools.IsOnAddtionalQuestEvent reports an active event
            // counts as a cancel. The snapshot is then restored and cleared without a scene
            // change.
            OnEvent<GameStatusChangedEvent> ().Where (a => a.Status == GameStatus.GameToMainMenu && JHTools.IsOnAddtionalQuestEvent()).Subscribe (_ => {
                OnIAPEventCancel();
            }).DisposeWith(this);
            OnEvent<PlayIAPQuestEventCommand> ().Subscribe (PlayIAPQuestEvent).DisposeWith (this); 
            // Only the IsCanceled flag is passed on; everything else ReturnToMainStory needs comes
            // from Lua variables.
            OnEvent<ReturnToMainStoryCommand> ().Subscribe (a=>ReturnToMainStory(a.IsCanceled)).DisposeWith (this);
        }

        /// <summary>
        /// Sets the quest's IsEventUnlocked field to true in Lua. For unlocks not requested by the
        /// debug UI, it also builds a popup and queues it as an IAPQuestOpen normal-status action.
        /// The popup therefore appears only when that action is later run, not at the moment of
        /// unlocking.
        /// </summary>
        void OnUnlockIAPQuestEvent (UnlockIAPQuestEventCommand command)
        {
            DialogueLua.SetQuestField (command.QuestMainName, "IsEventUnlocked", true);

            if (!command.ByDebugUI) {
                // The texts are resolved here, at unlock time. The description formats the quest's
                // localized EventName together with a message whose key is
                // Local_HiddenQuest_AdditionalMessage_ followed by the quest main name.
                var showModalPopupCommand = new ShowModalPopupCommand () {
                    Header = ResourceManager.GetLocalizedText (GDEItemKeys.Game_LocalizedText_Local_AdditionalCaseOpen),
                    Description = string.Format (ResourceManager.GetLocalizedText (GDEItemKeys.Game_LocalizedText_Local_AdditionalCaseOpen_Description), 
                        DialogueLua.GetLocalizedQuestField(command.QuestMainName, "EventName").AsString, ResourceManager.GetLocalizedText ("Local_HiddenQuest_AdditionalMessage_" + command.QuestMainName)),
                    Footer1 = ResourceManager.GetLocalizedText (GDEItemKeys.Game_LocalizedText_Local_Timeline_CanPlayItInTimeline_Description),
                    Button1Callback = new UnityAction (() => {
                        // The Move button opens the timeline UI.
                        Publish<OpenTimelineUICommand> (new OpenTimelineUICommand ());
                    }),
                    Button1Description = ResourceManager.GetLocalizedText (GDEItemKeys.Game_LocalizedText_Local_Move),
                    Button2Callback = new UnityAction (() => {
                        // The Close button only flags a new notice on the timeline.
                        Publish<ShowTimelineUINewNoticeCommand> (new ShowTimelineUINewNoticeCommand ());
                    }),
                    Button2Description = ResourceManager.GetLocalizedText (GDEItemKeys.Game_LocalizedText_Local_Close),
                };

                // The action captures the popup built above and publishes it when the
                // normal-status handler runs it.
                var normalStatusActionInfo = new NormalStatusActionInfo () {
                    NormalStatusActionType = NormalStatusActionType.IAPQuestOpen,
                    Action = () => {
                        Publish<ShowModalPopupCommand>(showModalPopupCommand);
                    }
                };

                Publish<AddActionToNormalStatusActionCommand> (new AddActionToNormalStatusActionCommand ()
                    {
                        NormalStatusActionInfo = normalStatusActionInfo
                    });
            }
        }

        /// <summary>
        /// Saves where the main story stood, resets the event quest if it was abandoned, and
        /// requests a scene change into the event's first level with its starting character. Both
        /// branches below set the same seven snapshot variables, which ReturnToMainStory and
        /// OnIAPEventCancel later read back.
        /// </summary>
        void PlayIAPQuestEvent (PlayIAPQuestEventCommand command)
        {
            Debug.Log ("iapEventMainName : "+command.IAPQuestEventMainName);

            var curSceneName = DialogueLua.GetVariable ("CurSceneName").AsString;
            var lastQuestMainName = DialogueLua.GetVariable("LastSavedQuestMainName").AsString;

            // When the last saved quest already succeeded, the snapshot is built from quest data
            // instead of the live game. The scene comes from that quest's Entry_1_Level and the
            // position is zero. The names come from the quest before it in game order, skipping
            // additional quests. That quest's events are then reset.
            if (QuestLog.GetQuestState(lastQuestMainName) == QuestState.Success) {
                // Entry_1_Level can list several levels separated by commas, and only the first is
                // used. For example, "A,B" gives the scene name "Level_A".
                DialogueLua.SetVariable ("SceneNameJustBeforeAdditionalQuestEvent", "Level_"+DialogueLua.GetQuestField (lastQuestMainName, "Entry_1_Level").AsString.Split (',') [0]);
                DialogueLua.SetVariable ("PlayerPositionJustBeforeAdditionalQuestEvent", Vector3.zero);
                DialogueLua.SetVariable ("LastQuestDateJustBeforeAdditionalQuestEvent", DialogueLua.GetQuestField (lastQuestMainName, "Entry_1_Date").AsString);
                var lastQuestOrder = DialogueLua.GetQuestField (lastQuestMainName, "QuestGameOrder").AsInt;
                var prevQuestOrder = DSHelper.GetPrevItemInOrderOfQuestExceptAdditionalQuest (lastQuestOrder);
                var lastQuestMainNameJustBeforeAdditionalQuestEvent = prevQuestOrder.Name;
                DialogueLua.SetVariable ("LastQuestMainNameJustBeforeAdditionalQuestEvent", lastQuestMainNameJustBeforeAdditionalQuestEvent);
                // The full name is the main name, an underscore and the quest's entry count. For
                // example, a quest "Q" with 3 entries is stored as "Q_3".
                DialogueLua.SetVariable ("LastQuestFullNameJustBeforeAdditionalQuestEvent", lastQuestMainNameJustBeforeAdditionalQuestEvent+"_"+ QuestLog.GetQuestEntryCount (lastQuestMainNameJustBeforeAdditionalQuestEvent));
                // This lookup also skips experiment journal quests. When no such quest comes
                // before, both Except variables are set to empty strings.
                var experimentJournalQuest = DSHelper.GetPrevItemInOrderOfQuestExceptAdditionalQuestAndExperimentJournal (lastQuestOrder);
                if (experimentJournalQuest == null) {
                    DialogueLua.SetVariable ("LastQuestMainNameExceptExperimentJournalJustBeforeAdditionalQuestEvent", string.Empty);
                    DialogueLua.SetVariable ("LastQuestFullNameExceptExperimentJournalJustBeforeAdditionalQuestEvent", string.Empty);
                } else {
                    var lastQuestMainNameExceptExperimentJournalQuest = experimentJournalQuest.Name;
                    DialogueLua.SetVariable ("LastQuestMainNameExceptExperimentJournalJustBeforeAdditionalQuestEvent", lastQuestMainNameExceptExperimentJournalQuest);
                    DialogueLua.SetVariable ("LastQuestFullNameExceptExperimentJournalJustBeforeAdditionalQuestEvent", lastQuestMainNameExceptExperimentJournalQuest+"_"+ QuestLog.GetQuestEntryCount (lastQuestMainNameExceptExperimentJournalQuest));
                }
                
                // The reset comes after every field above has already been read from this quest.
                DSHelper.ResetAllEventsInQuest (lastQuestMainName);
            } else {
                // Otherwise the snapshot is the live state: current scene, player position,
                // current quest date, and the last saved names copied as they are.
                DialogueLua.SetVariable ("SceneNameJustBeforeAdditionalQuestEvent", curSceneName);
                DialogueLua.SetVariable ("PlayerPositionJustBeforeAdditionalQuestEvent", MMTools.Player.IsoObject.Position);
                DialogueLua.SetVariable ("LastQuestDateJustBeforeAdditionalQuestEvent", DialogueLua.GetVariable("CurQuestDate").AsString);
                DialogueLua.SetVariable ("LastQuestMainNameJustBeforeAdditionalQuestEvent", DialogueLua.GetVariable("LastSavedQuestMainName").AsString);
                DialogueLua.SetVariable ("LastQuestFullNameJustBeforeAdditionalQuestEvent", DialogueLua.GetVariable("LastSavedQuestFullName").AsString);
                DialogueLua.SetVariable ("LastQuestMainNameExceptExperimentJournalJustBeforeAdditionalQuestEvent", DialogueLua.GetVariable("LastSavedQuestMainNameExceptExperimentJournal").AsString);
                DialogueLua.SetVariable ("LastQuestFullNameExceptExperimentJournalJustBeforeAdditionalQuestEvent", DialogueLua.GetVariable("LastSavedQuestFullNameExceptExperimentJournal").AsString);
            }
            // The character type and the event name are stored on both paths, so they can be read
            // back when the event ends or is cancelled.
            DialogueLua.SetVariable ("PlayerCharacterTypeJustBeforeAdditionalQuestEvent", DialogueLua.GetActorField("Player", "CharacterType").AsString);
            DialogueLua.SetVariable ("CurAdditionalQuestEventMainName", command.IAPQuestEventMainName);

            // An abandoned event quest has all its events reset before it is played again.
            if (QuestLog.GetQuestState (command.IAPQuestEventMainName) == QuestState.Abandoned) {
                DSHelper.ResetAllEventsInQuest (command.IAPQuestEventMainName);
            }
            // The target scene follows the same rule as above: "Level_" plus the first
            // comma-separated item of the event quest's Entry_1_Level.
            var nextSceneName = "Level_" + DialogueLua.GetQuestField (command.IAPQuestEventMainName, "Entry_1_Level").AsString.Split (',') [0];
            Debug.LogFormat ("curSceneName : {0}, nextSceneName : {1}", curSceneName, nextSceneName);
            var nextPlayerCharacterType = DialogueLua.GetQuestField (command.IAPQuestEventMainName, "StartPlayerCharacterType").AsString;
            Debug.Log ("nextPlayerCharacterType : "+nextPlayerCharacterType);

            // Events with no StartPlayerCharacterType start with Utterson.
            if (string.IsNullOrEmpty (nextPlayerCharacterType))
                nextPlayerCharacterType = FellowName.Utterson.ToString();

            // The timeline is closed and the Start event published before the scene change is
            // requested. The Start event also reaches this service's own subscription in Setup.
            Publish<CloseTimelineUICommand> (new CloseTimelineUICommand ());
            Publish<IAPQuestEventEvent> (new IAPQuestEventEvent() { IAPQuestEventMainName = command.IAPQuestEventMainName, State = IAPQuestEventState.Start});
            // Uses the Hint loading screen and a 1.5 second fade. No player position is passed
            // here, unlike on the return trip.
            Publish<SceneTransitionCommand> (new SceneTransitionCommand () {
                UnloadSceneName = curSceneName,
                LoadSceneName = nextSceneName,
                LoadingType = LoadingType.Hint,
                IsFadeOut = true,
                FadeOutDuration = 1.5f,
                SceneSettings = new LevelSceneSettings () {
                    prevSceneName = curSceneName,
                    playerCharacterType = MMTools.ConvertStringToEnum<FellowName>(nextPlayerCharacterType),
                }
            });
        }

        /// <summary>
        /// Sends the player back to the scene saved by PlayIAPQuestEvent. Every snapshot value is
        /// read first, because RestoreDialogueVariable and ClearIAPEventData overwrite or blank
        /// those variables afterwards.
        /// </summary>
        void ReturnToMainStory (bool isCanceled)
        {
            Debug.Log ("ReturnToMainStory");
            Debug.Log ("isCanceled : "+isCanceled);
            var curSceneName = DialogueLua.GetVariable ("CurSceneName").AsString;
            var nextSceneName = DialogueLua.GetVariable ("SceneNameJustBeforeAdditionalQuestEvent").AsString;
            var nextPlayerCharacterType = DialogueLua.GetVariable("PlayerCharacterTypeJustBeforeAdditionalQuestEvent").AsString;
            // The position was stored as a Vector3 but comes back as a string, which ToVector3
            // turns back into a vector. It is zero when the snapshot came from a finished quest.
            var playerPos = DialogueLua.GetVariable ("PlayerPositionJustBeforeAdditionalQuestEvent").AsString.ToVector3 ();
            var curIAPEventQuestMainName = DialogueLua.GetVariable ("CurAdditionalQuestEventMainName").AsString;

            // Restore must run before the clear, since the clear empties the very variables that
            // restore copies from.
            RestoreDialogueVariable ();
            ClearIAPEventData (isCanceled);

            // Listeners get Cancel or End along with the event name captured before it was
            // blanked.
            if (isCanceled)
                Publish<IAPQuestEventEvent> (new IAPQuestEventEvent() { IAPQuestEventMainName = curIAPEventQuestMainName, State = IAPQuestEventState.Cancel});
            else
                Publish<IAPQuestEventEvent> (new IAPQuestEventEvent() { IAPQuestEventMainName = curIAPEventQuestMainName, State = IAPQuestEventState.End});

            // Returns through a black loading screen, resets camera effects and places the player
            // at the saved position. The fade lasts 3 seconds after a finished event and 1.5 after
            // a cancelled one.
            Publish<SceneTransitionCommand> (new SceneTransitionCommand () {
                UnloadSceneName = curSceneName,
                LoadSceneName = nextSceneName,
                LoadingType = LoadingType.BlackScreen,
                IsFadeOut = true,
                FadeOutDuration = !isCanceled ? RETURN_TO_MAIN_STORY_FADE_OUT_DURATION : 1.5f,
                ShouldResetCameraFx = true,
                SceneSettings = new LevelSceneSettings () {
                    prevSceneName = curSceneName,
                    playerCharacterType = MMTools.ConvertStringToEnum<FellowName>(nextPlayerCharacterType),
                    playerPos = playerPos
                }
            });
        }

        /// <summary>
        /// On cancel, resets every event in the current event quest. Then asks for a quest refresh
        /// and blanks the current event name and all seven snapshot variables, so the next Play
        /// starts from an empty snapshot.
        /// </summary>
        void ClearIAPEventData (bool isCanceled)
        {
            Debug.Log ("isCanceled : "+isCanceled);

            var lastQuestFullNameJustBeforeIAPEvent = DialogueLua.GetVariable ("LastQuestFullNameJustBeforeAdditionalQuestEvent").AsString;
            Debug.Log ("lastQuestFullNameJustBeforeIAPEvent : "+lastQuestFullNameJustBeforeIAPEvent);
            var curAdditionalQuestEventMainName = DialogueLua.GetVariable ("CurAdditionalQuestEventMainName").AsString;

            if (isCanceled)
                DSHelper.ResetAllEventsInQuest (curAdditionalQuestEventMainName);
            
            Publish<RefreshQuestCommand> (new RefreshQuestCommand ());

            DialogueLua.SetVariable ("CurAdditionalQuestEventMainName", string.Empty);
            DialogueLua.SetVariable ("SceneNameJustBeforeAdditionalQuestEvent", string.Empty);
            DialogueLua.SetVariable ("PlayerCharacterTypeJustBeforeAdditionalQuestEvent", string.Empty);
            DialogueLua.SetVariable ("PlayerPositionJustBeforeAdditionalQuestEvent", string.Empty);
            DialogueLua.SetVariable ("LastQuestDateJustBeforeAdditionalQuestEvent", string.Empty);
            DialogueLua.SetVariable ("LastQuestMainNameJustBeforeAdditionalQuestEvent", string.Empty);
            DialogueLua.SetVariable ("LastQuestFullNameJustBeforeAdditionalQuestEvent", string.Empty);
            DialogueLua.SetVariable ("LastQuestMainNameExceptExperimentJournalJustBeforeAdditionalQuestEvent", string.Empty);
            DialogueLua.SetVariable ("LastQuestFullNameExceptExperimentJournalJustBeforeAdditionalQuestEvent", string.Empty);
        }

        /// <summary>
        /// Runs for every Start event, including the ones this service publishes itself.
        /// </summary>
        void OnIAPEventStart ()
        {
            Publish<RefreshQuestCommand> (new RefreshQuestCommand ());
        }

        /// <summary>
        /// Cancels an event without any scene change; Setup calls this when leaving for the main
        /// menu mid-event. The Player actor's character type is put back first. The event name is
        /// captured before ClearIAPEventData blanks it, and the Cancel event is published last.
        /// </summary>
        void OnIAPEventCancel ()
        {
            var playerCharacterTypeJustBeforeIAPEvent = DialogueLua.GetVariable ("PlayerCharacterTypeJustBeforeAdditionalQuestEvent").AsString;
            DialogueLua.SetActorField ("Player", "CharacterType", playerCharacterTypeJustBeforeIAPEvent);

            var curIAPEventQuestMainName = DialogueLua.GetVariable ("CurAdditionalQuestEventMainName").AsString;

            RestoreDialogueVariable ();
            ClearIAPEventData (true);

            Publish<IAPQuestEventEvent> (new IAPQuestEventEvent() { IAPQuestEventMainName = curIAPEventQuestMainName, State = IAPQuestEventState.Cancel});
        }

        /// <summary>
        /// Copies the four saved quest names and the quest date from the snapshot back into the
        /// LastSaved variables and CurQuestDate. It leaves the snapshot itself in place;
        /// ClearIAPEventData empties it.
        /// </summary>
        void RestoreDialogueVariable ()
        {
            var lastQuestMainNameJustBeforeIAPEvent = DialogueLua.GetVariable ("LastQuestMainNameJustBeforeAdditionalQuestEvent").AsString;
            var lastQuestFullNameJustBeforeIAPEvent = DialogueLua.GetVariable ("LastQuestFullNameJustBeforeAdditionalQuestEvent").AsString;
            var lastQuestMainNameExceptExperimentJournalJustBeforeIAPEvent = DialogueLua.GetVariable ("LastQuestMainNameExceptExperimentJournalJustBeforeAdditionalQuestEvent").AsString;
            var lastQuestFullNameExceptExperimentJournalJustBeforeIAPEvent = DialogueLua.GetVariable ("LastQuestFullNameExceptExperimentJournalJustBeforeAdditionalQuestEvent").AsString;

            DialogueLua.SetVariable ("LastSavedQuestMainName", lastQuestMainNameJustBeforeIAPEvent);
            DialogueLua.SetVariable ("LastSavedQuestFullName", lastQuestFullNameJustBeforeIAPEvent);
            DialogueLua.SetVariable ("LastSavedQuestMainNameExceptExperimentJournal", lastQuestMainNameExceptExperimentJournalJustBeforeIAPEvent);
            DialogueLua.SetVariable ("LastSavedQuestFullNameExceptExperimentJournal", lastQuestFullNameExceptExperimentJournalJustBeforeIAPEvent);
            DialogueLua.SetVariable ("CurQuestDate", DialogueLua.GetVariable("LastQuestDateJustBeforeAdditionalQuestEvent").AsString);
        }
    }
    /// <summary>
    /// Announces an event's Start, End or Cancel together with its quest main name.
    /// </summary>
    [Serializable]
    public struct IAPQuestEventEvent : IJSonSerializable
    {
        private string _IAPQuestEventMainName;
    
        public string IAPQuestEventMainName
        {
            get { return _IAPQuestEventMainName; }
            set { _IAPQuestEventMainName = value; }
        }
        
        private IAPQuestEventState _State;
    
        public IAPQuestEventState State
        {
            get { return _State; }
            set { _State = value; }
        }
    
        /// <summary>
        /// State is written as its integer value.
        /// </summary>
        public string Serialize()
        {
            var node = new uFrame.Json.JSONClass();
            node.Add("IAPQuestEventMainName",new uFrame.Json.JSONData(IAPQuestEventMainName));
            node.Add("State",new uFrame.Json.JSONData((int)State));
                    
            return node.ToString();
        }
        /// <summary>
        /// A missing IAPQuestEventMainName key leaves the name as it was. State is read as an
        /// integer and cast back to the enum.
        /// </summary>
        public void Deserialize(string json)
        {
            var node = uFrame.Json.JSON.Parse(json);
            if (node["IAPQuestEventMainName"] != null)
                IAPQuestEventMainName = node["IAPQuestEventMainName"].AsString;
            State = (IAPQuestEventState)node["State"].AsInt;
        }
    }
    /// <summary>
    /// Asks for an additional quest to be unlocked; setting ByDebugUI skips the popup.
    /// </summary>
    [Serializable]
    public struct UnlockIAPQuestEventCommand : IJSonSerializable
    {
        private bool _ByDebugUI;
    
        public bool ByDebugUI
        {
            get { return _ByDebugUI; }
            set { _ByDebugUI = value; }
        }
        
        private string _QuestMainName;
    
        public string QuestMainName
        {
            get { return _QuestMainName; }
            set { _QuestMainName = value; }
        }
    
        public string Serialize()
        {
            var node = new uFrame.Json.JSONClass();
            node.Add("ByDebugUI",new uFrame.Json.JSONData(ByDebugUI));
            node.Add("QuestMainName",new uFrame.Json.JSONData(QuestMainName));
                    
            return node.ToString();
        }
        /// <summary>
        /// Keys that are absent leave the current field values unchanged.
        /// </summary>
        public void Deserialize(string json)
        {
            var node = uFrame.Json.JSON.Parse(json);
            if (node["ByDebugUI"] != null)
                ByDebugUI = node["ByDebugUI"].AsBool;
            if (node["QuestMainName"] != null)
                QuestMainName = node["QuestMainName"].AsString;
        }
    }
    /// <summary>
    /// Asks for the additional quest named by IAPQuestEventMainName to start.
    /// </summary>
    [Serializable]
    public struct PlayIAPQuestEventCommand : IJSonSerializable
    {
        private string _IAPQuestEventMainName;
    
        public string IAPQuestEventMainName
        {
            get { return _IAPQuestEventMainName; }
            set { _IAPQuestEventMainName = value; }
        }
    
        public string Serialize()
        {
            var node = new uFrame.Json.JSONClass();
            node.Add("IAPQuestEventMainName",new uFrame.Json.JSONData(IAPQuestEventMainName));
                    
            return node.ToString();
        }
        public void Deserialize(string json)
        {
            var node = uFrame.Json.JSON.Parse(json);
            if (node["IAPQuestEventMainName"] != null)
                IAPQuestEventMainName = node["IAPQuestEventMainName"].AsString;
        }
    }
    /// <summary>
    /// Asks to leave the current event. IsCanceled chooses a cancel over a normal end, along with
    /// the shorter fade.
    /// </summary>
    [Serializable]
    public struct ReturnToMainStoryCommand : IJSonSerializable
    {
        private bool _IsCanceled;
    
        public bool IsCanceled
        {
            get { return _IsCanceled; }
            set { _IsCanceled = value; }
        }
    
        public string Serialize()
        {
            var node = new uFrame.Json.JSONClass();
            node.Add("IsCanceled",new uFrame.Json.JSONData(IsCanceled));
                    
            return node.ToString();
        }
        /// <summary>
        /// A missing IsCanceled key leaves the flag unchanged, which is false for a new struct.
        /// </summary>
        public void Deserialize(string json)
        {
            var node = uFrame.Json.JSON.Parse(json);
            if (node["IsCanceled"] != null)
                IsCanceled = node["IsCanceled"].AsBool;
        }
    }
}
