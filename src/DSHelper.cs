/*
 * Indexes the Dialogue System master database's items by their authored order fields and answers
 * "previous/next" questions over that order. The static constructor fills three dictionaries once,
 * on first use of the class. Event items are keyed by EventGameOrder, and quest items by
 * QuestGameOrder, twice (the second time after sorting). The walk methods step an integer order up
 * or down, skip additional quests and, in some variants, experiment journals, and turn the order
 * back into an Item. GetNextQuestFullName and ResetAllEventsInQuest combine these walks with live
 * Lua quest state to derive the next quest entry name or to clear a quest's events.
 */
using UnityEngine;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using Welravia;
using TableName = PixelCrushers.DialogueSystem.DialogueManager;

public static class DSHelper
{
    // 이벤트 : 퀘스트/부가퀘스트/방향/레벨체인지/미니게임
    // 퀘스트 : 퀘스트

    public const string DS_EVENT_EVENT_PROGRESS_TYPE = "EventProgressType";                                     // 퀘스트, 부가퀘스트, 레벨 체인지, 방향, 미니게임
    public const string DS_EVENT_IS_EXPERIMENT_JOURNAL = "IsExperimentJournal";                                 // 실험일지
    public const string DS_EVENT_QUEST_GAME_ORDER = "QuestGameOrder";                                           // 퀘스트 순서
    public const string DS_EVENT_EVENT_GAME_ORDER = "EventGameOrder";                                           // 이벤트 순서
    public const string DS_EVENT_IS_COMPLETED_AT_LEAST_ONCE = "IsCompletedAtLeastOnce";                         // 퀘스트 최초 1회 완료 여부
    public const string DS_EVENT_ENTRY_COMPLETED_AT_LEAST_ONCE_LIST = "EntryCompletedAtLeastOnceList";         // 퀘스트 각 엔트리 최초 완료 여부
    public const string DS_EVENT_IS_EVENT_UNLOCKED = "IsEventUnlocked";                                         // 퀘스트, 부가퀘스트, 방향, 레벨 / 하나의 퀘스트가 언락되었으면 이벤트 언락
    public const string DS_EVENT_IS_IAP_EVENT = "IsIAPEvent";                                                     // 광고 보기를 통한 부가퀘스트의 타입
    public const string DS_EVENT_IS_ADDITAIONAL_EVENT = "IsAdditionalEvent";                                     // 부가 퀘스트인지
    public const string DS_EVENT_START_PLAYER_CHARACTER_TYPE = "StartPlayerCharacterType";                   // 시작 캐릭터  8/24 방향, 부가퀘스트에 추가


