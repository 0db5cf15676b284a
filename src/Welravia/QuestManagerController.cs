/*
 * Drives the current quest of a QuestManagerViewModel through setup, completion, cancellation,
 * reset and reload, keeping persistent state in the Dialogue System's QuestLog and Lua variables.
 * Setup wires published events, and each subscription is disposed with the quest manager.
 * Quest-conversation Cancel, CompleteEvent and PostEnd run cancellation, completion and post-end
 * handling, while a completed game-data load rebuilds the quest from the saved Lua name.
 * CompleteQuest marks the entry Success, saves names for reload and checks achievements. Until the
 * first ending has been seen, it also publishes analytics for first-time completions using two
 * event objects created once in InitializeQuestManager.
 */
using System;
using uFrame.MVVM;
using UnityEngine;
using UniRx;
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class QuestManagerController : QuestManagerControllerBase
    {
        /// <summary>
        /// Created once in InitializeQuestManager and refilled before each publish, so they stay
        /// null until initialization runs.
        /// </summary>
        private AnalyticsQuestEndEvent _analyticsQuestEndEvent;
        private AnalyticsQuestEntryEndEvent _analyticsQuestEntryEndEvent;

        public QuestManagerController()
        {
        }

        public override void Setup()
        {
            base.Setup();

            this.OnEvent<ResetGameDataCommand>().Subscribe(_ => OnResetGameData())
                .DisposeWith(ConversationManager.QuestManager);

            this.OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.Cancel && a.ConversationType == ConversationType.Quest)
                .Subscribe(_ => {
                    OnQuestCancel();
                })
                .DisposeWith(ConversationManager.QuestManager);

            this.OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.CompleteEvent && a.ConversationType == ConversationType.Quest)
                .Subscribe(_ => {
                    ConversationManager.QuestManager.ExecuteCompleteQuest();
                })
                .DisposeWith(ConversationManager.QuestManager);

            this.OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.PostEnd && a.ConversationType == ConversationType.Quest)
                .Subscribe(_ => {
                    OnQuestPostEnd();
                })
                .DisposeWith(ConversationManager.QuestManager);
            
            this.OnEvent<LoadGameDataEvent>().Where(a => a.State == LoadGameDataEventState.Completed)
                .Subscribe(_ => OnLoadGameDataCompleted())
                .DisposeWith(ConversationManager.QuestManager);

            this.OnEvent<RefreshQuestCommand>()
                .Subscribe(a => {
                    ConversationManager.QuestManager.ExecuteRefreshQuest(a.Argument);
                })
                .DisposeWith(ConversationManager.QuestManager);
        }

        public override void CancelQuest(QuestManagerViewModel questManager)
        {
            base.CancelQuest(questManager);
            // Reads the current quest through ConversationManager rather than the questManager
            // argument, and it must not be null when a cancel arrives.
            EventDetailInfo eventInfo = ConversationManager.QuestManager.CurQuestInfo;

            QuestLog.SetQuestEntryState(eventInfo.MainName, eventInfo.EntryNum, QuestState.Unassigned);

            // Only when at most one entry counts as completed is the whole quest set back to
            // Unassigned and dropped. Otherwise the quest stays current, with just this entry
            // unassigned.
            if (eventInfo.GetCompletedEntryCount() <= 1)
            {
                QuestLog.SetQuestState(eventInfo.MainName, QuestState.Unassigned);
                questManager.CurQuestInfo = null;
            }
        }

        public override void InitializeQuestManager(QuestManagerViewModel questManager)
        {
            base.InitializeQuestManager(questManager);

            _analyticsQuestEndEvent = new AnalyticsQuestEndEvent();
            _analyticsQuestEntryEndEvent = new AnalyticsQuestEntryEndEvent();
        }

        public override void SetupQuest(QuestManagerViewModel questManager, EventDetailInfo questInfo)
        {
            base.SetupQuest(questManager, questInfo);

            Debug.Log("SetupQuest");
            Debug.Log("questManager.CurQuestInfo == null : " + (questManager.CurQuestInfo == null));

            // A null quest info leaves the current quest untouched.
            if (questInfo == null)
                return;

            Debug.LogFormat("eventNum : {0}, entryNum : {1}", questInfo.EventNum, questInfo.EntryNum);

            // Entry 1 begins the quest and replaces the current info. Later entries only move the
            // existing info to the new entry number, so a current quest must already exist.
            if (questInfo.EntryNum == 1) {
                questManager.CurQuestInfo = questInfo;
            }
            else {
                questManager.CurQuestInfo.SetEntryNum(questInfo.EntryNum);
            }

            questManager.CurQuestInfo.SetEventEntryState(questInfo.EntryNum, QuestState.Active, true);
        }

        public override void CompleteQuest(QuestManagerViewModel questManager)
        {
            base.CompleteQuest(questManager);

            Debug.Log("CompleteQuest");

            EventDetailInfo eventInfo = questManager.CurQuestInfo;

            // Both first-completion flags are read before the entry is marked Success, so running
            // the same checks afterward shows whether this call is the first completion. For
            // example, an entry 2 never finished before gives isCompletedEntry false; if it reads
            // as completed after the Success mark, the entry-end analytics event is published.
            bool isCompletedTotalEvent = eventInfo.IsEventCompletedAtLeastOnce();
            bool isCompletedEntry = eventInfo.IsEntryCompletedAtLeastOnce(questManager.CurQuestInfo.EntryNum);

            eventInfo.SetEventEntryState(eventInfo.EntryNum, QuestState.Success, true);

            Debug.LogFormat("eventNum : {0}, entryNum : {1}, entrySize : {2}", eventInfo.EventNum, eventInfo.EntryNum, questManager.CurQuestInfo.EntrySize);

            // These Lua variables record the last completed quest, and OnLoadGameDataCompleted
            // reads LastSavedQuestFullName back to rebuild the current quest.
            DialogueLua.SetVariable("LastSavedQuestMainName", questManager.CurQuestInfo.MainName);
            DialogueLua.SetVariable("LastSavedQuestFullName", questManager.CurQuestInfo.FullName);

            // Experiment-journal events are left out of the second pair of saved names, so that
            // pair can differ from the first pair.
            if (questManager.CurQuestInfo.IsExperimentJournalEvent() == false)
            {
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", questManager.CurQuestInfo.MainName);
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", questManager.CurQuestInfo.FullName);                
            }

            // unlock achievements
            CheckAndUnlockQuestAchievement(questManager.CurQuestInfo);

            // publish analytics event
            if (MMTools.DidNotSeeFirstEnding())
            {
                // 엔트리 첫 완료 체크
                if (questManager.CurQuestInfo.EventNum <= 4 && 
                    isCompletedEntry == false &&
                    questManager.CurQuestInfo.IsEntryCompletedAtLeastOnce(questManager.CurQuestInfo.EntryNum))
                    PublishQuestEntryEndAnalyticsEvent(questManager.CurQuestInfo.FullName);

                // 이벤트 첫 완료 체크
                if ((isCompletedTotalEvent == false) && questManager.CurQuestInfo.IsEventCompletedAtLeastOnce())
                    PublishQuestEndAnalyticsEvent(questManager.CurQuestInfo.MainName);
            }
        }

        public override void ResetQuest(QuestManagerViewModel questManager)
        {
            base.ResetQuest(questManager);

            Debug.Log("ResetQuest");

            questManager.CurQuestInfo = null;
        }

        public override void RefreshQuest(QuestManagerViewModel questManager, EventDetailInfo questDetailInfo)
        {
            base.RefreshQuest(questManager, questDetailInfo);

            Debug.Log("RefreshQuest");

            questManager.ExecuteResetQuest();

            // After the reset, only an info whose event state is Active becomes current, and it is
            // rewound to entry 0. A null or inactive info leaves no current quest.
            if (questDetailInfo != null && questDetailInfo.GetEventState() == QuestState.Active)
            {
                questManager.CurQuestInfo = questDetailInfo;
                questManager.CurQuestInfo.SetEntryNum(0);
            }
        }

        private void OnLoadGameDataCompleted()
        {
            string eventFullName = DialogueLua.GetVariable("LastSavedQuestFullName").AsString;

            EventDetailInfo eventDetailInfo = null;

            // An empty or nil saved name produces a null info, which RefreshQuest handles as a
            // plain reset.
            if (!MMTools.IsNullOrEmptyOrNil(eventFullName))
            {
                eventDetailInfo = new EventDetailInfo(eventFullName);
            }

            ConversationManager.QuestManager.ExecuteRefreshQuest(eventDetailInfo);
        }

        private void OnResetGameData()
        {
            ConversationManager.QuestManager.ExecuteResetQuest();
        }

        private void OnQuestCancel()
        {
             ConversationManager.QuestManager.ExecuteCancelQuest();
        }

        private void OnQuestPostEnd()
        {
            // Requires a current quest. An unfinished quest rewinds to entry 0, while a finished
            // one is cleared.
            if (ConversationManager.QuestManager.CurQuestInfo.IsCompleted() == false) {
                ConversationManager.QuestManager.CurQuestInfo.SetEntryNum(0);
            }
            else {
                ConversationManager.QuestManager.CurQuestInfo = null;
            }
        }

        private void PublishQuestEndAnalyticsEvent(string questMainName)
        {
            // The same event object is changed and published again on each call, so any subscriber
            // that keeps a reference to it sees the later name.
            _analyticsQuestEndEvent.QuestMainName = questMainName;
            this.Publish(_analyticsQuestEndEvent);
        }

        private void PublishQuestEntryEndAnalyticsEvent(string questFullName)
        {
            _analyticsQuestEntryEndEvent.QuestFullName = questFullName;
            this.Publish(_analyticsQuestEntryEndEvent);
        }

        private void CheckAndUnlockQuestAchievement(EventDetailInfo eventInfo)
        {
            // Event 1 entry 1 unlocks BeginningOfStory, and event 18 unlocks SecretStory. Events
            // 28 and 29 unlock HiddenStories only when both Quest_28 and Quest_29 report
            // IsCompletedAtLeastOnce as true in Lua. Any other event publishes nothing.
            Debug.Log("[CheckAndUnlockQuestAchievement] " + eventInfo.EventNum);

            //처음이 아닌 단계면 해금하지 않음
            if (eventInfo.EventNum == 1 && eventInfo.EntryNum == 1)
            {
                this.Publish(new UnlockWelraviaAchievementCommand() { AchievementName = "BeginningOfStory" });

            }
            else if (eventInfo.EventNum == 28 || eventInfo.EventNum == 29)
            {
                // Quest_28, 29 둘 다 한번 이상 클리어했다면
                var quest28Result = DialogueLua.GetQuestField("Quest_28", "IsCompletedAtLeastOnce");
                // Quest_29 is read only once Quest_28 is known to be complete, so whichever of the
                // pair is finished last triggers the unlock.
                if (quest28Result.AsBool)
                {
                    var quest29Result = DialogueLua.GetQuestField("Quest_29", "IsCompletedAtLeastOnce");
                    if (quest29Result.AsBool)
                    {
                        this.Publish(new UnlockWelraviaAchievementCommand() { AchievementName = "HiddenStories" });
                    }
                }
            }
            else if (eventInfo.EventNum == 18)
            {
                this.Publish(new UnlockWelraviaAchievementCommand() { AchievementName = "SecretStory" });
            }
        }
    }
}
