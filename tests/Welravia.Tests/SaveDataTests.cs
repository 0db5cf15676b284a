/*
 * Checks that the game's story state survives saving, loading, resetting, reaching the ending and
 * moving between game versions. The story lives in the Dialogue System's Lua variables, quest
 * states and actor or location fields. Other persisted data lives in GameDataEditor (GDE) records.
 * Saving writes the dialogue data as one string under GameDataService.OP_KEY_DS_DATA in
 * ObscuredPrefs. Each test boots, runs one engine step and then drives the flow by publishing
 * commands or events through TestKit. Re-reading GDE after GDEDataManager.Init proves that a value
 * came from storage rather than from memory.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using NewCore;
using VoxelBusters.NativePlugins;
using Welravia.Example;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class SaveDataTests
    {
        [Fact]
        public void SaveThenLoadRestoresTheStoryAndResetStartsANewGameKeepingTheUserInfo()
        {
            Program.Boot();
            EngineLoop.Step();
            // A save is expected to show exactly one save message, so the recorder doubles as a
            // save counter.
            var saveMessages = TestKit.Record<ShowSaveMessageCommand>();
            DialogueLua.SetVariable("Chapter", 3);
            QuestLog.SetQuestState("Quest_1", QuestState.Active);
            DialogueLua.SetActorField("Jekyll", "IsUnlocked", true);
            DialogueLua.SetLocationField("LevelGroup_Soho", "IsUnlocked", true);
            // A new GDE data wrapper over the SaveData key writes straight into the shared GDE
            // data, so the assignment needs no other reference kept.
            new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData).endingCount = 2;

            TestKit.Publish(new SaveAllDataCommand());
            Assert.Single(saveMessages);
            // The saved dialogue data is a text blob, so checking for the quest name is enough to
            // show quest state went into it.
            Assert.Contains("Quest_1", ObscuredPrefs.GetString(GameDataService.OP_KEY_DS_DATA));

            // Each value the save captured is changed here, so the load has to restore every one
            // of them.
            DialogueLua.SetVariable("Chapter", 5);
            QuestLog.SetQuestState("Quest_1", QuestState.Success);
            DialogueLua.SetActorField("Jekyll", "IsUnlocked", false);
            DialogueLua.SetLocationField("LevelGroup_Soho", "IsUnlocked", false);
            TestKit.Publish(new LoadAllDataCommand());
            Assert.Equal(3, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.Equal(QuestState.Active, QuestLog.GetQuestState("Quest_1"));
            Assert.True(DialogueLua.GetActorField("Jekyll", "IsUnlocked").AsBool);
            Assert.True(DialogueLua.GetLocationField("LevelGroup_Soho", "IsUnlocked").AsBool);
            // Re-initialising GDE from Program.DataFile drops in-memory values, so an endingCount
            // of 2 afterwards must have come from the saved data.
            GDEDataManager.Init(Program.DataFile);
            Assert.Equal(2, new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData).endingCount);

            // Set just before the reset to show that user info survives it while game progress
            // does not.
            new GDEUser_InfoData(GDEItemKeys.User_Info_User).version = "2.6.1";
            TestKit.Publish(new ResetAllDataCommand());
            // After the reset, Chapter is back to 1 and the quest is unassigned. The dialogue save
            // key is deleted, and after a GDE reload endingCount is 0 while the user's version
            // stays.
            Assert.Equal(1, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Quest_1"));
            Assert.False(ObscuredPrefs.HasKey(GameDataService.OP_KEY_DS_DATA));
            GDEDataManager.Init(Program.DataFile);
            Assert.Equal(0, new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData).endingCount);
            Assert.Equal("2.6.1", new GDEUser_InfoData(GDEItemKeys.User_Info_User).version);
        }

        [Fact]
        public void TheGameSavesAtLevelStartOutsideAdditionalQuestsAndTheEndingKeepsOnlyThePersistentData()
        {
            Program.Boot();
            EngineLoop.Step();
            var saves = TestKit.Record<ShowSaveMessageCommand>();
            // The level-start save is tested from the LevelLoaded status that precedes a level
            // start.
            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.LevelLoaded });
            DialogueLua.SetVariable("CurAdditionalQuestEventMainName", "Quest_30");
            // While an additional-quest name is set, the end of a level start saves nothing.
            // Clearing it to an empty string lets the next level-start end save once.
            TestKit.Publish(new LevelStartReadyEvent { State = LevelStartReadyEventState.End });
            Assert.Empty(saves);
            DialogueLua.SetVariable("CurAdditionalQuestEventMainName", "");
            TestKit.Publish(new LevelStartReadyEvent { State = LevelStartReadyEventState.End });
            Assert.Single(saves);

            DialogueLua.SetVariable("Chapter", 4);
            DialogueLua.SetVariable("PlayingTime", 120);
            DialogueLua.SetQuestField("Quest_1", "IsCompletedAtLeastOnce", true);
            QuestLog.SetQuestState("Quest_1", QuestState.Success);
            DialogueLua.SetLocationField("LevelGroup_Soho", "IsUnlocked", true);
            // Reaching the ending resets the story (Chapter to 1, quest unassigned). Playing time,
            // the quest's IsCompletedAtLeastOnce flag, unlocked locations and one counted ending
            // carry over.
            TestKit.Publish(new EndingSceneStartEvent());
            Assert.Equal(1, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(120, DialogueLua.GetVariable("PlayingTime").AsInt);
            Assert.True(DialogueLua.GetQuestField("Quest_1", "IsCompletedAtLeastOnce").AsBool);
            Assert.True(DialogueLua.GetLocationField("LevelGroup_Soho", "IsUnlocked").AsBool);
            Assert.Equal(1, new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData).endingCount);
            // The kept flag is written into the saved Lua text as a quoted True assignment on the
            // quest's Item entry.
            Assert.Contains("Item[\"Quest_1\"].IsCompletedAtLeastOnce=\"True\"", ObscuredPrefs.GetString(GameDataService.OP_KEY_DS_DATA));
        }

        [Fact]
        public void ARestoredSaveOfAnOlderVersionRunsItsPatchStepsAndSavesTheNewVersion()
        {
            Program.Boot();
            EngineLoop.Step();
            // The cloud copy claims version 2.6.0 and names its variables with the IAP wording.
            // Restoring must rename them to the Additional wording.
            NPBinding.CloudServices.SetString(CloudServiceUIController.KEY_GDE_DATA,
                MiniJson.Serialize(new Dictionary<string, object> { { "User", new Dictionary<string, object> { { "version", "2.6.0" } } } }));
            NPBinding.CloudServices.SetString(CloudServiceUIController.KEY_GAME_DATA,
                "Variable={[\"Chapter\"]=2, [\"CurIAPQuestEventMainName\"]=\"Quest_30\", [\"SceneNameJustBeforeIAPQuestEvent\"]=\"Level_UttersonsMansion\", [\"LastQuestMainNameJustBeforeIAPQuestEvent\"]=\"Quest_1\"}; ");

            // The view model is resolved from the uFrame container by its registered name.
            uFrameKernel.Container.Resolve<CloudServiceUIViewModel>("CloudServiceUI").ExecuteRestoreFromCloud();

            Assert.Equal(2, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.Equal("Quest_30", DialogueLua.GetVariable("CurAdditionalQuestEventMainName").AsString);
            Assert.Equal("Level_UttersonsMansion", DialogueLua.GetVariable("SceneNameJustBeforeAdditionalQuestEvent").AsString);
            Assert.Equal("Quest_1", DialogueLua.GetVariable("LastQuestMainNameJustBeforeAdditionalQuestEvent").AsString);
            var userInfo = new GDEUser_InfoData(GDEItemKeys.User_Info_User);
            // After patching, prevVersion holds the restored version, version is the running
            // game's version and shouldPatch is cleared.
            Assert.Equal("2.6.0", userInfo.prevVersion);
            Assert.Equal(MMTools.GetGameVersion(), userInfo.version);
            Assert.False(userInfo.shouldPatch);
            // The patched state is saved locally right away, so the stored dialogue data already
            // uses the new variable name.
            Assert.Contains("CurAdditionalQuestEventMainName", ObscuredPrefs.GetString(GameDataService.OP_KEY_DS_DATA));
        }

        [Fact]
        public void ASaveOfAnOlderVersionIsPatchedWhenTheGameStartsAgain()
        {
            Program.Boot();
            EngineLoop.Step();
            // What the older version left on the device: its version and a story saved under its variable names.
            new GDEUser_InfoData(GDEItemKeys.User_Info_User).version = "2.6.0";
            // Persists the old version string so the restart reads it back from storage.
            GDEDataManager.Save();
            ObscuredPrefs.SetString(GameDataService.OP_KEY_DS_DATA, "Variable={[\"CurIAPQuestEventMainName\"]=\"Quest_30\"}; ");

            // A restart without wiping storage is where the version check and the patch run.
            Program.Boot(restart: true);
            Assert.Equal("Quest_30", DialogueLua.GetVariable("CurAdditionalQuestEventMainName").AsString);
            var userInfo = new GDEUser_InfoData(GDEItemKeys.User_Info_User);
            // One tuple assertion checks all three user-info fields together.
            Assert.Equal(("2.6.0", MMTools.GetGameVersion(), false), (userInfo.prevVersion, userInfo.version, userInfo.shouldPatch));
        }
    }
}
