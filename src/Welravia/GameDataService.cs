/*
 * Saves, loads and resets the game's two stores: the Dialogue System's Lua state, kept as one
 * string in ObscuredPrefs, and the game data held by GDEDataManager. Setup subscribes to level,
 * conversation and ending events, and these publish save commands at set points. Each "All"
 * handler publishes a Ready event, then the GDE command and then the game-data command, then a
 * Completed event. When an ending scene starts, the ending count is raised and the Dialogue
 * database is reverted to default. The actor, quest, location and variable fields chosen as
 * persistent are carried across that revert through the backup dictionaries. A GDE reset works the
 * same way and keeps four user-info fields.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UniRx;
using UnityEngine;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;

namespace Welravia 
{
    public class GameDataService : GameDataServiceBase
    {
        /// <summary>
        /// Holds PlayingTime between BackupPersistentVariableData and
        /// RestorePersistantVariableData. Both run inside ReloadGameDataKeepingPersistentData, so
        /// this is always filled before it is read.
        /// </summary>
        private PersistentVariableData _persistentVariableBackup;
        /// <summary>
        /// Keyed by actor Name and cleared at every backup. On restore, every actor in the database
        /// must already be a key here, or the lookup throws KeyNotFoundException. Two actors with
        /// the same Name would make Add throw during backup.
        /// </summary>
        private Dictionary<string, PersistentActorData> _persistentActorDataBackupDict = new Dictionary<string, PersistentActorData>();
        /// <summary>
        /// Keyed by quest Name, with the same rules as the actor dictionary: it is cleared on
        /// backup, Add throws on a duplicate name, and restore throws on a name that is not in the
        /// dictionary.
        /// </summary>
        private Dictionary<string, PersistentQuestData> _persistentQuestDataBackupDict = new Dictionary<string, PersistentQuestData>();
        /// <summary>
        /// Keyed by location Name. It holds an entry for every location, but only locations that
        /// define IsUnlocked carry a value that is read or written back.
        /// </summary>
        private Dictionary<string, PersistentLocationData> _persistentLocationDataBackupDict = new Dictionary<string, PersistentLocationData>();
        /// <summary>
        /// The GDEUser_InfoData object built just before GDEDataManager.ClearSaved.
        /// RestoreGDEUserInfoData copies its four fields onto a new object built after the clear.
        /// </summary>
        private GDEUser_InfoData _gdeUserInfoDataBackup;
        private Dictionary<string, GDEGame_CrownEventData> _gdeCrownEventDataBackup = new Dictionary<string, GDEGame_CrownEventData>();
        /// <summary>
        /// Supplies GameStatus for the save-after-level filter in Setup.
        /// </summary>
        [Inject("GameManager")]
        public GameManagerViewModel gameManager;

        /// <summary>
        /// Key for the Dialogue System save string. SaveGameDataCommandHandler and
        /// ReloadGameDataKeepingPersistentData write it, LoadGameDataCommandHandler reads it, and
        /// ResetGameDataCommandHandler deletes it.
        /// </summary>
        public const string OP_KEY_DS_DATA = "Key_DSData";
        public const string OP_KEY_GDE_MOD_DATA = "Key_GDEModData";

        protected override void OnDestroy()
        {
        }

        public override void KernelLoaded()
        {
            base.KernelLoaded();
            // Sets the Dialogue System's custom save hook to DSTools.GetCustomSaveData, so later
            // PersistentDataManager.GetSaveData calls in this class run it while building their
            // string.
            PersistentDataManager.GetCustomSaveData = DSTools.GetCustomSaveData;
        }

        public override void Setup()
        {
            base.Setup();

            //Subscribe
            OnEvent<GameStartEvent>().Subscribe(_ =>
            {
                // Sets the baseline that SavePlayingTime subtracts from the current real time. It
                // is stored as a Lua variable, so it travels inside the save string.
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("GameStartTime", Time.realtimeSinceStartup);
            }).DisposeWith(this);

            // Counts the ending and reloads the dialogue state while keeping its persistent
            // fields; see OnEndingSceneStartEvent.
            OnEvent<EndingSceneStartEvent>().Subscribe(OnEndingSceneStartEvent).DisposeWith(this);

            //Save after level
            OnEvent<LevelStartReadyEvent>()
            .Where(a => a.State == LevelStartReadyEventState.End)
            .Where(_ => gameManager.GameStatus == GameStatus.LevelLoaded || gameManager.GameStatus == GameStatus.EventEnd)
            .Where(_ => !JHTools.IsOnAddtionalQuestEvent())
            .Subscribe(_ =>
            {
                // Publishes this only once the level-start sequence reaches End, while the game is
                // LevelLoaded or EventEnd and outside an additional quest event. The command saves
                // only the dialogue state; GDE data is not saved on this path.
                Publish(new SaveGameDataCommand());
            }).DisposeWith(this);

            //Save after Save Button
            OnEvent<ConversationEvent>()
            .Where(a => a.State == ConversationEventState.Save)
            .Where(a => a.ConversationType == ConversationType.Direction && !JHTools.IsOnAddtionalQuestEvent()
            || a.ConversationType == ConversationType.Quest && !a.ConversationInfo.EventDetailInfo.IsEndingEvent() && !a.ConversationInfo.EventDetailInfo.IsExperimentJournalEvent() && (!JHTools.IsOnAddtionalQuestEvent() || JHTools.IsOnAddtionalQuestEvent() && a.ConversationInfo.EventDetailInfo.IsCompleted())
            )
            .Subscribe(_ =>
            {
                // Because && binds tighter than ||, this runs for a Direction conversation outside
                // an additional quest event. It also runs for a Quest conversation that is neither
                // an ending nor an experiment-journal event, and that is either outside an
                // additional quest event or already completed. Either way it saves both stores.
                Publish(new SaveAllDataCommand());
            }).DisposeWith(this);
        }

        /// <summary>
        /// Runs Ready, then GDEDataManager.Save, then publishes SaveGameDataCommand, then
        /// Completed. GDE data is saved before the dialogue-state command is published.
        /// </summary>
        public override void SaveAllDataCommandHandler(SaveAllDataCommand data)
        {
            Debug.Log("[SaveAllDataCommandHandler]");
            base.SaveAllDataCommandHandler(data);

            Publish(new SaveAllDataEvent() { State = SaveAllDataEventState.Ready });

            GDEDataManager.Save();
            Publish(new SaveGameDataCommand());

            Publish(new SaveAllDataEvent() { State = SaveAllDataEventState.Completed });
        }

        public override void LoadAllDataCommandHandler(LoadAllDataCommand data)
        {
            Debug.Log("[LoadAllDataCommandHandler]");
            base.LoadAllDataCommandHandler(data);

            Publish(new LoadAllDataEvent() { State = LoadAllDataEventState.Ready });

            // The GDE load command is published before the dialogue-state load, and the latter
            // reads shouldPatch from GDE user info.
            Publish(new LoadGDEDataCommand());
            Publish(new LoadGameDataCommand());

            Publish(new LoadAllDataEvent() { State = LoadAllDataEventState.Completed });
        }

        public override void ResetAllDataCommandHandler(ResetAllDataCommand data)
        {
            Debug.Log("[ResetAllDataCommandHandler]");
            base.ResetAllDataCommandHandler(data);

            Publish(new ResetAllDataEvent() { State = ResetAllDataEventState.Ready });
            
            // Passes DebugMode from the aggregate command through to the GDE reset; the game-data
            // reset takes no parameters.
            Publish(new ResetGDEDataCommand() { DebugMode = data.DebugMode});
            Publish(new ResetGameDataCommand());

            Publish(new ResetAllDataEvent() { State = ResetAllDataEventState.Completed });
        }

        public override void SaveGameDataCommandHandler(SaveGameDataCommand data)
        {
            base.SaveGameDataCommandHandler(data);
            Debug.Log("[SaveGameDataCommandHandler]");

            // Position and playing time are updated only while an object tagged LevelScene exists.
            // In other scenes the previously stored Lua values are saved unchanged.
            if (GameObject.FindWithTag("LevelScene"))
            {
                SavePlayerPosition();
                SavePlayingTime();
            }

            // Serializes the current Lua state, including the variables just set above, into the
            // single ObscuredPrefs string that loading applies.
            ObscuredPrefs.SetString(OP_KEY_DS_DATA, PersistentDataManager.GetSaveData());

            Publish(new ShowSaveMessageCommand());
        }

        public override void LoadGameDataCommandHandler(LoadGameDataCommand data)
        {
            base.LoadGameDataCommandHandler(data);
            Debug.Log("[LoadGameDataCommandHandler]");

            Publish(new LoadGameDataEvent() { State = LoadGameDataEventState.Ready });

            // The stored prefs string takes precedence. Only when no key exists does loading fall
            // back to SaveData.txt under /Resources/Data/. With neither, the Dialogue database
            // keeps whatever state it already has.
            if (ObscuredPrefs.HasKey(OP_KEY_DS_DATA))
            {
                var json = ObscuredPrefs.GetString(OP_KEY_DS_DATA);

                PersistentDataManager.ApplySaveData(json);
            }
            else if(MMTools.IsFileExist("/Resources/Data/","SaveData.txt"))
                DSTools.ApplySaveData();

            // Reads shouldPatch from the GDE user info. If it is set, ExecutePatchCommand is
            // published before the Completed event.
            var gdeUserInfoData = new GDEUser_InfoData(GDEItemKeys.User_Info_User);
            if (gdeUserInfoData.shouldPatch)
                Publish(new ExecutePatchCommand() );
            
            Publish(new LoadGameDataEvent() { State = LoadGameDataEventState.Completed });
        }

        public override void ResetGameDataCommandHandler(ResetGameDataCommand data)
        {
            base.ResetGameDataCommandHandler(data);
            Debug.Log("[ResetGameDataCommandHandler]");

            // Reverting the database and then deleting the key means the next load finds no prefs
            // string and falls back to the file check.
            DialogueManager.ResetDatabase(DatabaseResetOptions.RevertToDefault);

            if (ObscuredPrefs.HasKey(OP_KEY_DS_DATA))
                ObscuredPrefs.DeleteKey(OP_KEY_DS_DATA);

            Publish(new ResetGameDataEvent() { State = ResetGameDataEventState.Completed });
        }

        /// <summary>
        /// The order matters: the backup reads Lua fields that ResetDatabase then reverts, and the
        /// restore writes them back over the defaults. Writing the save string afterwards makes the
        /// next load see the reset state with the kept fields. Only a Completed LoadGameDataEvent
        /// is published, with no Ready before it.
        /// </summary>
        private void ReloadGameDataKeepingPersistentData()
        {
            BackupPersistentData();

            PixelCrushers.DialogueSystem.DialogueManager.ResetDatabase(PixelCrushers.DialogueSystem.DatabaseResetOptions.RevertToDefault);

            RestorePersistentData();

            ObscuredPrefs.SetString(OP_KEY_DS_DATA, PersistentDataManager.GetSaveData());

            Publish(new LoadGameDataEvent() { State = LoadGameDataEventState.Completed });
        }

        public override void ResetGDEDataCommandHandler(ResetGDEDataCommand data)
        {
            base.ResetGDEDataCommandHandler(data);

            Debug.Log("[ResetGDEDataCommandHandler]");
            // The Reset event is published after the clear and restore, and GDEDataManager.Save
            // runs after the event.
            ResetGDEDataExceptPersistentData();
            Publish(new ResetGDEDataEvent() { State = ResetGDEDataEventState.Reset });

            GDEDataManager.Save();

        }

        /// <summary>
        /// Clears all saved GDE data except prevVersion, version, shouldPatch and didRateApp of the
        /// user-info item, which are captured before ClearSaved and reassigned after it.
        /// </summary>
        public void ResetGDEDataExceptPersistentData()
        {
            BackupPersistentGDEData();
            GDEDataManager.ClearSaved();
            RestorePersistentGDEData();

        }

        private void BackupPersistentGDEData()
        {
            BackupGDEUserInfoData();
        }

        private void BackupGDEUserInfoData()
        {
            var gdeUserInfoData = new GDEUser_InfoData(GDEItemKeys.User_Info_User);
            _gdeUserInfoDataBackup = gdeUserInfoData;
        }

        private void BackupGDECrownEventData()
        {
            _gdeCrownEventDataBackup.Clear();
            List<string> all;
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_CrownEvent, out all);

            for (var i = 0; i < all.Count; i++)
            {
                GDEGame_CrownEventData data = new GDEGame_CrownEventData(all[i]);
                _gdeCrownEventDataBackup.Add(all[i], data);
            }
        }
        
        private void RestorePersistentGDEData()
        {
            RestoreGDEUserInfoData();
        }

        private void RestoreGDEUserInfoData()
        {
            // Built after ClearSaved, so it is a fresh object for the same key, and the four
            // backed-up fields are assigned onto it.
            GDEUser_InfoData gdeUserInfoData = new GDEUser_InfoData(GDEItemKeys.User_Info_User);
            gdeUserInfoData.prevVersion = _gdeUserInfoDataBackup.prevVersion;
            gdeUserInfoData.version = _gdeUserInfoDataBackup.version;
            gdeUserInfoData.shouldPatch = _gdeUserInfoDataBackup.shouldPatch;
            gdeUserInfoData.didRateApp = _gdeUserInfoDataBackup.didRateApp;
        }

        private void RestoreGDECrownEventData()
        {
            List<string> all;
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_CrownEvent, out all);

            for (var i = 0; i < all.Count; i++)
            {
                GDEGame_CrownEventData data = new GDEGame_CrownEventData(_gdeCrownEventDataBackup[all[i]].Key);
                data.crownEventStartDate = _gdeCrownEventDataBackup[all[i]].crownEventStartDate;
                data.didAchieveGoal = _gdeCrownEventDataBackup[all[i]].didAchieveGoal;
                data.didGetReward = _gdeCrownEventDataBackup[all[i]].didGetReward;
            }
        }

        /// <summary>
        /// Each category is backed up on its own and none depends on another, so the order here is
        /// only mirrored by RestorePersistentData.
        /// </summary>
        private void BackupPersistentData()
        {
            BackupPersistentActorData();
            BackupPersistentQuestData();
            BackupPersistentLocationData();
            BackupPersistentVariableData();
        }

        void BackupPersistentActorData()
        {
            Debug.Log("BackupPersistentActorData");
            var allActors = DialogueManager.MasterDatabase.actors;
            _persistentActorDataBackupDict.Clear();
            for (var i = 0; i < allActors.Count; i++)
            {
                Debug.LogFormat("{0} : {1}", i, allActors[i].Name);
                PersistentActorData persistentActorData = new PersistentActorData();
                // Only CharInfoID is kept per actor, read as a string.
                persistentActorData.charInfoID = DialogueLua.GetActorField(allActors[i].Name, "CharInfoID").AsString;
                _persistentActorDataBackupDict.Add(allActors[i].Name, persistentActorData);
            }
        }

        void BackupPersistentQuestData()
        {
            Debug.Log("BackupPersistentQuestData");
            // The Dialogue System stores quests as items, so every item is treated as a quest
            // here. Three fields are kept per quest.
            var allQuests = DialogueManager.MasterDatabase.items;
            _persistentQuestDataBackupDict.Clear();
            for (var i = 0; i < allQuests.Count; i++)
            {
                Debug.LogFormat("{0} : {1}", i, allQuests[i].Name);
                PersistentQuestData persistentQuestData = new PersistentQuestData();
                var isEventUnlockedResult = DialogueLua.GetQuestField(allQuests[i].Name, "IsEventUnlocked");
                persistentQuestData.isEventUnlocked = isEventUnlockedResult.AsBool;
                var isCompletedAtLeastOnceResult = DialogueLua.GetQuestField(allQuests[i].Name, "IsCompletedAtLeastOnce");
                persistentQuestData.isCompletedAtLeastOnce = isCompletedAtLeastOnceResult.AsBool;
                persistentQuestData.entryCompletedAtLeastOnceList = DialogueLua.GetQuestField(allQuests[i].Name, "EntryCompletedAtLeastOnceList").AsString;
                _persistentQuestDataBackupDict.Add(allQuests[i].Name, persistentQuestData);
            }
        }

        void BackupPersistentLocationData()
        {
            var allLocations = DialogueManager.MasterDatabase.locations;
            _persistentLocationDataBackupDict.Clear();
            for (var i = 0; i < allLocations.Count; i++)
            {
                Debug.LogFormat("{0} : {1}", i, allLocations[i].Name);
                var locationName = allLocations[i].Name;
                PersistentLocationData persistentLocationData = new PersistentLocationData();
                // Locations without an IsUnlocked field keep the default false. Restore checks the
                // same field, so that default is never written back.
                if (allLocations[i].FieldExists("IsUnlocked"))
                    persistentLocationData.isUnlocked = DialogueLua.GetLocationField(locationName, "IsUnlocked").AsBool;
                _persistentLocationDataBackupDict.Add(locationName, persistentLocationData);
            }
        }

        void BackupPersistentVariableData()
        {
            PersistentVariableData persistentVariableData = new PersistentVariableData();
            // Only PlayingTime survives the revert. GameStartTime and the last-saved scene and
            // position variables go back to their defaults.
            persistentVariableData.playingTime = DialogueLua.GetVariable("PlayingTime").AsFloat;
            _persistentVariableBackup = persistentVariableData;
        }

        private void RestorePersistentData()
        {
            RestorePersistantActorData();
            RestorePersistantQuestData();
            RestorePersistantLocationData();
            RestorePersistantVariableData();
        }

        void RestorePersistantActorData()
        {
            Debug.Log("RestorePersistantActorData");
            var allActors = DialogueManager.MasterDatabase.actors;
            for (var i = 0; i < allActors.Count; i++)
            {
                Debug.LogFormat("{0} : {1}", i, allActors[i].Name);
                // Indexes by actor Name, so any actor that was absent at backup time throws
                // KeyNotFoundException.
                DialogueLua.SetActorField(allActors[i].Name, "CharInfoID", _persistentActorDataBackupDict[allActors[i].Name].charInfoID);
            }
        }

        void RestorePersistantQuestData()
        {
            Debug.Log("RestorePersistantQuestData");
            var allQuests = DialogueManager.MasterDatabase.items;
            for (var i = 0; i < allQuests.Count; i++)
            {
                Debug.LogFormat("{0} : {1}", i, allQuests[i].Name);
                var questName = allQuests[i].Name;
                // Writes the three backed-up values back under the same field names they were read
                // from.
                DialogueLua.SetQuestField(questName, "IsEventUnlocked", _persistentQuestDataBackupDict[questName].isEventUnlocked);
                DialogueLua.SetQuestField(questName, "IsCompletedAtLeastOnce", _persistentQuestDataBackupDict[questName].isCompletedAtLeastOnce);
                DialogueLua.SetQuestField(questName, "EntryCompletedAtLeastOnceList", _persistentQuestDataBackupDict[questName].entryCompletedAtLeastOnceList);
            }
        }

        void RestorePersistantLocationData()
        {
            var allLocations = DialogueManager.MasterDatabase.locations;
            for (var i = 0; i < allLocations.Count; i++)
            {
                Debug.LogFormat("{0} : {1}", i, allLocations[i].Name);
                if (allLocations[i].FieldExists("IsUnlocked"))
                    DialogueLua.SetLocationField(allLocations[i].Name, "IsUnlocked", _persistentLocationDataBackupDict[allLocations[i].Name].isUnlocked);
            }
        }

        void RestorePersistantVariableData()
        {
            // Restores the accumulated total, for example 560 seconds, over whatever the reverted
            // default holds.
            DialogueLua.SetVariable("PlayingTime", _persistentVariableBackup.playingTime);
        }

        private void OnEndingSceneStartEvent(EndingSceneStartEvent data)
        {
            GDEGame_SaveDataData gdeSaveData = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
            // The counter goes up by one, for example from 2 to 3. It is saved to GDE before the
            // dialogue reload, so the new count is stored even though the dialogue state is
            // reverted.
            gdeSaveData.endingCount++;

            GDEDataManager.Save();

            ReloadGameDataKeepingPersistentData();
        }

        private void SavePlayerPosition()
        {
            // Copies the current scene name into the last-saved variable whether or not a player
            // exists. The position is stored only when an object tagged Player is found.
            var sceneName = DialogueLua.GetVariable("CurSceneName").AsString;
            DialogueLua.SetVariable("LastSavedSceneName", sceneName);
            if (GameObject.FindWithTag("Player"))
                DialogueLua.SetVariable("LastSavedPlayerPosition", MMTools.Player.IsoObject.Position);
        }

        private void SavePlayingTime()
        {
            float gameStartTime;

            gameStartTime = DialogueLua.GetVariable("GameStartTime").AsFloat;

            // Adds the time since the last baseline to the running total. For example, with
            // GameStartTime 100, current time 160 and PlayingTime 500, the total becomes 560.
            float plusPlayingTime = Time.realtimeSinceStartup - gameStartTime;
            var prevPlayingTime = DialogueLua.GetVariable("PlayingTime").AsFloat;
            Debug.Log("PlayingTime : " + prevPlayingTime);
            var nextPlayingTime = prevPlayingTime + plusPlayingTime;
            Debug.Log("nextPlayingTime : " + nextPlayingTime);
            DialogueLua.SetVariable("PlayingTime", nextPlayingTime);

            // Moves the baseline to now, so that the next save adds only the time since this one
            // instead of counting the same span again.
            DialogueLua.SetVariable("GameStartTime", Time.realtimeSinceStartup);
        }

        /// <summary>
        /// Snapshot of the actor field kept across a database revert.
        /// </summary>
        struct PersistentActorData
        {
            public string charInfoID;
        }

        /// <summary>
        /// Snapshot of the three quest fields kept across a database revert. The entry list is kept
        /// as the raw Lua string.
        /// </summary>
        struct PersistentQuestData
        {
            public bool isEventUnlocked;
            public bool isCompletedAtLeastOnce;
            public string entryCompletedAtLeastOnceList;
        }

        /// <summary>
        /// Snapshot of a location's unlock flag. It is false when the location has no IsUnlocked
        /// field.
        /// </summary>
        struct PersistentLocationData
        {
            public bool isUnlocked;
        }

        /// <summary>
        /// Snapshot of the accumulated playing time in seconds.
        /// </summary>
        struct PersistentVariableData
        {
            public float playingTime;
        }

       
    }

    /// <summary>
    /// Carries DebugMode to ResetAllDataCommandHandler, which passes it on to ResetGDEDataCommand.
    /// </summary>
    public struct ResetAllDataCommand : IJSonSerializable
    {
        private  bool _DebugMode;
        
        public  bool DebugMode
        {
            get
            {
                return _DebugMode;
            }
            set
            {
                _DebugMode = value;
            }
        }
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            jsonData.Add("DebugMode", new uFrame.Json.JSONData(DebugMode));
            return jsonData.ToString();
        }

        public  void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            // When DebugMode is absent from the JSON, the current value is kept, which is false on
            // a new struct.
            if (jsonData["DebugMode"]!=null)
            {
                DebugMode = jsonData["DebugMode"].AsBool;
            }
        }
        
    }
    /// <summary>
    /// Carries no data: it serializes to an empty JSON object and deserializing leaves it
    /// unchanged.
    /// </summary>
    public struct SaveAllDataCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            
            return jsonData.ToString();
        }

        public void Deserialize(string json)
        {
        }

    }
    public struct LoadAllDataEvent : IJSonSerializable
    {
        private  LoadAllDataEventState _State;
        
        public  LoadAllDataEventState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            // The enum is stored as its integer value and cast back on Deserialize, so reordering
            // the enum members changes what stored numbers mean.
            jsonData.Add("State", new uFrame.Json.JSONData((int)State));
            return jsonData.ToString();
        }

        public  void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            State = (LoadAllDataEventState)jsonData["State"].AsInt;
        }
        
    }
    public struct LoadAllDataCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            
            return jsonData.ToString();
        }

        public void Deserialize(string json)
        {
        }

    }

    /// <summary>
    /// Published by ResetGDEDataCommandHandler with State Reset once the GDE clear and restore are
    /// done.
    /// </summary>
    public struct ResetGDEDataEvent : IJSonSerializable
    {
        private  ResetGDEDataEventState _State;
        
        public  ResetGDEDataEventState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            jsonData.Add("State", new uFrame.Json.JSONData((int)State));
            return jsonData.ToString();
        }

        public  void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            State = (ResetGDEDataEventState)jsonData["State"].AsInt;
        }
        
    }
    /// <summary>
    /// Published after levels, by SaveAllDataCommandHandler and by the conversation filter. It has
    /// no fields.
    /// </summary>
    public struct SaveGameDataCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            
            return jsonData.ToString();
        }

        public void Deserialize(string json)
        {
        }

    }
    
    
    /// <summary>
    /// Published Ready and Completed around loading. ReloadGameDataKeepingPersistentData publishes
    /// Completed alone.
    /// </summary>
    public struct LoadGameDataEvent : IJSonSerializable
    {
        private  LoadGameDataEventState _State;
        
        public  LoadGameDataEventState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            jsonData.Add("State", new uFrame.Json.JSONData((int)State));
            return jsonData.ToString();
        }

        public  void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            State = (LoadGameDataEventState)jsonData["State"].AsInt;
        }
        
    }
    
    /// <summary>
    /// Brackets the aggregate reset with Ready and Completed, using the same integer encoding for
    /// State.
    /// </summary>
    public struct ResetAllDataEvent : IJSonSerializable
    {
        private  ResetAllDataEventState _State;
        
        public  ResetAllDataEventState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            jsonData.Add("State", new uFrame.Json.JSONData((int)State));
            return jsonData.ToString();
        }

        public  void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            State = (ResetAllDataEventState)jsonData["State"].AsInt;
        }
        
    }
    /// <summary>
    /// Published by LoadAllDataCommandHandler before LoadGameDataCommand. It has no fields.
    /// </summary>
    public struct LoadGDEDataCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            
            return jsonData.ToString();
        }

        public void Deserialize(string json)
        {
        }

    }
    public struct SaveGDEDataCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            
            return jsonData.ToString();
        }

        public void Deserialize(string json)
        {
        }

    }
    /// <summary>
    /// Holds the DebugMode passed from ResetAllDataCommand, with the same missing-key handling as
    /// that command.
    /// </summary>
    public struct ResetGDEDataCommand : IJSonSerializable
    {
        private  bool _DebugMode;
        
        public  bool DebugMode
        {
            get
            {
                return _DebugMode;
            }
            set
            {
                _DebugMode = value;
            }
        }
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            jsonData.Add("DebugMode", new uFrame.Json.JSONData(DebugMode));
            return jsonData.ToString();
        }

        public  void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            // A missing DebugMode key leaves the value unchanged.
            if (jsonData["DebugMode"]!=null)
            {
                DebugMode = jsonData["DebugMode"].AsBool;
            }
        }
        
    }
    public struct LoadGameDataCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            
            return jsonData.ToString();
        }

        public void Deserialize(string json)
        {
        }

    }
    /// <summary>
    /// Published once, with State Completed, after the Dialogue database is reverted and the prefs
    /// key is removed.
    /// </summary>
    public struct ResetGameDataEvent : IJSonSerializable
    {
        private  ResetGameDataEventState _State;
        
        public  ResetGameDataEventState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            jsonData.Add("State", new uFrame.Json.JSONData((int)State));
            return jsonData.ToString();
        }

        public  void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            State = (ResetGameDataEventState)jsonData["State"].AsInt;
        }
        
    }
    
    /// <summary>
    /// Published Ready before GDEDataManager.Save and Completed after SaveGameDataCommand is
    /// published.
    /// </summary>
    public struct SaveAllDataEvent : IJSonSerializable
    {
        private  SaveAllDataEventState _State;
        
        public  SaveAllDataEventState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            jsonData.Add("State", new uFrame.Json.JSONData((int)State));
            return jsonData.ToString();
        }

        public  void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            State = (SaveAllDataEventState)jsonData["State"].AsInt;
        }
        
    }
    public struct SaveGameDataEvent : IJSonSerializable
    {
        private  SaveGameDataEventState _State;
        
        public  SaveGameDataEventState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            jsonData.Add("State", new uFrame.Json.JSONData((int)State));
            return jsonData.ToString();
        }

        public  void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            State = (SaveGameDataEventState)jsonData["State"].AsInt;
        }
        
    }
    /// <summary>
    /// Triggers the database revert and deletion of the prefs key. It has no fields.
    /// </summary>
    public struct ResetGameDataCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jsonData = new uFrame.Json.JSONClass();

            
            return jsonData.ToString();
        }

        public void Deserialize(string json)
        {
        }

    }
    /// <summary>
    /// Base class for system loaders.
    /// </summary>
    public class SaveSystemLoaderBase : SystemLoader
    {
        public SaveSystemLoaderBase () {

        }
        public override void Load()
        {
        
        }

    }

    /// <summary>
    /// Represents a system loader.
    /// </summary>
    public class SaveSystemLoader : SaveSystemLoaderBase
    {
        public SaveSystemLoader()
        {
        
        }
        /// <summary>
        /// Only forwards to the base Load, whose body is empty.
        /// </summary>
        public override void Load()
        {
            base.Load();
        }

    }
    
}
