/*
 * Checks that an additional quest event can be unlocked, entered and left without losing the main
 * story's place. The test seeds quest states and Lua variables as if the player were mid-story at
 * the mansion. It then publishes the unlock, play and return commands in that order. After each
 * one it checks the Lua variables kept for the return, the quest states, and the recorded scene
 * transitions and quest-event events.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Welravia.Example;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class AdditionalQuestTests
    {
        [Fact]
        public void PlayingAnAdditionalQuestKeepsTheMainStoryAndReturningRestoresIt()
        {
            Program.Boot();
            EngineLoop.Step();
            // The recorders come after boot and one frame, so only the transitions and quest
            // events caused by the commands below are captured.
            var transitions = TestKit.Record<SceneTransitionCommand>();
            var questEvents = TestKit.Record<IAPQuestEventEvent>();
            QuestLog.SetQuestState("Quest_2", QuestState.Success);
            QuestLog.SetQuestEntryState("Quest_2", 1, QuestState.Success);
            DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_2");
            DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_2_1");
            DialogueLua.SetVariable("CurSceneName", "Level_JekyllsMansion");
            TestKit.Publish(new UnlockIAPQuestEventCommand { QuestMainName = "Quest_30" });
            Assert.True(DialogueLua.GetQuestField("Quest_30", "IsEventUnlocked").AsBool);

            // Playing the event stores the scene it leaves and a last quest name. That name is
            // Quest_1_2, not the Quest_2_1 set above, so it is not copied from
            // LastSavedQuestFullName. Quest_2 is also put back to Unassigned.
            TestKit.Publish(new PlayIAPQuestEventCommand { IAPQuestEventMainName = "Quest_30" });
            Assert.True(JHTools.IsOnAddtionalQuestEvent());
            Assert.Equal("Level_JekyllsMansion", DialogueLua.GetVariable("SceneNameJustBeforeAdditionalQuestEvent").AsString);
            Assert.Equal("Quest_1_2", DialogueLua.GetVariable("LastQuestFullNameJustBeforeAdditionalQuestEvent").AsString);
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Quest_2"));
            // Single means exactly one transition, to the event's scene with Jekyll as the player
            // character, and exactly one Start quest event.
            var toQuest = transitions.Single();
            Assert.Equal("Level_JekyllsLab", toQuest.LoadSceneName);
            Assert.Equal(FellowName.Jekyll, ((LevelSceneSettings)toQuest.SceneSettings).playerCharacterType);
            Assert.Equal(IAPQuestEventState.Start, questEvents.Single().State);

            // The current scene and player character are set to the event's values before
            // returning, so the return starts from the event's side.
            DialogueLua.SetVariable("CurSceneName", "Level_JekyllsLab");
            DialogueLua.SetActorField("Player", "CharacterType", "Jekyll");
            // Returning restores the last-quest names stored when the event began, sets the quest
            // date, and transitions back to the stored scene with Utterson. Last picks that second
            // transition and the End event.
            TestKit.Publish(new ReturnToMainStoryCommand());
            Assert.False(JHTools.IsOnAddtionalQuestEvent());
            Assert.Equal("Quest_1", DialogueLua.GetVariable("LastSavedQuestMainName").AsString);
            Assert.Equal("Quest_1_2", DialogueLua.GetVariable("LastSavedQuestFullName").AsString);
            Assert.Equal("10/5/1885", DialogueLua.GetVariable("CurQuestDate").AsString);
            var back = transitions.Last();
            Assert.Equal("Level_JekyllsMansion", back.LoadSceneName);
            Assert.Equal(FellowName.Utterson, ((LevelSceneSettings)back.SceneSettings).playerCharacterType);
            Assert.Equal(IAPQuestEventState.End, questEvents.Last().State);
        }
    }
}
