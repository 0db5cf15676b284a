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
using GameDataEditor;

namespace Welravia
{
    public class QuestJournalController : QuestJournalControllerBase
    {
        
        [uFrame.IOC.Inject]
        public QuestJournalItemController questJournalItemController;
        
        [uFrame.IOC.Inject]
        public QuestJournalItemInfoController questJournalItemInfoController;
        
        public override void InitializeQuestJournal(QuestJournalViewModel questJournal)
        {
            base.InitializeQuestJournal(questJournal);
        }
        
        /// <summary>
        /// Rebuilds the journal from every User_QuestJournalItemInfo record. Consecutive records
        /// with the same questName share one item, and ItemNum counts items from 0 in order of
        /// first appearance. Example: records with quest names A, A, B give item 0 (A, two infos)
        /// and item 1 (B, one info).
        /// </summary>
        public override void LoadQuestJournalItems (QuestJournalViewModel questJournal)
        {
            base.LoadQuestJournalItems (questJournal);
            Debug.Log($"[Load]");
            
            var itemNum = 0;
            string prevQuestName = string.Empty;
            
            List<string> keyList;
            // Records of one quest must come next to each other. If A, B, A arrive in that order,
            // a second item for A is created, but FindIndex below adds the infos only to the first
            // A.
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.User_QuestJournalItemInfo, out keyList);
            
            questJournal.ItemCollection.Clear();
            
            for (int i = 0; i < keyList.Count; i++)
            {
                QuestJournalItemInfoViewModel questJournalItemInfo = questJournalItemInfoController.CreateQuestJournalItemInfo();
                questJournalItemInfoController.InitializeQuestJournalItemInfo(questJournalItemInfo);
                
                GDEUser_QuestJournalItemInfoData gdeQuestJournalItemInfoData = new GDEUser_QuestJournalItemInfoData(keyList[i]);
                if (gdeQuestJournalItemInfoData == null)
                {
                    return;
                }

                // 다른 퀘스트이면
                if (!prevQuestName.Equals(gdeQuestJournalItemInfoData.questName))
                {
                    QuestJournalItemViewModel questJournalItem = questJournalItemController.CreateQuestJournalItem();
                    questJournalItemController.Initialize(questJournalItem);

                    questJournalItem.ItemNum = itemNum;
                    questJournalItem.QuestName = gdeQuestJournalItemInfoData.questName;
                    questJournalItem.InfoCollection.Clear();

                    questJournal.ItemCollection.Add(questJournalItem);
                    
                    // 다음 itemNum
                    itemNum++;

                    // 다음 정보를 넣을 itemName 참조
                    prevQuestName = gdeQuestJournalItemInfoData.questName;
                }

                // info 기본 세팅
                questJournalItemInfo.OrderNum = gdeQuestJournalItemInfoData.orderNum;
                questJournalItemInfo.StoneNum = gdeQuestJournalItemInfoData.stoneNum;
                questJournalItemInfo.QuestName = gdeQuestJournalItemInfoData.questName;
                questJournalItemInfo.Title = gdeQuestJournalItemInfoData.title;
                questJournalItemInfo.LocalizedTitleGDEKey = gdeQuestJournalItemInfoData.localizedTitle;
                questJournalItemInfo.LocalizedDescriptionGDEKey = gdeQuestJournalItemInfoData.localizedDescription;
                questJournalItemInfo.SpriteGDEKey = gdeQuestJournalItemInfoData.spriteKey;
                questJournalItemInfo.IsEssential = false;
                
                // 콜렉션에 정보 추가
                try
                {
                    // When no item matches, FindIndex gives -1 and the indexer throws
                    // ArgumentOutOfRangeException. That exception is logged below, and the info is
                    // dropped.
                    int targetIndex = questJournal.ItemCollection.ToList().FindIndex(a => string.Equals(a.QuestName, gdeQuestJournalItemInfoData.questName));
                    questJournal.ItemCollection[targetIndex].InfoCollection.Add(questJournalItemInfo);
                }
                catch (ArgumentOutOfRangeException e)
                {
                    Debug.LogError("Can't find match QuestJournalItem data. : " + gdeQuestJournalItemInfoData.questName);
                }
            }

            // SetQuestJournalItemSaveData clears and refills this dictionary, so it must already
            // exist before that call. Keys are QuestGameOrder, kept sorted.
            questJournal.UnlockedItemNumDict = new SortedDictionary<int, int>();
        }

