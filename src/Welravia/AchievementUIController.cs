/*
 * Keeps the achievement list in step with GDE user data, the Dialogue System's Lua state and
 * Steam. LoadAchievementItems rebuilds the view-model collection from every User_AchievementItem
 * record. UnlockWelraviaAchievement and LockWelraviaAchievement look items up by exact name in
 * that collection, so they find nothing until a load has run. RestoreAchievementItem reads quest
 * fields and the Lua "Chapter" variable, then replays unlocks through the same unlock method,
 * whose early return for already-unlocked items lets it be called repeatedly. The Lua variable
 * "AllAchievementUnlocked" is set true whenever a check finds every loaded item unlocked.
 */
namespace Welravia
{
    using System.Collections.Generic;
    using System.Linq;
    using GameDataEditor;
    using uFrame.IOC;
    using UnityEngine;
    
    /// <summary>
    /// AchievementUI 컨트롤러
    /// </summary>
    public class AchievementUIController : AchievementUIControllerBase
    {
        /// <summary>
        /// Injected dependency that creates and initializes each AchievementItemViewModel while the
        /// list is loaded.
        /// </summary>
        [Inject] public AchievementItemController achievementItemController;

        /// <summary>
        /// Illustration ID sent in the UnlockIllustCommand published once every loaded achievement
        /// is unlocked.
        /// </summary>
        private const string _ACHIEVEMENT_ILLUST_ID = "Illust_3";

        public override void LoadAchievementItems(AchievementUIViewModel achievementUI)
        {
            base.LoadAchievementItems(achievementUI);

            //NOTE : 모든 Achievement를 달성했는지 확인
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("AllAchievementUnlocked", false);
            
            //NOTE : AchievementItem의 GDE Key들을 모두 가져온다.
            List<string> achievementGDEKeys;
            // The out list may come back null, which is handled right below.
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.User_AchievementItem, out achievementGDEKeys);

            if (achievementGDEKeys == null)
            {
                Debug.LogError("achievementGDEKeys == null");
                // Returning here leaves the existing collection untouched and the Lua flag at the
                // false set above.
                return;
            }

            //NOTE : 도전과제 리스트들을 모두 초기화한다.
            achievementUI.AchievementItemCollection.Clear();
            
            //NOTE : AchievementItem을 초기화한다.
            for (int i = 0; i < achievementGDEKeys.Count; i++)
            {
                GDEUser_AchievementItemData achievementData = new GDEUser_AchievementItemData(achievementGDEKeys[i]);

                if (achievementData == null)
                {
                    Debug.LogFormat("Data not exists. Check GDE key. : {0}", achievementGDEKeys[i]);
                    continue;
                }

                AchievementItemViewModel achievementItem = achievementItemController.CreateAchievementItem();
                // Initialize runs before this method assigns GDEData, so at that point the item
                // does not yet carry its record.
                achievementItemController.Initialize(achievementItem);
                achievementItem.GDEData = achievementData;

                achievementUI.AchievementItemCollection.Add(achievementItem);
                
                Debug.LogFormat("Achievement {0} isUnlocked : {1}", achievementItem.GDEData.name, achievementItem.GDEData.isUnlocked);
            }

            // With zero keys the collection is empty and the check returns true, so an empty
            // achievement list still sets the flag true.
            if (IsAllAchievementUnlocked(achievementUI))
            {
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("AllAchievementUnlocked", true);
            }
        }

        public override void ResetAchievementItems(AchievementUIViewModel achievementUI)
        {
            base.ResetAchievementItems(achievementUI);

            for (int i = 0; i < achievementUI.AchievementItemCollection.Count; i++)
            {
                achievementUI.AchievementItemCollection[i].GDEData.ResetAll();
            }
        }
        