    /// <summary>
    /// Lua variable names; within this class only DS_VARIABLE_LAST_SAVED_QUEST_FULL_NAME is read
    /// (in GetNextQuestFullName), the rest are only declared here.
    /// </summary>
    public const string DS_VARIABLE_SCENE_NAME_JUST_BEFORE_ADDITIONAL_QUEST_EVENT = "SceneNameJustBeforeAdditionalQuestEvent";                                 // 부가퀘스트 언락 직전까지의 위치
    public const string DS_VARIABLE_PLAYER_CHARACTER_TYPE_JUST_BEFORE_ADDITIONAL_QUEST_EVENT = "PlayerCharacterTypeJustBeforeAdditionalQuestEvent";             // 부가퀘스트 언락 직전까지의 캐릭터
    public const string DS_VARIABLE_PLAYER_POSITION_JUST_BEFORE_ADDITIONAL_QUEST_EVENT = "PlayerPositionJustBeforeAdditionalQuestEvent";                       // 부가퀘스트 언락 직전까지의 위치
    public const string DS_VARIABLE_LAST_QUEST_MAIN_NAME_JUST_BEFORE_ADDITIONAL_QUEST_EVENT = "LastQuestMainNameJustBeforeAdditionalQuestEvent";               // 부가퀘스트 언락 직전까지의 마지막퀘스트의 메인이름
    public const string DS_VARIABLE_LAST_QUEST_FULL_NAME_JUST_BEFORE_ADDITIONAL_QUEST_EVENT = "LastQuestFullNameJustBeforeAdditionalQuestEvent";               // 부가퀘스트 언락 직전까지의 마지막퀘스트의 풀이름
    public const string DS_VARIABLE_LAST_QUEST_MAIN_NAME_EXCEPT_EXPERIMENT_JOURNAL_JUST_BEFORE_ADDITIONAL_QUEST_EVENT = "LastQuestMainNameExceptExperimentJournalJustBeforeAdditionalQuestEvent"; // 부가퀘스트 언락 직전까지의 마지막퀘스트의 메인이름(실험일지제외)
    public const string DS_VARIABLE_LAST_QUEST_FULL_NAME_EXCEPT_EXPERIMENT_JOURNAL_JUST_BEFORE_ADDITIONAL_QUEST_EVENT = "LastQuestFullNameExceptExperimentJournalJustBeforeAdditionalQuestEvent"; // 부가퀘스트 언락 직전까지의 마지막퀘스트의 풀이름(실험일지제외)
    public const string DS_VARIABLE_LAST_QUEST_DATE_JUST_BEFORE_ADDITIONAL_QUEST_EVENT = "LastQuestDateJustBeforeAdditionalQuestEvent";     // 부가퀘스트 언락 직전까지의 마지막퀘스트의 날짜
    public const string DS_VARIABLE_CUR_ADDITIONAL_QUEST_EVENT_MAIN_NAME = "CurAdditionalQuestEventMainName";                                   // 현재 진행중인 부가퀘스트의 메인이름

    public const string DS_VARIABLE_PREV_SCENE_NAME = "PrevSceneName";                                           // 이전 Scene 이름
    public const string DS_VARIABLE_CUR_SCENE_NAME = "CurSceneName";                                             // 현재 Scene 이름
    public const string DS_VARIABLE_CUR_LEVEL_NAME = "CurLevelName";                                             // 현재 변신 레벨 이름
    public const string DS_VARIABLE_CUR_LEVEL_GROUP_NAME = "CurLevelGroupName";                                 // 현재 변신 레벨 그룹 이름  
    public const string DS_VARIABLE_CUR_WORLD_GROUP_NAME = "CurWorldGroupName";                                 // 현재 월드 변신 그룹 이름  
    public const string DS_VARIABLE_CUR_QUEST_DATE = "CurQuestDate";                                             // 현재 날짜
    public const string DS_VARIABLE_DIALOGUE_TIME_SCALE = "DialogueTimeScale";                                   // Dialogue 에서 타임스케일 설정   
    public const string DS_VARIABLE_IS_CHAPTER_CHANGED = "IsChapterChanged";                                     // Chapter 가 바뀌었는지

    public const string DS_VARIABLE_LAST_SAVED_SCENE_NAME = "LastSavedSceneName";                                            // 마지막 저장 지점의 씬이름
    public const string DS_VARIABLE_LAST_SAVED_PLAYER_POSITION = "LastSavedPlayerPosition";                                  //마지막 저장 지점의 플레이어 위치
    public const string DS_VARIABLE_LAST_SAVED_QUEST_MAIN_NAME = "LastSavedQuestMainName";                                   // 마지막 저장 지점의 퀘스트 메인이름 
    public const string DS_VARIABLE_LAST_SAVED_QUEST_FULL_NAME = "LastSavedQuestFullName";                                    // 마지막 저장 지점의 퀘스트 풀이름     
    public const string DS_VARIABLE_LAST_SAVED_QUEST_MAIN_NAME_EXCEPT_EXPERIMENT_JOURNAL = "LastSavedQuestMainNameExceptExperimentJournal"; // 마지막 저장 지점의 실험일지 예외 퀘스트 메인이름
    public const string DS_VARIABLE_LAST_SAVED_QUEST_FULL_NAME_EXCEPT_EXPERIMENT_JOURNAL = "LastSavedQuestFullNameExceptExperimentJournal"; // 마지막 저장 지점의 실험일지 예외 퀘스트 풀이름  