        /// <summary>
        /// Applies the saved Dialogue System state to the item and info view models that
        /// LoadQuestJournalItems has already built.
        /// </summary>
        public override void SetQuestJournalItemSaveData(QuestJournalViewModel questJournal)
        {
            base.SetQuestJournalItemSaveData(questJournal);
            Debug.Log("-----------SetQuestJournalItemSaveData--------------");
            bool didSeeEnding =MMTools.DidSeeFirstEnding();
            questJournal.UnlockedItemNumDict.Clear();
            
            for (int i = 0; i < questJournal.ItemCollection.Count; i++)
            {
                string targetQuestMainName = questJournal.ItemCollection[i].QuestName;

                // A quest is unlocked while it is active or successful. It also counts as unlocked
                // when it was completed at least once and the first ending has been seen.
                if (
                    QuestLog.IsQuestActive(targetQuestMainName) || QuestLog.IsQuestSuccessful(targetQuestMainName) ||
                    (DialogueLua.GetQuestField(targetQuestMainName, "IsCompletedAtLeastOnce").AsBool && didSeeEnding)
                )
                {
                    int questGameOrder = DialogueLua.GetQuestField(targetQuestMainName, "QuestGameOrder").AsInt;
                    questJournal.ItemCollection[i].IsUnlocked = true;
                    // Dictionary.Add throws ArgumentException if two unlocked quests share a
                    // QuestGameOrder.
                    questJournal.UnlockedItemNumDict.Add(questGameOrder, questJournal.ItemCollection[i].ItemNum);
                }
                else
                {
                    questJournal.ItemCollection[i].IsUnlocked = false;
                }

                string questJournalInfoItemVerifiedList = DialogueLua.GetQuestField(targetQuestMainName, "QuestJournalInfoItemVerifiedList").AsString;
                
                // 세부항목이 잠금 해제되었는 지 확인하기 위한 리스트
                if(string.IsNullOrEmpty(questJournalInfoItemVerifiedList))
                {
                    Debug.LogWarningFormat("Wrong with field 'QuestJournalInfoItemVerifiedList' in {0}. Check it plz.", targetQuestMainName);
                }
                else
                {
                    List<bool> isVerifiedList = MMTools.StringToListBoolean(questJournalInfoItemVerifiedList, ',');
                    for (int j = 0; j < questJournal.ItemCollection[i].InfoCollection.Count; j++)
                    {
                        QuestJournalItemInfoViewModel questJournalItemInfo = questJournal.ItemCollection[i].InfoCollection[j];
                        questJournalItemInfo.IsUnlocked = GetQuestJournalItemInfoIsUnlocked(questJournalItemInfo.QuestName, questJournalItemInfo.StoneNum);
                        // The verified list needs an entry at position OrderNum; a three-entry
                        // list covers OrderNum 0 to 2. Unlike in Reload, a shorter list throws
                        // here uncaught.
                        questJournalItemInfo.IsVerified = isVerifiedList[questJournalItemInfo.OrderNum];
                        Debug.LogFormat("{0}.IsVerified : {1}", questJournalItemInfo.Title, questJournalItemInfo.IsVerified);
                    }
                }
            }

            // The current order is taken from the quest named by LastSavedQuestMainName.
            questJournal.CurrentQuestGameOrder = DialogueLua.GetQuestField(DialogueLua.GetVariable("LastSavedQuestMainName").AsString, "QuestGameOrder").AsInt;
        }

        /// <summary>
        /// Refreshes only IsUnlocked and IsVerified on existing infos; it neither adds nor removes
        /// any. LoadQuestJournalItems must have built the collections first.
        /// </summary>
        public override void Reload(QuestJournalViewModel questJournal)
        {
            base.Reload(questJournal);
            Debug.Log($"[Reload]");

            List<string> keyList;
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.User_QuestJournalItemInfo, out keyList);
            