        public override void UnlockWelraviaAchievement(AchievementUIViewModel achievementUI, UnlockWelraviaAchievementCommand cmd)
        {
            base.UnlockWelraviaAchievement(achievementUI, cmd);

            Debug.LogFormat("Unlocked Achievement Name : {0}", cmd.AchievementName);
            
            //NOTE : 잠금을 푸는 업적 아이템 가져옴
            AchievementItemViewModel achievementItem = achievementUI.AchievementItemCollection
                .FirstOrDefault(item => string.Equals(item.GDEData.name, cmd.AchievementName));

            //NOTE : 이미 업적이 달성되어 있다면 다시 처리하지 않음
            if (achievementItem == null || achievementItem.GDEData.isUnlocked)
            {
                // Unknown names and already-unlocked items stop here with no Steam call, message,
                // notice or save, so repeated unlock requests for one name do nothing after the
                // first.
                return;
            }
            
            //NOTE : 잠금을 풂
            achievementItem.GDEData.isUnlocked = true;

            //NOTE : UI갱신을 요청
            achievementUI.ShouldRefreshUI = true;
            
            //NOTE : Steam업적도 풂
            AchievementManager.instance.UnlockSteamAchievement(cmd.AchievementName);
            
            // The check runs after this item is flipped, so unlocking the last locked item
            // triggers the flag and the illustration unlock. If that command reaches
            // IllustGalleryUIController.UnlockIllust, its follow-up "AwesomeIllust" request stops
            // at the early return above, because by then any loaded AwesomeIllust item is already
            // unlocked.
            if (IsAllAchievementUnlocked(achievementUI))
            {
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("AllAchievementUnlocked", true);
                
                UnlockIllustCommand c = new UnlockIllustCommand();
                c.IllustID = _ACHIEVEMENT_ILLUST_ID;
                Publish(c);
            }
            
            //NOTE : 달성 메세지 띄우기
            Publish(new EnqueueGameMessageCommand
            {
                MessageInfo = new GameMessageInfo
                {
                    MessageType = GameMessageType.Achievement,
                    Message = ResourceManager.GetLocalizedText(achievementItem.GDEData.localizedTitleKey)
                }
            });
            
            //NOTE : UI Notice 표시
            Publish(new ShowAchievementUINewNoticeCommand());
            
            //NOTE : 데이터 저장
            GDEDataManager.Save();
        }

        /// <summary>
        /// Only the item's isUnlocked and ShouldRefreshUI change here. Nothing is saved, published,
        /// sent to Steam or written to the Lua flag, and a missing or already-locked item returns
        /// early.
        /// </summary>
        public override void LockWelraviaAchievement(AchievementUIViewModel achievementUI, LockWelraviaAchievementCommand cmd)
        {
            base.LockWelraviaAchievement(achievementUI, cmd);

            //NOTE : 잠글 업적 아이템 가져옴
            AchievementItemViewModel achievementItem = achievementUI.AchievementItemCollection
                .FirstOrDefault(item => string.Equals(item.GDEData.name, cmd.AchievementName));
            
            if (achievementItem == null || achievementItem.GDEData.isUnlocked == false)
            {
                return;
            }

            //NOTE : 잠금
            achievementItem.GDEData.isUnlocked = false;

            //NOTE : UI갱신을 요청
            achievementUI.ShouldRefreshUI = true;

        }