    public const string DS_VARIABLE_LAST_SAVED_EVENT_FULL_NAME_JUST_COMPLETED = "LastSavedEventFullNameJustCompleted";                         // 마지막 저장 지점의 바로 직전에 완료한 이벤트 이름  

    /// <summary>
    /// All three dictionaries are filled once by the static constructor and never cleared, so they
    /// reflect the master database as it was at first access to DSHelper.
    /// </summary>
    static Dictionary<int, Item> _itemInOrderOfQuestDict = new Dictionary<int, Item>();                             // DS 툴에 적힌 퀘스트 순서(QuestGameOrder)와 Item의 Dictionary
    static Dictionary<int, Item> _itemInOrderOfEventDict = new Dictionary<int, Item>();                             // DS 툴에 적힌 이벤트 순서(EventGameOrder)와 Item의 Dictionary
    /// <summary>
    /// Holds the same QuestGameOrder keys as _itemInOrderOfQuestDict; it is the one
    /// GetNextQuestFullName walks.
    /// </summary>
    static Dictionary<int, Item>   _questInOrderOfGameDict = new Dictionary<int, Item>();                           // QuestGameOrder 오름차순으로 정렬하여 나열한 Dictionary

    /// <summary>
    /// Runs once, before the first member access, so DialogueManager.MasterDatabase must already be
    /// loaded by then; an exception here makes every later use of DSHelper throw
    /// TypeInitializationException.
    /// </summary>
    static DSHelper()
    {
        BuildItemInOrderOfEventDict();
        BuildItemInOrderOfQuestDict();
        BuildQuestInOrderOfGameDict();
    }