            for (int i = 0; i < keyList.Count; i++)
            {
                GDEUser_QuestJournalItemInfoData gdeQuestJournalItemData = new GDEUser_QuestJournalItemInfoData(keyList[i]);
                
                // 세부항목이 잠금 해제되었는 지 확인하기 위한 리스트
                string questJournalInfoItemVerifiedList = DialogueLua.GetQuestField(gdeQuestJournalItemData.questName, "QuestJournalInfoItemVerifiedList").AsString;
                if (string.IsNullOrEmpty(questJournalInfoItemVerifiedList))
                {
                    Debug.LogWarningFormat("Wrong with field 'QuestJournalItemUnlockedList' in {0}. Check it plz.", gdeQuestJournalItemData.questName);
                }
                else
                {
                    List<bool> isVerifiedList = MMTools.StringToListBoolean(questJournalInfoItemVerifiedList, ',');

                    try
                    {
                        int targetIndex = questJournal.ItemCollection.AsEnumerable().ToList().FindIndex(a => string.Equals(a.QuestName, gdeQuestJournalItemData.questName));
                        // Looks up the info by orderNum as a position in the list, not by matching
                        // OrderNum. A missing item (-1), a short InfoCollection or a short
                        // verified list all end in the logged ArgumentOutOfRangeException.
                        QuestJournalItemInfoViewModel questJournalItemInfo = questJournal.ItemCollection[targetIndex].InfoCollection[gdeQuestJournalItemData.orderNum];
                        questJournalItemInfo.IsUnlocked = GetQuestJournalItemInfoIsUnlocked(questJournalItemInfo.QuestName, questJournalItemInfo.StoneNum);
                        questJournalItemInfo.IsVerified = isVerifiedList[questJournalItemInfo.OrderNum];
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        Debug.LogError("Can't find match QuestJournalItem.");
                    }
                }
            }
        }

        public override void UnlockQuestJournalItemInfo(QuestJournalViewModel questJournal, UnlockQuestJournalItemInfoCommand cmd)
        {
            base.UnlockQuestJournalItemInfo(questJournal, cmd);

            // The title is the second '_'-separated part of the key. For example, "Info_Bridge"
            // gives "Bridge". A key without '_' throws IndexOutOfRangeException.
            string title = cmd.ItemInfoGDEKey.Split('_')[1];
            // Takes the first info with this Title across all quests, so Titles need to be unique
            // journal-wide.
            QuestJournalItemInfoViewModel questJournalItemInfo = questJournal.ItemCollection.SelectMany(a => a.InfoCollection).FirstOrDefault(info => string.Equals(info.Title, title));

            if(questJournalItemInfo.IsUnlocked)
            {
                // Returning early on an already unlocked info keeps the notices below from being
                // published again.
                return;
            }
            
            Debug.Log($"[Unlock QuestItemInfo]");
            QuestJournalItemViewModel questJournalItem = questJournal.ItemCollection.FirstOrDefault(a => string.Equals( a.QuestName, questJournalItemInfo.QuestName));

            if(string.Equals(questJournalItem.QuestName, questJournalItemInfo.QuestName))
            {
                questJournalItemInfo.IsUnlocked = true;
                Debug.LogFormat("Unlock Quest item title : {0}, IsUnlocked : {1}", questJournalItemInfo.Title, questJournalItemInfo.IsUnlocked);
                
                //  해당 Quest가 열려있을 때만 갱신하도록
                var questNameList = questJournal.ItemCollection.Select(a => a.QuestName);
                if( questNameList.Contains(DialogueLua.GetVariable("LastSavedQuestMainName").AsString ) )
                {
                    questJournal.CurrentQuestGameOrder = DialogueLua.GetQuestField(DialogueLua.GetVariable("LastSavedQuestMainName").AsString, "QuestGameOrder").AsInt;
                }
            }

            // These notices go out for every newly unlocked info. The game message shows its
            // localized title.
            this.Publish(new ShowJournalUINewNoticeCommand());

            this.Publish(new ShowNoticeInJournalCommand()
            {
                ShouldShowQuestNotice = true,
            });

            this.Publish(new EnqueueGameMessageCommand
            {
                MessageInfo = new GameMessageInfo
                {
                    MessageType = GameMessageType.QuestJournal,
                    Message = ResourceManager.GetLocalizedText(questJournalItemInfo.LocalizedTitleGDEKey),
                }
            });
        }

        /// <summary>
        /// EntryCompletedAtLeastOnceList holds comma-separated stone numbers, and matching is an
        /// exact string comparison. For example, "1,3,4" unlocks stoneNum 3, but "1, 3" does not,
        /// because of the space. An empty or nil field means locked.
        /// </summary>
        private bool GetQuestJournalItemInfoIsUnlocked( string questName, int stoneNum )
        {
            string resultStr = DialogueLua.GetQuestField(questName, "EntryCompletedAtLeastOnceList").AsString;
            if(MMTools.IsNullOrEmptyOrNil(resultStr))
            {
                return false;
            }

            return resultStr.Split(',').Contains(stoneNum.ToString());
        }
    }
}
