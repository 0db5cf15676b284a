/*
 * Keeps the London journal view model in step with game data and Dialogue System quest state.
 * LoadLondonJournalItems builds one item view model per LondonJournalItem data key and groups
 * their positions by chapter. LoadLondonJournalItemHintInfo has to run after it, because it looks
 * items up in ItemCollection by key and attaches hint text taken from quest entry fields.
 * RestoreLondonJournalItem walks quests that have been started or completed and publishes an
 * UnlockLondonJournalItemCommand for each journal key their entries list. UnlockLondonJournalItem
 * marks one item unlocked, selects it and publishes notice and achievement commands, and
 * ResetLondonJournalItems resets each item's stored data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
namespace Welravia{
	
	    public class LondonJournalController : LondonJournalControllerBase {
        // Here you can inject other controllers
        [uFrame.IOC.Inject]
        public LondonJournalItemController londonJournalItemController;

        /// <summary>
        /// Rebuilds both ItemCollection and ItemIndexByChapterList from scratch, so a second call
        /// leaves no duplicates. Position i in the key list becomes position i in ItemCollection,
        /// and that same i is what the chapter lists store.
        /// </summary>
        public override void LoadLondonJournalItems(LondonJournalViewModel londonJournal)
        {
            base.LoadLondonJournalItems(londonJournal);
            if (londonJournal.ItemIndexByChapterList == null)
            {
                londonJournal.ItemIndexByChapterList = new List<List<int>>();
            }
            // The chapter lists hold indexes into ItemCollection, which is cleared next, so both
            // have to be emptied together or old indexes would point at new items.
            londonJournal.ItemIndexByChapterList.Clear();

            londonJournal.ItemCollection.Clear();

            List<string> allitemArray;
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.User_LondonJournalItem, out allitemArray);
            for (int i = 0; i < allitemArray.Count; i++)
            {
                var data = new GDEUser_LondonJournalItemData(allitemArray[i]);

                if (data == null)
                {
                    return;
                }

                // Pads the outer list with empty chapter lists until index chapterNumber exists.
                // With 2 lists and chapterNumber 4, three lists are added (indexes 2, 3 and 4) and
                // the loop stops at Count 5.
                while (londonJournal.ItemIndexByChapterList.ElementAtOrDefault(data.chapterNumber) == null)
                {
                    londonJournal.ItemIndexByChapterList.Add(new List<int>());
                }
                // Keeps an index from being listed twice in the same chapter.
                if (londonJournal.ItemIndexByChapterList[data.chapterNumber].IndexOf(i) == -1)
                {
                    londonJournal.ItemIndexByChapterList[data.chapterNumber].Add(i);
                }

                // The view model is created and initialized before its data is attached, and Add
                // comes last so the ItemCollection index stays equal to i.
                var item = londonJournalItemController.CreateLondonJournalItem();
                londonJournalItemController.Initialize(item);
                item.GDEData = data;
                
                londonJournal.ItemCollection.Add(item);
            }

            // No item is selected after a load. The value -1 is also what ResetLondonJournalItems
            // writes.
            londonJournal.SelectedItem = -1;
        }

        /// <summary>
        /// Attaches a HintInfo to each journal item named in a quest entry. Only Dialogue System
        /// items whose Name contains Quest or Direction are scanned. Entries are numbered from 1 up
        /// to the quest's entry count. If two entries name the same key, the later one's hint
        /// replaces the earlier one.
        /// </summary>
        public override void LoadLondonJournalItemHintInfo(LondonJournalViewModel londonJournal)
        {
            base.LoadLondonJournalItemHintInfo(londonJournal);
            
            UnityEngine.Debug.Log("Load LondonJournal");
            List<Item> DSQuestList = DialogueManager.MasterDatabase.items.FindAll(item => item.Name.Contains("Quest") || item.Name.Contains("Direction"));
            for (int i = 0; i < DSQuestList.Count; i++)
            {
                int entryCount = QuestLog.GetQuestEntryCount(DSQuestList[i].Name);
                for (int entryIndex = 1; entryIndex <= entryCount; entryIndex++)
                {
                    // Each entry's Journal field holds one or more comma-separated GDE keys.
                    Lua.Result entryJournalResult = DialogueLua.GetQuestField(DSQuestList[i].Name, $"Entry_{entryIndex}_Journal");
                    string entryJournalGDEKeys = entryJournalResult.AsString;
                    if (MMTools.IsNullOrEmptyOrNil(entryJournalGDEKeys) || !entryJournalGDEKeys.Contains("LondonJournalItem"))//inspector에 ,를 넣어 입력했다면.. 
                    {
                        continue;
                    }
                    else
                    {
                        // The parts are not trimmed, so each part must equal an item's GDE Key
                        // exactly. A part that matches no item is logged as an error and skipped.
                        string[] entryJournalGDEKeysArray = entryJournalGDEKeys.Split(',');
                        for (int keyIndex = 0; keyIndex < entryJournalGDEKeysArray.Length; keyIndex++)
                        {
                            if (entryJournalGDEKeysArray[keyIndex].Contains("LondonJournalItem"))
                            {
                                LondonJournalItemViewModel londonJournalItem = londonJournal.ItemCollection.FirstOrDefault(a => string.Equals(a.GDEData.Key, entryJournalGDEKeysArray[keyIndex]));
                                if (londonJournalItem == null)
                                {
                                    UnityEngine.Debug.LogError("londonjournalItem == null. gdeKey : " + entryJournalGDEKeysArray[keyIndex]);
                                }
                                else
                                {
                                    var londonJournalItemHintInfo = new LondonJournalItemHintInfo();
                                    // Only quests that carry an EventGameOrder field get a
                                    // timeline hint. A quest that also has QuestGameOrder names
                                    // itself. Any other quest names the quest that DSHelper
                                    // reports just before its event order, and
                                    // TimelineQuestMainName stays unset when that order is 0 or
                                    // less.
                                    if (DSQuestList[i].FieldExists("EventGameOrder"))
                                    {
                                        //같은 이벤트에 속한(quest,direction) 아이템이면 바로 해당 Item의 TimelineQuestGameOrder를 설정해줌
                                        if (DSQuestList[i].FieldExists("QuestGameOrder"))
                                        {
                                            londonJournalItemHintInfo.TimelineQuestMainName = DSQuestList[i].Name;
                                        }
                                        //direction Quest일 경우 그 앞 Quest를 찾아내서 Quest의 GameOrder 설정해줌..
                                        else
                                        {
                                            int prevQuestGameOrder = DSHelper.GetPrevQuestGameOrder(DSQuestList[i].LookupInt("EventGameOrder"));
                                            if (prevQuestGameOrder > 0)
                                            {
                                                var prevQuestItem = DSHelper.GetItemByQuestGameOrder(prevQuestGameOrder);
                                                londonJournalItemHintInfo.TimelineQuestMainName = prevQuestItem.Name;
                                            }
                                        }
                                        londonJournalItemHintInfo.ShouldShowTimelineHint = true;
                                        UnityEngine.Debug.LogFormat("{0}'s Prev Quest : {1}", londonJournalItem.GDEData.name, 
                                            londonJournalItemHintInfo.TimelineQuestMainName);
                                    }
                                    else
                                    {
                                        londonJournalItemHintInfo.ShouldShowTimelineHint = false;
                                    }

                                    Lua.Result levelResult = DialogueLua.GetQuestField(DSQuestList[i].Name, $"Entry_{entryIndex}_Level");
                                    string levelName = levelResult.AsString;
                                    // A level name that matches no location gives the text Null
                                    // instead of throwing.
                                    londonJournalItemHintInfo.LevelName = DialogueManager.MasterDatabase.GetLocation(levelName)?.LocalizedName ?? "Null";

                                    Lua.Result triggerResult = DialogueLua.GetQuestField(DSQuestList[i].Name, $"Entry_{entryIndex}_Trigger");
                                    string triggerName = triggerResult.AsString;
                                    // An unknown trigger actor surfaces as a
                                    // NullReferenceException, which is caught here so that
                                    // TriggerName becomes Null.
                                    try
                                    {
                                        londonJournalItemHintInfo.TriggerName = DialogueManager.MasterDatabase.GetActor(triggerName).LocalizedName;
                                    }catch(NullReferenceException)
                                    {
                                        londonJournalItemHintInfo.TriggerName = "Null";
                                    }

                                    // IsInIAPEvent is read per quest, not per entry, so every
                                    // entry of one quest gets the same AdditionalInfo.
                                    Lua.Result isInIAPEvent = DialogueLua.GetQuestField(DSQuestList[i].Name, "IsInIAPEvent");
                                    bool iapEvent = isInIAPEvent.AsBool;
                                    londonJournalItemHintInfo.AdditionalInfo = 
                                        (iapEvent == false)?
                                        ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Nothing) :
                                        ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_AdditionalCase);

                                    // The hint is attached only after all of its fields are
                                    // filled.
                                    londonJournalItem.HintInfo = londonJournalItemHintInfo;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlocks one item by command key. A key that matches no item is logged, and the method
        /// returns before any state change or publish.
        /// </summary>
        public override void UnlockLondonJournalItem(LondonJournalViewModel londonJournal, UnlockLondonJournalItemCommand cmd)
        {
            base.UnlockLondonJournalItem(londonJournal, cmd);
            // Compares the segment between the first and second underscore of the command key with
            // each item's GDE name, not its Key. For a key LondonJournalItem_Bridge, the compared
            // text is Bridge.
            var index = londonJournal.ItemCollection.ToList().FindIndex(a => string.Equals(cmd.ItemGDEKey.Split('_')[1], a.GDEData.name));
            if (index == -1)
            {
                UnityEngine.Debug.LogError("londonjournalItem not found. gdeKey : " + cmd.ItemGDEKey);
                return;
            }

            UnityEngine.Debug.Log("[Unlock Item]");
            londonJournal.ItemCollection[index].GDEData.isUnlocked = true;
            UnityEngine.Debug.LogFormat("Unlocked Item Name : {0}, Index : {1}",
                londonJournal.ItemCollection[index].GDEData.name, index);
            londonJournal.SelectedItem = index;//unlocked Item으로 해야지 처음에 있는 아이템이 notice의 첫 대상이 되는 문제가 해결됨..
                
            this.Publish(new ShowJournalUINewNoticeCommand());
            this.Publish(new ShowNoticeInJournalCommand() { ShouldShowLondonNotice = true });
            // AboutLondon is published on every unlock, not only the first one.
            this.Publish(new UnlockWelraviaAchievementCommand { AchievementName = "AboutLondon" });
            
            bool curAchievementIsUnlocked = true;
            string achievementCategory = string.Empty;
            // Items with a null or empty category skip the category achievement. The item just
            // unlocked is already marked, so it counts toward the check. For example, in a
            // category of three items with two unlocked earlier, this call finds all three
            // unlocked and publishes the achievement named after the category.
            if (!string.IsNullOrEmpty(londonJournal.ItemCollection[index].GDEData.achievementCategory))
            {
                achievementCategory = londonJournal.ItemCollection[index].GDEData.achievementCategory;
                var relatedLondonItemList = from item in londonJournal.ItemCollection
                                            where item.GDEData.achievementCategory.Equals(achievementCategory)
                                            select item;
                for (int i = 0; i < relatedLondonItemList.Count(); i++)
                {
                    UnityEngine.Debug.LogFormat("related london item name : {0}, IsUnlocked : {1}",
                    relatedLondonItemList.ElementAt(i).GDEData.name, relatedLondonItemList.ElementAt(i).GDEData.isUnlocked);
                    if (!relatedLondonItemList.ElementAt(i).GDEData.isUnlocked)
                    {
                        curAchievementIsUnlocked = false;
                        // A single locked item in the category is enough to withhold the
                        // achievement.
                        break;
                    }
                }

                if(curAchievementIsUnlocked)
                {
                    this.Publish(new UnlockWelraviaAchievementCommand { AchievementName = achievementCategory });
                }
            }
        }

        /// <summary>
        /// Replays unlocks from Dialogue System quest state. Every database item is checked, not
        /// only those named Quest or Direction. A quest that was never completed and is still
        /// Unassigned is skipped. Entry state is not checked, so every entry of a started or
        /// completed quest unlocks all of its keys.
        /// </summary>
        public override void RestoreLondonJournalItem(LondonJournalViewModel londonJournal)
        {
            base.RestoreLondonJournalItem(londonJournal);
            var DSQuestList = DialogueManager.MasterDatabase.items;
            for (int i = 0; i < DSQuestList.Count; i++)
            {
                UnityEngine.Debug.LogFormat("{0}, isCompletedAtLeastOnce : {1}, QuestState : {2}",
                    DSQuestList[i].Name,
                    DialogueLua.GetQuestField(DSQuestList[i].Name, "IsCompletedAtLeastOnce").AsBool,
                    QuestLog.GetQuestState(DSQuestList[i].Name));
                if (!DialogueLua.GetQuestField(DSQuestList[i].Name, "IsCompletedAtLeastOnce").AsBool 
                    && QuestLog.GetQuestState(DSQuestList[i].Name) == QuestState.Unassigned)//Quest가 한번도 클리어하지 않았고
                                                                    //현재 진행중이 아니라면..
                {
                    continue;
                }
                int entryCount = QuestLog.GetQuestEntryCount(DSQuestList[i].Name);
                for(int entrycountIndex = 1; entrycountIndex <= entryCount; entrycountIndex++)
                {
                    Lua.Result eachEntryJournalResult = DialogueLua.GetQuestField(DSQuestList[i].Name, "Entry_" + entrycountIndex + "_Journal");
                    string eachEntryJournalGDEKeys = eachEntryJournalResult.AsString;
                    UnityEngine.Debug.LogFormat("Quest {0} Journal Field : {1}", DSQuestList[i], eachEntryJournalGDEKeys);
                    if (MMTools.IsNullOrEmptyOrNil(eachEntryJournalGDEKeys) || !eachEntryJournalGDEKeys.Contains("LondonJournalItem"))//inspector에 ,를 넣어 입력했다면.. 
                    {
                        continue;
                    }
                    string[] eachEntryJournalGDEKeysArray = eachEntryJournalGDEKeys.Split(',');
                    bool curQuestAchievementUnlocked = false;
                    for (int keyIndex = 0; keyIndex < eachEntryJournalGDEKeysArray.Length; keyIndex++)
                    {
                        //각각 journalItem들을 Unlock시켜준다..(journalChapter에 차곡차곡 추가..)
                        UnityEngine.Debug.Log("GDEKey : " + eachEntryJournalGDEKeysArray[keyIndex]);
                        if (eachEntryJournalGDEKeysArray[keyIndex].Contains("LondonJournalItem"))
                        {
                            var cmd = new UnlockLondonJournalItemCommand();
                            cmd.ItemGDEKey = eachEntryJournalGDEKeysArray[keyIndex];
                            // Each matching key goes out as its own
                            // UnlockLondonJournalItemCommand, with only ItemGDEKey set.
                            this.Publish(cmd);
                            curQuestAchievementUnlocked = true;
                        }
                    }
                    // AboutLondon is published once for each entry that listed at least one
                    // journal key.
                    if (curQuestAchievementUnlocked)
                    {
                        this.Publish(new UnlockWelraviaAchievementCommand { AchievementName = "AboutLondon" });
                    }
                }
            }
        }

        /// <summary>
        /// Resets each item's stored GDE data and clears the selection. ItemCollection and the
        /// chapter lists are kept as they are.
        /// </summary>
        public override void ResetLondonJournalItems(LondonJournalViewModel londonJournal)
        {
            base.ResetLondonJournalItems(londonJournal);
            for (int i = 0; i < londonJournal.ItemCollection.Count; i++)
            {
                londonJournal.ItemCollection[i].GDEData.ResetAll();
            }
            londonJournal.SelectedItem = -1;
        }
    }
}
