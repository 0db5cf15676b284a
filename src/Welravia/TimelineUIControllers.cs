/*
 * Handles a timeline time-shift request by rewriting Dialogue System quest states and Lua
 * variables so play resumes at a chosen quest, then closing the timeline and loading that quest's
 * level. RunTimeShift takes the current position from the LastSavedQuestMainName variable and the
 * target from the command, turns both into EventGameOrder numbers, and calls the helpers in a
 * fixed order. SetEventState marks skipped events Success or rolls events back to Unassigned and
 * resets Direction chapter items; SetPlayerIndicator moves the marker on the view model;
 * SetEventVariable rewrites the saved-position variables; SetChapter sets the Chapter variable.
 * The order matters because SetEventState reads Chapter, and the current position is read, before
 * later steps overwrite those variables.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using Welravia;

namespace Welravia
{
    public class TimelineUIController : TimelineUIControllerBase
    {
        
        public override void RunTimeShift(TimelineUIViewModel timelineUI, RunTimeShiftCommand command)
        {
            base.RunTimeShift(timelineUI, command);

            string targetQuestMainName = command.QuestMainName;
            
            Debug.Log("RunTimeShift : " + targetQuestMainName);

            string lastSavedQuestMainName = DialogueLua.GetVariable("LastSavedQuestMainName").AsString;
            Debug.Log("LastSavedQuestMainName : " + lastSavedQuestMainName);
            // With no saved quest (null, empty or nil) the shift is measured from event order 1;
            // e.g. a fresh game shifting to order 4 marks orders 1, 2 and 3 as completed.
            int curEventGameOrder = MMTools.IsNullOrEmptyOrNil(lastSavedQuestMainName) ? 1 : DialogueLua.GetQuestField(lastSavedQuestMainName, "EventGameOrder").AsInt;
            int targetEventGameOrder = DialogueLua.GetQuestField(targetQuestMainName, "EventGameOrder").AsInt;
            
            Debug.LogFormat("curEventGameOrder : {0}, targetEventGameOrder : {1}", curEventGameOrder, targetEventGameOrder);
            
            // Must run before SetChapter, because it reads the current Chapter variable to decide
            // which Direction items to reset; the current order was captured above before
            // SetEventVariable replaces LastSavedQuestMainName.
            SetEventState(curEventGameOrder, targetEventGameOrder);
            SetPlayerIndicator(timelineUI, targetQuestMainName);
            SetEventVariable(targetEventGameOrder);
            
            SetChapter(targetQuestMainName);
            
            DialogueLua.SetVariable("CurQuestDate", string.Empty);
            
            string curSceneName = DialogueLua.GetVariable("CurSceneName").AsString;
            // The current scene name is read before the transition so it can be unloaded and
            // passed on as the previous scene; the next one comes from the target's first entry
            // level.
            string nextSceneName = GetNextSceneName(targetEventGameOrder);            
            Debug.LogFormat("curSceneName : {0}, nextSceneName : {1}", curSceneName, nextSceneName);
            
            // The messages are published only after all quest states and variables are written, so
            // listeners of TimeShiftEvent and the scene load see the updated state.
            Publish(new CloseTimelineUICommand());
            
            Publish(new TimeShiftEvent {
                TargetQuestMainName = targetQuestMainName,
            });
            
            // Unloads the current scene and loads the target level with a 1.5 second fade-out and
            // the hint loading screen; prevSceneName carries the scene being left.
            Publish(new SceneTransitionCommand {
                UnloadSceneName = curSceneName,
                LoadSceneName = nextSceneName,
                SceneSettings = new LevelSceneSettings {
                    prevSceneName = curSceneName,
                },
                LoadingType = LoadingType.Hint,
                IsFadeOut = true,
                FadeOutDuration = 1.5f
            });
        }

        /// <summary>
        /// Brings quest states in line with the target event order. Moving forward (cur &lt;
        /// target), each event from cur up to target-1 is marked Success along with the entries
        /// listed in its EntryCompletedAtLeastOnceList, then the target's whole quest range is
        /// unassigned. Otherwise events from the end of the current quest back down to the target
        /// are unassigned; equal orders take this backward branch. Afterwards Direction chapter
        /// items in the affected chapter range are reset and a quest refresh is published.
        /// </summary>
        private void SetEventState(int curEventGameOrder, int targetEventGameOrder)
        {
            Debug.LogFormat("curEventGameOrder : {0}, targetEventGameOrder : {1}", curEventGameOrder, targetEventGameOrder);
            
            if(curEventGameOrder < targetEventGameOrder)
            {
                // Example: cur 3 and target 6 visit orders 3, 4 and 5; the target order itself is
                // handled by the unassign pass below.
                for (int gameEOrder = curEventGameOrder; gameEOrder < targetEventGameOrder; gameEOrder++)  // 추가퀘스트는 포함하지 않음
                {
                    Item targetItem = DSHelper.GetItemByEventGameOrder(gameEOrder);
                    
                    if( targetItem.LookupBool("IsInIAPEvent") ) // 유료 퀘스트는 넘김
                        continue;
                    
                    Debug.LogFormat("{0} - {1}", gameEOrder, targetItem.Name);
                    
                    if(QuestLog.GetQuestEntryCount(targetItem.Name) > 0)
                    {
                        // Only entries recorded in this comma-separated list are set to Success
                        // and other entries keep their state; each piece must parse as an integer
                        // or int.Parse throws.
                        string str = DialogueLua.GetQuestField(targetItem.Name, "EntryCompletedAtLeastOnceList").AsString;
                        
                        if(!MMTools.IsNullOrEmptyOrNil(str))
                        {
                            string[] states = str.Split(',');
                        
                            for (int j = 0; j < states.Length; j++)
                            {
                                QuestLog.SetQuestEntryState(targetItem.Name, int.Parse(states[j]), QuestState.Success);
                            }
                        }
                    }
                    
                    // The quest itself becomes Success even when it has no entries or the list is
                    // empty.
                    QuestLog.SetQuestState(targetItem.Name, QuestState.Success);
                }

                int lastEventGameOrderInTargetQuest = DSHelper.GetLastEventGameOrderInQuest(targetEventGameOrder); // 타임시프트가 연출완료를 했을 경우를 대비

                // Unassigns the target and every later event of its quest, e.g. target 6 with last
                // order 8 resets 6, 7 and 8; unlike the loop above, this one does not skip IAP
                // events.
                for (int curEOrder = targetEventGameOrder; curEOrder <= lastEventGameOrderInTargetQuest; curEOrder++) // 타겟 이벤트부터
                {
                    Item eOrderItem = DSHelper.GetItemByEventGameOrder(curEOrder);
                    Debug.LogFormat("{0} - {1}", curEOrder, eOrderItem.Name);
                    
                    SetEventUnassigned(eOrderItem.Name);
                }
            }
            else
            {
                int lastEventGameOrderInCurQuest = DSHelper.GetLastEventGameOrderInQuest(curEventGameOrder);
                Debug.LogFormat("curEventGameOrder : {0}, baseEventGameOrder : {1}", curEventGameOrder, lastEventGameOrderInCurQuest);
                
                // Walks downward from the last event of the current quest, so later events of that
                // quest are reset too; e.g. cur 8 in a quest ending at 9 with target 5 resets 9,
                // 8, 7, 6 and 5.
                for (int gameEOrder = lastEventGameOrderInCurQuest; gameEOrder >= targetEventGameOrder; gameEOrder--)
                {
                    Item targetItem = DSHelper.GetItemByEventGameOrder(gameEOrder);
                    
                    if( targetItem.LookupBool("IsInIAPEvent") ) // 유료 퀘스트는 넘김
                        continue;
                    
                    Debug.LogFormat("{0} - {1}", gameEOrder, targetItem.Name);

                    SetEventUnassigned(targetItem.Name);
                }
            }
            
            // 6. Set chapter item state
            // baseDateOrder ~ targetDateOrder 사이에 존재하는 챕터 Item은 Assigned
            // 다른 챕터 Item은 Unassigned
            List<Item> chapterItems = new List<Item>();
            // Direction items are picked by name; the loop below skips those flagged IsInIAPEvent
            // or carrying an EventGameOrder field, leaving the chapter-level items.
            chapterItems = DialogueManager.MasterDatabase.items.FindAll((Item Item) => Item.Name.Contains("Direction"));
            
            // baseChapter is the Chapter variable as it stands before SetChapter overwrites it;
            // targetChapter comes from the target event item's own Chapter field.
            int baseChapter = DialogueLua.GetVariable("Chapter").AsInt;
            int targetChapter = DSHelper.GetItemByEventGameOrder(targetEventGameOrder).LookupInt("Chapter");
            Debug.LogFormat("curChapter : {0}, targetChapter : {1}", baseChapter, targetChapter);
            
            for (int i = 0; i < chapterItems.Count; i++)
            {
                if (chapterItems[i].LookupBool("IsInIAPEvent") || chapterItems[i].FieldExists("EventGameOrder"))
                    continue;
                
                var chapter = chapterItems[i].LookupInt("Chapter");
                // Resets only when shifting to the same or an earlier chapter, and only items
                // whose chapter lies between targetChapter and baseChapter inclusive; e.g. base 4
                // and target 2 reset chapters 2, 3 and 4, while base 2 and target 4 reset none.
                if (targetChapter <= baseChapter && targetChapter <= chapter && chapter <= baseChapter)
                {
                    Debug.LogFormat("{0} - {1}", chapter, chapterItems[i].Name);

                    var questEntryCount = QuestLog.GetQuestEntryCount(chapterItems[i].Name);
                    
                    if (questEntryCount > 0)
                    {
                        // Entry numbers run from 1 to the entry count, so every entry of the item
                        // is unassigned before the item itself.
                        for (int j = 1; j <= questEntryCount; j++)
                        {
                            QuestLog.SetQuestEntryState(chapterItems[i].Name, j, QuestState.Unassigned);
                        }
                    }

                    QuestLog.SetQuestState(chapterItems[i].Name, QuestState.Unassigned);
                }
            }

            
            // 퀘스트 로그 블러킹 방지
            RefreshQuestCommand refreshQuestCommand = new RefreshQuestCommand();
            refreshQuestCommand.Argument = null;
            // Published after both loops so the refresh sees the final quest states; the command
            // carries no argument.
            Publish(refreshQuestCommand);
        }
        
        /// <summary>
        /// Rolls one quest back for replay: entries listed in EntryCompletedAtLeastOnceList return
        /// to Unassigned, then the quest itself does; entries not in the list keep their state.
        /// </summary>
        private void SetEventUnassigned(string eventMainName)
        {
            if(QuestLog.GetQuestEntryCount(eventMainName) > 0)
            {
                string str = DialogueLua.GetQuestField(eventMainName, "EntryCompletedAtLeastOnceList").AsString;

                if(!MMTools.IsNullOrEmptyOrNil(str))
                {
                    string[] states = str.Split(',');
                        
                    for (int j = 0; j < states.Length; j++)
                    {
                        QuestLog.SetQuestEntryState(eventMainName, int.Parse(states[j]), QuestState.Unassigned);
                    }
                }
            }
            
            QuestLog.SetQuestState(eventMainName, QuestState.Unassigned);
        }

        /// <summary>
        /// Rewrites the saved-position variables so they point at the quest played just before the
        /// target, skipping additional quests. A target QuestGameOrder of 1 or less has no
        /// predecessor, so the target itself is saved and the ExceptExperimentJournal pair is
        /// cleared. The Direction pair is cleared in every case.
        /// </summary>
        private void SetEventVariable(int targetEventGameOrder)
        {
            string targetQuestMainName = DSHelper.GetItemByEventGameOrder(targetEventGameOrder).Name;
            // Full names append the quest's entry count, e.g. a quest named Q with 3 entries gives
            // Q_3.
            string targetQuestFullName = targetQuestMainName + "_" + QuestLog.GetQuestEntryCount(targetQuestMainName).ToString();
            int targetQuestGameOrder = DialogueLua.GetQuestField(targetQuestMainName, "QuestGameOrder").AsInt;
            Debug.Log("targetQuestGameOrder : " + targetQuestGameOrder);
            
            if(targetQuestGameOrder > 1)
            {
                // An experiment-journal target is saved as itself, while the
                // ExceptExperimentJournal pair points at the nearest earlier item that is neither
                // an additional quest nor a journal.
                if(JHTools.IsExperimentJournal(targetQuestMainName))
                {
                    DialogueLua.SetVariable("LastSavedQuestMainName", targetQuestMainName);
                    DialogueLua.SetVariable("LastSavedQuestFullName", targetQuestFullName);
                    
                    Item prevItem = DSHelper.GetPrevItemInOrderOfQuestExceptAdditionalQuestAndExperimentJournal(targetQuestGameOrder);
                    string prevItemMainName = prevItem.Name;
                    string prevItemFullName = prevItemMainName + "_" + QuestLog.GetQuestEntryCount(prevItemMainName);
                    
                    DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", prevItemMainName);
                    DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", prevItemFullName);
                }
                else
                {
                    // Otherwise the previous non-additional quest becomes the saved one; if that
                    // quest is itself a journal, the ExceptExperimentJournal pair has to look one
                    // step further back.
                    int prevQuestGameOrder = DSHelper.GetPrevQuestGameOrderExceptAdditionalQuest(targetQuestGameOrder);
                    Item prevItem = DSHelper.GetItemByQuestGameOrder(prevQuestGameOrder);
                    string prevItemMainName = prevItem.Name;
                    string prevItemFullName = prevItemMainName + "_" + QuestLog.GetQuestEntryCount(prevItemMainName);

                    DialogueLua.SetVariable("LastSavedQuestMainName", prevItemMainName);
                    DialogueLua.SetVariable("LastSavedQuestFullName", prevItemFullName);

                    if(JHTools.IsExperimentJournal(prevItemMainName))
                    {
                        int beforePrevQuestGameOrder = DSHelper.GetPrevQuestGameOrderExceptAdditionalQuestAndExperimentJournal(
                            prevQuestGameOrder);

                        // A result of 0 means no earlier qualifying quest exists, so the pair is
                        // cleared instead of being looked up.
                        if (beforePrevQuestGameOrder == 0)
                        {
                            DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", string.Empty);
                            DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", string.Empty);
                        }
                        else
                        {
                            Item beforePrevItem =
                                DSHelper.GetItemByQuestGameOrder(beforePrevQuestGameOrder);
                            string beforePrevItemMainName = beforePrevItem.Name;
                            string beforePrevItemFullName = beforePrevItemMainName + "_" +
                                                            QuestLog.GetQuestEntryCount(beforePrevItemMainName);

                            DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", beforePrevItemMainName);
                            DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", beforePrevItemFullName);
                        }
                    }
                    else
                    {    
                        DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", prevItemMainName);
                        DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", prevItemFullName);
                    }
                }
            }
            else
            {
                DialogueLua.SetVariable("LastSavedQuestMainName", targetQuestMainName);
                DialogueLua.SetVariable("LastSavedQuestFullName", targetQuestFullName);
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", string.Empty);
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", string.Empty);
            }
     
            DialogueLua.SetVariable("LastSavedDirectionMainName", string.Empty);
            DialogueLua.SetVariable("LastSavedDirectionFullName", string.Empty);
        }

        /// <summary>
        /// Sets Chapter from the target quest's Chapter field; an experiment journal stores one
        /// less and raises IsChapterChanged, e.g. a journal in chapter 3 stores 2 with
        /// IsChapterChanged true, while a normal quest there stores 3 with false.
        /// </summary>
        private void SetChapter(string targetQuestMainName)
        {
            int targetChapter = DialogueLua.GetQuestField(targetQuestMainName, "Chapter").AsInt;
            Debug.Log("targetChapter : " + targetChapter);

            if(JHTools.IsExperimentJournal(targetQuestMainName))
            {
                DialogueLua.SetVariable("Chapter", targetChapter - 1);
                DialogueLua.SetVariable("IsChapterChanged", true);
            }
            else
            {
                DialogueLua.SetVariable("Chapter", targetChapter);
                DialogueLua.SetVariable("IsChapterChanged", false);
            }
        }

        /// <summary>
        /// Moves the single player marker on the timeline: the node named in
        /// CurPlayerIndicatorQuestMainName is switched off, the new node switched on and its name
        /// recorded for the next shift. For an experiment-journal target the marker goes on the
        /// next item that is neither an additional quest nor a journal.
        /// </summary>
        private void SetPlayerIndicator(TimelineUIViewModel timelineUI, string targetQuestMainName)
        {
            // Skipped while no marker name has been recorded yet (null or empty).
            if(!String.IsNullOrEmpty(timelineUI.CurPlayerIndicatorQuestMainName))
            {
                timelineUI.QuestNodeDict[timelineUI.CurPlayerIndicatorQuestMainName].SetPlayerIndicatorActive(false);
            }

            if(JHTools.IsExperimentJournal(targetQuestMainName))
            {
                string nextItemInTargetQuestExceptAdditional = DSHelper.GetNextItemInOrderOfQuestExceptAdditionalQuestAndExperimentJournal(targetQuestMainName).Name;
                timelineUI.QuestNodeDict[nextItemInTargetQuestExceptAdditional].SetPlayerIndicatorActive(true);
                timelineUI.CurPlayerIndicatorQuestMainName = nextItemInTargetQuestExceptAdditional;
            }
            else
            {
                timelineUI.QuestNodeDict[targetQuestMainName].SetPlayerIndicatorActive(true);
                timelineUI.CurPlayerIndicatorQuestMainName = targetQuestMainName;
            }
        }

        /// <summary>
        /// Builds the level scene name from the first comma-separated value of the target quest's
        /// Entry_1_Level field, e.g. A,B gives Level_A.
        /// </summary>
        private string GetNextSceneName(int targetEventGameOrder)
        {
            string nextSceneName = null;
            var targetQuestMainName = DSHelper.GetItemByEventGameOrder(targetEventGameOrder).Name;
            
            nextSceneName =  "Level_" + DialogueLua.GetQuestField(targetQuestMainName, "Entry_1_Level").AsString.Split(',')[0];
            
            return nextSceneName;
        }
    }
}
