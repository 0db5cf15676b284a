/*
 * Exposes game-state queries and changes to Dialogue System conversations as Lua functions, so
 * dialogue conditions and scripts can read and alter chapter flags, actors, locations, scene
 * objects, quests and endings. OnEnable binds each public method to a Lua name of the same text,
 * and OnDisable removes those names again. Most methods read or write Dialogue System Lua
 * variables, actor, location or quest fields. Others act on live scene views when the object is
 * present, fall back to Lua fields when it is not, or publish commands through uFrame for handlers
 * outside this class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;

namespace Welravia
{
    /// <summary>
    /// Lua-facing bridge; numeric arguments arrive from Lua as double, so every number parameter
    /// here is declared double and is cast or compared as needed.
    /// </summary>
    public class BaseDialogueScriptService : BaseDialogueScriptServiceBase
    {
        /// <summary>
        /// Filled by the uFrame container from the binding registered under the "GameManager"
        /// identifier.
        /// </summary>
        [Inject("GameManager")]
        public GameManagerViewModel gameManager;

        public BaseDialogueScriptService()
        {
        }

        /// <summary>
        /// Each GetMethod call finds the method by its exact name, so a registered string must
        /// match a public method of this class. Any name added here should also be removed in
        /// OnDisable.
        /// </summary>
        private void OnEnable()
        {
            Lua.RegisterFunction("SetChapter", this, typeof(BaseDialogueScriptService).GetMethod("SetChapter"));
            Lua.RegisterFunction("IsChapterChanged", this, typeof(BaseDialogueScriptService).GetMethod("IsChapterChanged"));

            Lua.RegisterFunction("SetFellow", this, typeof(BaseDialogueScriptService).GetMethod("SetFellow"));
            Lua.RegisterFunction("SetCharacterUnlocked", this, typeof(BaseDialogueScriptService).GetMethod("SetCharacterUnlocked"));
            Lua.RegisterFunction("SetEquip", this, typeof(BaseDialogueScriptService).GetMethod("SetEquip"));
            Lua.RegisterFunction("SetObjStatus", this, typeof(BaseDialogueScriptService).GetMethod("SetObjStatus"));

            Lua.RegisterFunction("SetPortalUnlocked", this, typeof(BaseDialogueScriptService).GetMethod("SetPortalUnlocked"));
            Lua.RegisterFunction("SetWorldGroupUnlocked", this, typeof(BaseDialogueScriptService).GetMethod("SetWorldGroupUnlocked"));
            Lua.RegisterFunction("SetLevelGroupUnlocked", this, typeof(BaseDialogueScriptService).GetMethod("SetLevelGroupUnlocked"));

            Lua.RegisterFunction("DidSeeFirstEnding", this, typeof(BaseDialogueScriptService).GetMethod("DidSeeFirstEnding"));
            Lua.RegisterFunction("DidSeeSecondEnding", this, typeof(BaseDialogueScriptService).GetMethod("DidSeeSecondEnding"));
            Lua.RegisterFunction("DidNotSeeFirstEnding", this, typeof(BaseDialogueScriptService).GetMethod("DidNotSeeFirstEnding"));

            Lua.RegisterFunction("DidRateApp", this, typeof(BaseDialogueScriptService).GetMethod("DidRateApp"));

            Lua.RegisterFunction("UnlockIllust", this, typeof(BaseDialogueScriptService).GetMethod("UnlockIllust"));
            
            Lua.RegisterFunction("IsChapter", this, typeof(BaseDialogueScriptService).GetMethod("IsChapter"));
            Lua.RegisterFunction("IsFellowAndUnlocked", this, typeof(BaseDialogueScriptService).GetMethod("IsFellowAndUnlocked"));
            Lua.RegisterFunction("IsPlayerCharacterType", this, typeof(BaseDialogueScriptService).GetMethod("IsPlayerCharacterType"));
            Lua.RegisterFunction("IsOnQuest", this, typeof(BaseDialogueScriptService).GetMethod("IsOnQuest"));
            Lua.RegisterFunction("IsCurLevel", this, typeof(BaseDialogueScriptService).GetMethod("IsCurLevel"));
            Lua.RegisterFunction("IsNextLevel", this, typeof(BaseDialogueScriptService).GetMethod("IsNextLevel"));

            Lua.RegisterFunction("IsEventUnassigned", this, typeof(BaseDialogueScriptService).GetMethod("IsEventUnassigned"));
            Lua.RegisterFunction("IsEventActive", this, typeof(BaseDialogueScriptService).GetMethod("IsEventActive"));
            Lua.RegisterFunction("IsEventDone", this, typeof(BaseDialogueScriptService).GetMethod("IsEventDone"));
            Lua.RegisterFunction("IsEventEntryUnassigned", this, typeof(BaseDialogueScriptService).GetMethod("IsEventEntryUnassigned"));
            Lua.RegisterFunction("IsEventEntryActive", this, typeof(BaseDialogueScriptService).GetMethod("IsEventEntryActive"));
            Lua.RegisterFunction("IsEventEntryDone", this, typeof(BaseDialogueScriptService).GetMethod("IsEventEntryDone"));
            Lua.RegisterFunction("IsEventUnlocked", this, typeof(BaseDialogueScriptService).GetMethod("IsEventUnlocked"));
            Lua.RegisterFunction("IsLastEvent", this, typeof(BaseDialogueScriptService).GetMethod("IsLastEvent"));
            Lua.RegisterFunction("IsJustEventEntryDone", this, typeof(BaseDialogueScriptService).GetMethod("IsJustEventEntryDone"));

            Lua.RegisterFunction("SetEventDone", this, typeof(BaseDialogueScriptService).GetMethod("SetEventDone"));
        }

        /// <summary>
        /// Mirrors the registrations in OnEnable name for name, so that no Lua function stays bound
        /// to this instance once it is disabled.
        /// </summary>
        private void OnDisable()
        {
            Lua.UnregisterFunction("SetChapter");
            Lua.UnregisterFunction("IsChapterChanged");

            Lua.UnregisterFunction("SetFellow");
            Lua.UnregisterFunction("SetCharacterUnlocked");
            Lua.UnregisterFunction("SetEquip");
            Lua.UnregisterFunction("SetObjStatus");

            Lua.UnregisterFunction("SetPortalUnlocked");
            Lua.UnregisterFunction("SetWorldGroupUnlocked");
            Lua.UnregisterFunction("SetLevelGroupUnlocked");

            Lua.UnregisterFunction("DidSeeFirstEnding");
            Lua.UnregisterFunction("DidSeeSecondEnding");
            Lua.UnregisterFunction("DidNotSeeFirstEnding");

            Lua.UnregisterFunction("DidRateApp");
            Lua.UnregisterFunction("UnlockIllust");

            Lua.UnregisterFunction("IsChapter");
            Lua.UnregisterFunction("IsFellowAndUnlocked");
            Lua.UnregisterFunction("IsPlayerCharacterType");
            
            Lua.UnregisterFunction("IsOnQuest");
            Lua.UnregisterFunction("IsCurLevel");
            Lua.UnregisterFunction("IsNextLevel");

            Lua.UnregisterFunction("IsEventUnassigned");
            Lua.UnregisterFunction("IsEventActive");
            Lua.UnregisterFunction("IsEventDone");
            Lua.UnregisterFunction("IsEventEntryUnassigned");
            Lua.UnregisterFunction("IsEventEntryActive");
            Lua.UnregisterFunction("IsEventEntryDone");
            Lua.UnregisterFunction("IsEventUnlocked");
            Lua.UnregisterFunction("IsLastEvent");
            Lua.UnregisterFunction("IsJustEventEntryDone");

            Lua.UnregisterFunction("SetEventDone");
        }

        /// <summary>
        /// Raises the IsChapterChanged Lua flag, which IsChapterChanged below reads back.
        /// </summary>
        public void SetChapter(double chapter)
        {
            DialogueLua.SetVariable("IsChapterChanged", true);
        }

        public bool IsChapterChanged()
        {
            return DialogueLua.GetVariable("IsChapterChanged").AsBool;
        }

        /// <summary>
        /// The "WorldGroup" prefix has no separator, so "Forest" becomes the location name
        /// "WorldGroupForest"; SetLevelGroupUnlocked uses "LevelGroup_" instead.
        /// </summary>
        public void SetWorldGroupUnlocked(string worldGroupName, bool isUnlocked)
        {
            worldGroupName = "WorldGroup" + worldGroupName;

            DialogueLua.SetLocationField(worldGroupName, "IsUnlocked", isUnlocked);

            // The field is written before the message is queued, and the message text is the
            // localized name of that same database location, so the name must match a location in
            // the master database.
            this.Publish<EnqueueGameMessageCommand>(new EnqueueGameMessageCommand { MessageInfo = new GameMessageInfo { MessageType = GameMessageType.WorldGroup, Message = DialogueManager.MasterDatabase.GetLocation(worldGroupName).LocalizedName } });
        }

        public void SetLevelGroupUnlocked(string levelGroupName, bool isUnlocked)
        {
            // For example "2" becomes the location "LevelGroup_2".
            levelGroupName = "LevelGroup_" + levelGroupName;

            DialogueLua.SetLocationField(levelGroupName, "IsUnlocked", isUnlocked);

            this.Publish<EnqueueGameMessageCommand>(new EnqueueGameMessageCommand { MessageInfo = new GameMessageInfo { MessageType = GameMessageType.LevelGroup, Message = DialogueManager.MasterDatabase.GetLocation(levelGroupName).LocalizedName } });
        }

        /// <summary>
        /// Changes an object's status only if it differs from the status stored on the actor named
        /// objName.
        /// </summary>
        public void SetObjStatus(string objType, string objName, string status)
        {
            var lastChara = DialogueLua.GetActorField(objName, "Status");

            // Ordinal, case-sensitive match: "Open" and "open" count as different, so the call
            // goes on.
            if (string.Equals(lastChara.AsString, status))
            {
                Debug.LogWarning("Same status! terminate function.");

                return;
            }

            // objType must name an ObjectType member, since it is converted to that enum before
            // the scene lookup.
            var obj = MMTools.GetObject(MMTools.ConvertStringToEnum<ObjectType>(objType), objName);

            // With no live object, the status is kept in the actor's Lua field so it is stored
            // even without the scene object.
            if (obj == null)
            {
                Debug.LogWarning("Could not find obj : " + obj);

                DialogueLua.SetActorField(objName, "Status", status);

                return;
            }

            // When the object exists, the status goes onto the view's BaseObject, and this path
            // does not write the Lua Status field itself.
            var baseObjectView = obj.GetComponent<BaseObjectView>();
            var objStatus = MMTools.ConvertStringToEnum<ObjectStatus>(status);
            baseObjectView.BaseObject.ObjectStatus = objStatus;
        }

        /// <summary>
        /// Writes the IsPlayer actor field, which IsFellowAndUnlocked checks first.
        /// </summary>
        public void SetFellow(string characterName, bool isFellow)
        {
            DialogueLua.SetActorField(characterName, "IsPlayer", isFellow);
        }

        public void SetEquip(string characterName, double index, bool isEquipped)
        {
            // The double index is formatted into the field name, so an index of 2 from Lua gives
            // the field "Item_2".
            DialogueLua.SetActorField(characterName, $"Item_{index}", isEquipped);
        }

        public void SetCharacterUnlocked(string characterName, bool isUnlocked)
        {
            DialogueLua.SetActorField(characterName, "IsUnlocked", isUnlocked);
        }

        /// <summary>
        /// Like SetObjStatus, prefers the live portal view and falls back to the Lua actor field
        /// named after the portal.
        /// </summary>
        public void SetPortalUnlocked(string portalName, bool isUnlocked)
        {
            var portal = MMTools.GetObject(ObjectType.Portal, portalName);

            if (portal)
            {
                var basePortalView = portal.GetComponent<BasePortalView>();

                basePortalView.BasePortal.IsUnlocked = isUnlocked;
            }
            else
            {
                DialogueLua.SetActorField(portalName, "IsUnlocked", isUnlocked);
            }
        }

        /// <summary>
        /// 첫 번째 엔딩을 보았는지 체크한다.
        /// </summary>
        public bool DidSeeFirstEnding()
        {
            return MMTools.DidSeeFirstEnding();
        }

        public bool DidSeeSecondEnding()
        {
            return MMTools.DidSeeSecondEnding();
        }

        public bool DidNotSeeFirstEnding()
        {
            return MMTools.DidNotSeeFirstEnding();
        }

        /// <summary>
        /// 앱 리뷰여부
        /// </summary>
        public bool DidRateApp()
        {
            // Builds the data object from the User_Info_User key on every call and returns its
            // didRateApp value.
            var gdeuserInfoData = new GameDataEditor.GDEUser_InfoData(GameDataEditor.GDEItemKeys.User_Info_User);

            return gdeuserInfoData.didRateApp;
        }

        /// <summary>
        /// 일러스트 획득하기
        /// </summary>
        /// <param name="illustID">일러스트(삽화) ID, TableData Sheet의 key를 넣어주면 됩니다.</param>
        public void UnlockIllust(string illustID)
        {
            var unlockIllustCommand = new UnlockIllustCommand();

            unlockIllustCommand.IllustID = illustID;

            this.Publish<UnlockIllustCommand>(unlockIllustCommand);
        }

        /// <summary>
        /// The Chapter variable is read as an int and compared with the double, so 3 matches 3.0,
        /// while a fractional argument such as 3.5 never matches.
        /// </summary>
        public bool IsChapter(double chapter)
        {
            return DialogueLua.GetVariable("Chapter").AsInt == chapter;
        }

        public bool IsPlayerCharacterType(string playerCharacterType)
        {
            // Reads the CharacterType field of the actor named "Player"; the comparison below is
            // ordinal and case-sensitive.
            string curPlayer = DialogueLua.GetActorField("Player", "CharacterType").AsString;

            return string.Equals(curPlayer, playerCharacterType);
        }

        public bool IsFellowAndUnlocked(string actorName)
        {
            // Short-circuits: when IsPlayer is false, IsUnlocked is not read at all.
            var isFellow = DialogueLua.GetActorField(actorName, "IsPlayer");
            if (!isFellow.AsBool)
                return false;
            var isUnlocked = DialogueLua.GetActorField(actorName, "IsUnlocked");
            return isUnlocked.AsBool; //isFellow true, isUnlocked true 일 때 true를 반환.
        }

        public bool IsOnQuest()
        {
            return MMTools.ConversationManager.QuestManager.IsOnQuest;
        }

        public bool IsCurLevel(string levelName)
        {
            // Exact, case-sensitive match against the CurLevelName Lua variable.
            var curLevel = DialogueLua.GetVariable("CurLevelName");
            return string.Equals(curLevel.AsString, levelName);
        }

        /// <summary>
        /// 현재 스테이지의 다음 레벨이 levelName인지를 체크
        /// 만약 "1-3" 레벨이 지역몹 처치 이벤트 라면 현재 스테이지 1의 바로 다음 레벨이 "1-3"일 때 해당 다이얼로그가 출력된다.
        /// 이벤트를 진행하다가 다른 스테이지로 이동하고 돌아왔을 때 해당 다이얼로그가 출력되지 않게 하는 역할이다.
        /// </summary>
        /// <returns>True if the next level matches.</returns>
        /// <param name="nextLevel">Next level.</param>
        public bool IsNextLevel(string nextLevel)
        {
            // The answer comes from the loading scene's pending scene name, not from the level
            // that is loaded now.
            var loadingScene = GameObject.FindWithTag("LoadingScene");

            if (loadingScene == null)
            {
                Debug.LogError("Could not find loadingScene");

                return false;
            }

            var loadingSceneComponent = loadingScene.GetComponent<LoadingScene>();

            // Contains, not a prefix check: the string "Level_" may appear anywhere in the scene
            // name.
            if (!loadingSceneComponent.Settings.nextSceneName.Contains("Level_"))
            {
                Debug.LogError("This is not level scene : " + loadingSceneComponent.Settings.nextSceneName);

                return false;
            }

            // Only the piece after the first underscore is compared: "Level_1-3" yields "1-3",
            // while "Level_1_3" yields just "1".
            var splitedStr = loadingSceneComponent.Settings.nextSceneName.Split('_');
            var scene = splitedStr[1];

            return string.Equals(scene, nextLevel);
        }

        /// <summary>
        /// Event queries map onto Dialogue System quests, with "Done" meaning the Success state.
        /// </summary>
        public bool IsEventUnassigned(string eventName)
        {
            return QuestLog.IsQuestUnassigned(eventName);
        }

        public bool IsEventActive(string eventName)
        {
            return QuestLog.IsQuestActive(eventName);
        }

        public bool IsEventDone(string eventName)
        {
            return QuestLog.IsQuestSuccessful(eventName);
        }

        /// <summary>
        /// The (int) cast truncates, so an entry number of 2.9 checks entry 2.
        /// </summary>
        public bool IsEventEntryActive(string eventName, double entryNum)
        {
            return QuestLog.GetQuestEntryState(eventName, (int)entryNum) == QuestState.Active;
        }

        public bool IsEventEntryUnassigned(string eventName, double entryNum)
        {
            return QuestLog.GetQuestEntryState(eventName, (int)entryNum) == QuestState.Unassigned;
        }

        public bool IsEventEntryDone(string eventName, double entryNum)
        {
            return QuestLog.GetQuestEntryState(eventName, (int)entryNum) == QuestState.Success;
        }

        /// <summary>
        /// Reads a custom IsEventUnlocked field on the quest record rather than a quest state.
        /// </summary>
        public bool IsEventUnlocked(string eventName)
        {
            var eventUnlocked = DialogueLua.GetQuestField(eventName, "IsEventUnlocked");

            return eventUnlocked.AsBool;
        }

        public bool IsLastEvent(string eventMainName, double entryNum)
        {
            // Compares against the last saved quest name kept in the LastSavedQuestFullName Lua
            // variable.
            var lastSavedQuestFullName = DialogueLua.GetVariable("LastSavedQuestFullName");

            var lastSavedQuestName = lastSavedQuestFullName.AsString;

            if (string.IsNullOrEmpty(lastSavedQuestName))
            {
                Debug.Log("lastSavedQuestFullName is nulll or empty");
                return false;
            }
            // EventDetailInfo splits the saved full name into MainName and EntryNum, and both must
            // equal the arguments for a true result.
            var eventInfo = new EventDetailInfo(lastSavedQuestName);

            return string.Equals(eventInfo.MainName, eventMainName) && eventInfo.EntryNum == entryNum;
        }

        public bool IsJustEventEntryDone(string eventMainName, double entryNum)
        {
            Debug.LogFormat("eventName : {0}, entryNum : {1}", eventMainName, entryNum);

            var lastJustCompletedEvent = DialogueLua.GetVariable("LastSavedEventFullNameJustCompleted");

            var lastSavedCompletedEventName = lastJustCompletedEvent.AsString;

            // The double is concatenated directly, so ("Cave", 2) builds "Cave_2", which must
            // equal the LastSavedEventFullNameJustCompleted variable exactly.
            return string.Equals(eventMainName + "_" + entryNum, lastSavedCompletedEventName);
        }

        public void SetEventDone(string eventMainName)
        {
            // The main quest is set to Success first; its entries are then marked one by one.
            QuestLog.SetQuestState(eventMainName, QuestState.Success);
            int entryCount = QuestLog.GetQuestEntryCount(eventMainName);

            if (entryCount > 0)
            {
                // Entries are numbered from 1 to the count, so a quest with 3 entries marks
                // entries 1, 2 and 3; with none, only the main state changes.
                for (int i = 1; i <= entryCount; i++)
                {
                    QuestLog.SetQuestEntryState(eventMainName, i, QuestState.Success);
                }
            }
        }
    }
}