    /// <summary>
    /// Collects items whose name contains any of four case-sensitive substrings and keys them by
    /// EventGameOrder; items without that field are ignored, and for a duplicate order the first
    /// item in database order is kept and an error logged.
    /// </summary>
    private static void BuildItemInOrderOfEventDict()
    {
        List<Item> list = new List<Item>();
        list = DialogueManager.MasterDatabase.items.FindAll(Item =>
        {
            // Substring match, so a name such as "SideQuest2" also qualifies through "Quest".
            return Item.Name.Contains("Quest") || Item.Name.Contains("Direction") || Item.Name.Contains("LevelChange") || Item.Name.Contains("Minigame");
        });

        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].FieldExists(DS_EVENT_EVENT_GAME_ORDER))
            {
                continue;
            }

            int eventGameOrder = list[i].LookupInt(DS_EVENT_EVENT_GAME_ORDER);
            if (!_itemInOrderOfEventDict.ContainsKey(eventGameOrder))
            {
                _itemInOrderOfEventDict.Add(eventGameOrder, list[i]);
            }
            else
            {
                Debug.LogError("same key exists in itemInOrderOfEventDict. eventGameOrder : " + eventGameOrder);
            }
        }
    }

    /// <summary>
    /// Keys every item whose name contains "Quest" by QuestGameOrder; unlike the event build there
    /// is no FieldExists check, so an item lacking the field is keyed by whatever LookupInt yields
    /// for it.
    /// </summary>
    private static void BuildItemInOrderOfQuestDict()
    {
        List<Item> list = new List<Item>();
        list = DialogueManager.MasterDatabase.items.FindAll(Item =>
        {
            return Item.Name.Contains("Quest");
        });

        for (int i = 0; i < list.Count; i++)
        {
            int questGameOrder = list[i].LookupInt(DS_EVENT_QUEST_GAME_ORDER);
            if (!_itemInOrderOfQuestDict.ContainsKey(questGameOrder))
            {
                _itemInOrderOfQuestDict.Add(list[i].LookupInt(DS_EVENT_QUEST_GAME_ORDER), list[i]);
            }
            else
            {
                Debug.LogError("same key exists in itemInOrderOfQuestDict. questGameOrder : " + questGameOrder);
            }
        }
    }

    /// <summary>
    /// Same selection as BuildItemInOrderOfQuestDict, but the list is sorted by QuestGameOrder
    /// before insertion; List.Sort is not stable, so when two items share an order, which one is
    /// kept does not follow database order.
    /// </summary>
    private static void BuildQuestInOrderOfGameDict()
    {
        List<Item> list = new List<Item>();
        list = DialogueManager.MasterDatabase.items.FindAll(Item =>
        {
            return Item.Name.Contains("Quest");
        });

        list.Sort(delegate (Item a, Item b)
        {
            return a.LookupInt(DS_EVENT_QUEST_GAME_ORDER).CompareTo(b.LookupInt(DS_EVENT_QUEST_GAME_ORDER));
        });

        for (int i = 0; i < list.Count; i++)
        {
            int questGameOrder = list[i].LookupInt(DS_EVENT_QUEST_GAME_ORDER);
            if (!_questInOrderOfGameDict.ContainsKey(questGameOrder))
            {
                _questInOrderOfGameDict.Add(questGameOrder, list[i]);
            }
            else
            {
                Debug.LogError("same key exists in questInOrderOfGameDict. questGameOrder : " + questGameOrder);
            }
        }
    }

    /// <summary>
    /// Returns null (with an error logged) for an unknown order, including the 0 that the prev/next
    /// walks return when nothing is found, so callers must null-check.
    /// </summary>
    public static Item GetItemByQuestGameOrder(int questGameOrder)
    {
        if (_itemInOrderOfQuestDict.ContainsKey(questGameOrder))
        {
            return _itemInOrderOfQuestDict[questGameOrder];
        }

        Debug.LogError("this questGameOrder doesnt exist in itemInOrderOfQuestDict. questGameOrder : " + questGameOrder);
        return null;
    }

    /// <summary>
    /// Same contract as GetItemByQuestGameOrder, over event orders.
    /// </summary>
    public static Item GetItemByEventGameOrder(int eventGameOrder)
    {
        if (_itemInOrderOfEventDict.ContainsKey(eventGameOrder))
        {
            return _itemInOrderOfEventDict[eventGameOrder];
        }

        Debug.LogError("this eventGameOrder doesnt exist in itemInOrderOfEventDict. eventGameOrder : " + eventGameOrder);
        return null;
    }

    // curQuestGameOrder + 1 부터 시작해서 chapter 보다 큰것이 나올 때 까지 ++, 부가퀘스트는 제외
    public static int HowManyQuestReaminUntilTheChapter(int curQuestGameOrder, int chapter)
    {
        int count = 0;

        // The upper bound uses the dictionary count, so this assumes quest orders run 1..Count
        // with no gaps; a missing key would throw KeyNotFoundException from the indexer.
        for (int questGameOrder = curQuestGameOrder + 1; questGameOrder <= _itemInOrderOfQuestDict.Count; questGameOrder++)
        {
            if (_itemInOrderOfQuestDict[questGameOrder].LookupBool(DS_EVENT_IS_ADDITAIONAL_EVENT))
            {
                continue;
            }
            else if (_itemInOrderOfQuestDict[questGameOrder].LookupInt("Chapter") <= chapter)
            {
                ++count;
            }
            else
            {
                break;
            }
        }

        return count;
    }

    // eventGameOrder보다 1이 적은 EventGameOrder에서 QuestGameOrder필드를 찾아서 반환
    public static int GetPrevQuestGameOrder(int eventGameOrder)
    {
        // Stays 0 when no earlier event item carries a QuestGameOrder field, e.g. when
        // eventGameOrder is 1.
        int prevQuestGameOrder = 0;

        // Returns the order of the nearest preceding event that is a quest item, not simply
        // QuestGameOrder minus one; the walk assumes every event order below eventGameOrder exists
        // in the dictionary.
        for (int _eventGameOrder = eventGameOrder - 1; _eventGameOrder >= 1; _eventGameOrder--)
        {
            if (_itemInOrderOfEventDict[_eventGameOrder].FieldExists(DS_EVENT_QUEST_GAME_ORDER))
            {
                prevQuestGameOrder = _itemInOrderOfEventDict[_eventGameOrder].LookupInt(DS_EVENT_QUEST_GAME_ORDER);
                break;
            }
        }

        return prevQuestGameOrder;
    }

    // questGameOrder 보다 1이 적은 QuestGameOrder를 찾아서 반환. 부가퀘스트는 제외
    public static int GetPrevQuestGameOrderExceptAdditionalQuest(int questGameOrder)
    {
        // 0 means no earlier regular quest; passing that on to GetItemByQuestGameOrder yields null
        // unless some quest is keyed 0.
        int prevQuestGameOrder = 0;

        for (int _questGameOrder = questGameOrder - 1; _questGameOrder >= 1; _questGameOrder--)
        {
            if (!_itemInOrderOfQuestDict[_questGameOrder].LookupBool(DS_EVENT_IS_ADDITAIONAL_EVENT)) // 부가퀘스트는 제외
            {
                prevQuestGameOrder = _questGameOrder;
                break;
            }
        }

        return prevQuestGameOrder;
    }

    // questGameOrder 보다 1이 적은 QuestGameOrder를 찾아서 반환. 부가퀘스트, 실험일지는 제외
    public static int GetPrevQuestGameOrderExceptAdditionalQuestAndExperimentJournal(int questGameOrder)
    {
        int result = 0;

        // Example: from 10, if 9 is a journal and 8 is additional, the walk returns 7.
        for (int _questGameOrder = questGameOrder - 1; _questGameOrder >= 1; _questGameOrder--)
        {
            if (!_itemInOrderOfQuestDict[_questGameOrder].LookupBool(DS_EVENT_IS_ADDITAIONAL_EVENT) && !_itemInOrderOfQuestDict[_questGameOrder].LookupBool(DS_EVENT_IS_EXPERIMENT_JOURNAL))
            {
                result = _questGameOrder;
                break;
            }
        }

        return result;
    }

    // 부가 퀘스트는 제외하고 퀘스트 진행순서상 이전의 item을 반환
    public static Item GetPrevItemInOrderOfQuestExceptAdditionalQuest(int questGameOrder)
    {
        // Two-step lookup: resolve the order first, then map it to the Item, so a 0 result
        // surfaces as null with an error logged.
        int prevQuestGameOrderExceptAdditionalQuest = GetPrevQuestGameOrderExceptAdditionalQuest(questGameOrder);
        return GetItemByQuestGameOrder(prevQuestGameOrderExceptAdditionalQuest);
    }

    // 부가 퀘스트, 실험일지는 제외하고 퀘스트 진행순서상 이전의 item을 반환
    public static Item GetPrevItemInOrderOfQuestExceptAdditionalQuestAndExperimentJournal(int questGameOrder)
    {
        int prevQuestGameOrderExceptAdditionalQuestAndExperimentJournal = GetPrevQuestGameOrderExceptAdditionalQuestAndExperimentJournal(questGameOrder);
        return GetItemByQuestGameOrder(prevQuestGameOrderExceptAdditionalQuestAndExperimentJournal);
    }

    // questGameOrder 보다 1이 큰 QuestGameOrder를 찾아서 반환. 부가퀘스트는 제외.
    public static int GetNextQuestGameOrderExceptAdditionalQuestEvent(int questGameOrder)
    {
        // Stays 0 when no regular quest follows, e.g. when questGameOrder is already the highest
        // order.
        int nextQuestGameOrder = 0;
        
        for (int _questGameOrder = questGameOrder + 1; _questGameOrder <= _itemInOrderOfQuestDict.Count; _questGameOrder++)
        {
            if (!_itemInOrderOfQuestDict[_questGameOrder].LookupBool(DS_EVENT_IS_ADDITAIONAL_EVENT)) // 부가퀘스트는 제외
            {
                nextQuestGameOrder = _questGameOrder;
                break;
            }
        }

        return nextQuestGameOrder;
    }

    // questGameOrder 보다 1이 큰 QuestGameOrder를 찾아서 반환. 부가퀘스트, 실험일지는 제외.
    public static int GetNextQuestGameOrderExceptAdditionalQuestAndExperimentJournal(int questGameOrder)
    {
        int nextQuestGameOrder = 0;

        // Same contiguity assumption as the other upward walks: every order up to Count must be a
        // key.
        for (int _questGameOrder = questGameOrder + 1; _questGameOrder <= _itemInOrderOfQuestDict.Count; _questGameOrder++)
        {
            if (!_itemInOrderOfQuestDict[_questGameOrder].LookupBool(DS_EVENT_IS_ADDITAIONAL_EVENT)  && !_itemInOrderOfQuestDict[_questGameOrder].LookupBool(DS_EVENT_IS_EXPERIMENT_JOURNAL)) 
            {
                nextQuestGameOrder = _questGameOrder;
                break;
            }
        }

        return nextQuestGameOrder;
    }

    // 부가 퀘스트, 실험일지는 제외하고 퀘스트 진행순서상 다음의 item을 반환
    public static Item GetNextItemInOrderOfQuestExceptAdditionalQuestAndExperimentJournal(int questGameOrder)
    {
        int nextQuestGameOrderExceptAdditionalQuestAndExperimentJournal = GetNextQuestGameOrderExceptAdditionalQuestAndExperimentJournal(questGameOrder);
        return GetItemByQuestGameOrder(nextQuestGameOrderExceptAdditionalQuestAndExperimentJournal);
    }

    /// <summary>
    /// Takes the order from the runtime Lua Item table rather than the database item, so a value
    /// changed at runtime is honoured here.
    /// </summary>
    public static Item GetNextItemInOrderOfQuestExceptAdditionalQuestAndExperimentJournal(string questMainName)
    {
        int questGameOrder = DialogueLua.GetQuestField(questMainName, DS_EVENT_QUEST_GAME_ORDER).AsInt;
        return GetNextItemInOrderOfQuestExceptAdditionalQuestAndExperimentJournal(questGameOrder);
    }

    // eventGameOrder를 시작으로 다음 QuestGameOrder 필드가 있기전까지 return;
    public static int GetLastEventGameOrderInQuest(int eventGameOrder)
    {
        // Events after a quest item belong to it until the next item that has a QuestGameOrder
        // field. Example: events 10 (quest), 11, 12, 13 (quest); starting at 10 this returns 12.
        // With no later quest, the last event order (Count) is returned.
        for (int _eventGameOrder = eventGameOrder + 1; _eventGameOrder <= _itemInOrderOfEventDict.Count; _eventGameOrder++)
        {
            if (_itemInOrderOfEventDict[_eventGameOrder].FieldExists(DS_EVENT_QUEST_GAME_ORDER))
            {
                return _eventGameOrder - 1;
            }
        }
        return _itemInOrderOfEventDict.Count;
    }

    // 마지막으로 저장한 퀘스트 풀이름 + 다음이 필요하면 1을 더하여, 다음퀘스트의 풀이름을 만들어서 반환
    public static string GetNextQuestFullName()
    {
        // The saved full name has the form MainName_N, where N is an entry number; an unset value
        // yields string.Empty.
        string lastSavedQuestFullName = DialogueLua.GetVariable(DSHelper.DS_VARIABLE_LAST_SAVED_QUEST_FULL_NAME).AsString;

        if (MMTools.IsNullOrEmptyOrNil(lastSavedQuestFullName))
        {
            return string.Empty;
        }

        EventDetailInfo lastSavedQuestdetailInfo = new EventDetailInfo(lastSavedQuestFullName);
        string returnString = null;

        // A completed quest moves on to entry 1 of the next regular quest; otherwise the first
        // Unassigned entry of the same quest is chosen.
        if (lastSavedQuestdetailInfo.IsCompleted())
        {
            // Order comes from the live Lua quest field; +1 starts the search just after the saved
            // quest.
            int targetQuestGameOrder = DialogueLua.GetQuestField(lastSavedQuestdetailInfo.MainName, DSHelper.DS_EVENT_QUEST_GAME_ORDER).AsInt + 1;

            for (int i = targetQuestGameOrder; i <= _questInOrderOfGameDict.Count; ++i)
            {
                string nextQuestMainName  = _questInOrderOfGameDict[i].Name;
                // Journal and additional flags are read from Lua quest fields, not from the cached
                // Item, so runtime changes count.
                bool nextQuestIsExperimentJournal = DialogueLua.GetQuestField(nextQuestMainName, DSHelper.DS_EVENT_IS_EXPERIMENT_JOURNAL).AsBool;
                bool nextQuestIsAdditionalQuestEvent = DialogueLua.GetQuestField(nextQuestMainName, DSHelper.DS_EVENT_IS_ADDITAIONAL_EVENT).AsBool;

                if (!nextQuestIsExperimentJournal && !nextQuestIsAdditionalQuestEvent) // 실험일지, 부가퀘스트는 제외, 첫번째 Entry 
                {
                    // If every later quest is a journal or additional, returnString stays null, so
                    // the method returns null here rather than string.Empty.
                    returnString = nextQuestMainName + "_1";
                    break;
                }
            }
        }
        else
        { 
            int nextEntryNum = -1;

            for (int i = 1; i <= lastSavedQuestdetailInfo.EntrySize; ++i)
            {
                // Example: entries 1 and 2 Success, entry 3 Unassigned; the result is MainName_3.
                if (lastSavedQuestdetailInfo.GetEventEntryState(i) == QuestState.Unassigned)
                {
                    nextEntryNum = i;
                    break;
                }
            }

            if (nextEntryNum == -1)
            {
                // Every entry already has a state, so no next entry can be named and string.Empty
                // is returned.
                Debug.LogError("Should not occur!!. nextEntryNum is -1");
                return string.Empty;
            }

            returnString = lastSavedQuestdetailInfo.MainName + "_" + nextEntryNum;
        }

        return returnString;
    }

    // 주어진 퀘스트 이름의 메인 에 해당하는 퀘스트 하위의 모든 이벤트를 리셋.
    public static void ResetAllEventsInQuest(string QuestMainName)
    {
        Debug.Log("ResetAllEventsInQuest. QuestMainName : " + QuestMainName);
        // The quest's own EventGameOrder is the first event of the range to clear; the last comes
        // from GetLastEventGameOrderInQuest.
        int targetQuestEventGameOrder = DialogueLua.GetQuestField(QuestMainName, DSHelper.DS_EVENT_EVENT_GAME_ORDER).AsInt;
        int targetLastEventGameOrderInQuest = DSHelper.GetLastEventGameOrderInQuest(targetQuestEventGameOrder);

        Debug.LogFormat("targetEventGameOrder : {0}, targetLastEventGameOrderInQuest : {1}", targetQuestEventGameOrder, targetLastEventGameOrderInQuest);

        for (int eventGameOrder = targetQuestEventGameOrder; eventGameOrder <= targetLastEventGameOrderInQuest; ++eventGameOrder)
        {
            // Every order in the range must exist in the event dictionary; a null item would fail
            // at eventItem.Name.
            Item eventItem = DSHelper.GetItemByEventGameOrder(eventGameOrder);
            Debug.LogFormat("{0} - {1}", eventGameOrder, eventItem.Name);

            int entryCount = QuestLog.GetQuestEntryCount(eventItem.Name);

            if (entryCount > 0)
            {
                for (int i = 1; i <= entryCount; ++i)
                {
                    QuestLog.SetQuestEntryState(eventItem.Name, i, QuestState.Unassigned);
                }
            }

            // The entries are reset first, and then the quest itself, so the whole quest returns
            // to Unassigned.
            QuestLog.SetQuestState(eventItem.Name, QuestState.Unassigned);
        }
    }
}