        /// <summary>
        /// Linear scan that returns false at the first locked item; an empty collection yields
        /// true.
        /// </summary>
        private bool IsAllAchievementUnlocked(AchievementUIViewModel achievementUI)
        {
            for (int i = 0; i < achievementUI.AchievementItemCollection.Count; i++)
            {
                if (!achievementUI.AchievementItemCollection[i].GDEData.isUnlocked)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 복원 로직 중 도전과제 복원 부분
        /// </summary>
        /// <param name="achievementUI"></param>
        public override void RestoreAchievementItem(AchievementUIViewModel achievementUI)
        {
            base.RestoreAchievementItem(achievementUI);
            
            // One command object is reused for every replayed unlock; each call reads
            // AchievementName before the next assignment changes it.
            UnlockWelraviaAchievementCommand cmd = new UnlockWelraviaAchievementCommand();
            
            //NOTE : Quest_17을 깼다면 모든 챕터 업적을 줌
            var chapterFiveQuestResult = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField("Quest_17", "IsCompletedAtLeastOnce");
            
            // Completing Quest_17 at least once grants all four chapter achievements, whatever the
            // Chapter variable holds.
            if (chapterFiveQuestResult.AsBool)
            {
                cmd.AchievementName = "ChapterTwo";
                UnlockWelraviaAchievement(achievementUI, cmd);
                
                cmd.AchievementName = "ChapterThree";
                UnlockWelraviaAchievement(achievementUI, cmd);
                
                cmd.AchievementName = "ChapterFour";
                UnlockWelraviaAchievement(achievementUI, cmd);
                
                cmd.AchievementName = "ChapterFive";
                UnlockWelraviaAchievement(achievementUI, cmd);
            }
            else
            {
                var result = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("Chapter");
                int chapter = result.AsInt;

                // The nested thresholds grant cumulatively. For example, Chapter 3 unlocks
                // ChapterTwo, ChapterThree and ChapterFour, and 0 or below unlocks none.
                if (chapter >= 1)
                {
                    cmd.AchievementName = "ChapterTwo";
                    UnlockWelraviaAchievement(achievementUI, cmd);

                    if (chapter >= 2)
                    {
                        cmd.AchievementName = "ChapterThree";
                        UnlockWelraviaAchievement(achievementUI, cmd);

                        if (chapter >= 3)
                        {
                            cmd.AchievementName = "ChapterFour";
                            UnlockWelraviaAchievement(achievementUI, cmd);

                            if (chapter >= 4)
                            {
                                cmd.AchievementName = "ChapterFive";
                                UnlockWelraviaAchievement(achievementUI, cmd);
                            }
                        }
                    }
                }
            }
            
            //NOTE : 퀘스트 1을 클리어했으면 영혼이 빠진 사건의 시작을 줌
            var firstQuestResult = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField("Quest_1", "IsCompletedAtLeastOnce");
            bool shouldUnlockBeginning = firstQuestResult.AsBool;
            if (!shouldUnlockBeginning)
            {
                var result = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField("Quest_1", "IsCompletedAtLeastOnce");
                // Fallback for when Quest_1 is not flagged as completed: the beginning achievement
                // is still granted if entry 1 of Quest_1 is in the Success state.
                shouldUnlockBeginning = !result.AsBool && PixelCrushers.DialogueSystem.QuestLog.GetQuestEntryState("Quest_1", 1) == PixelCrushers.DialogueSystem.QuestState.Success;
            }
            if (shouldUnlockBeginning)
            {
                cmd.AchievementName = "BeginningOfStory";
                UnlockWelraviaAchievement(achievementUI, cmd);
            }
            
            //NOTE : 히든 스토리를 클리어했으면 히든 스토리의 달성을 줌
            var hiddenQuestResult0 = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField("Quest_28", "IsCompletedAtLeastOnce");
            // HiddenStories needs both Quest_28 and Quest_29, each counted if it was completed at
            // least once or is currently in the Success state.
            if (hiddenQuestResult0.AsBool || (PixelCrushers.DialogueSystem.QuestLog.GetQuestState("Quest_28") == PixelCrushers.DialogueSystem.QuestState.Success))
            {
                var hiddenQuestResult1 = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField("Quest_29", "IsCompletedAtLeastOnce");
                if (hiddenQuestResult1.AsBool || (PixelCrushers.DialogueSystem.QuestLog.GetQuestState("Quest_29") == PixelCrushers.DialogueSystem.QuestState.Success))
                {
                    cmd.AchievementName = "HiddenStories";
                    UnlockWelraviaAchievement(achievementUI, cmd);
                }
            }
            
            //NOTE : 비밀 스토리를 클리어했으면 비밀 스토리의 달성을 줌
            var secretQuestResult = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField("Quest_18", "IsCompletedAtLeastOnce");
            // SecretStory uses the same completed-or-Success test on Quest_18 alone.
            if (secretQuestResult.AsBool || (PixelCrushers.DialogueSystem.QuestLog.GetQuestState("Quest_18") == PixelCrushers.DialogueSystem.QuestState.Success))
            {
                cmd.AchievementName = "SecretStory";
                UnlockWelraviaAchievement(achievementUI, cmd);
            }
        }
    }
}
