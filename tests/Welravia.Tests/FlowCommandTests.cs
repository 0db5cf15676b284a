/*
 * Runs flow commands as dialogue sequences through DialogueManager.PlaySequence and checks their
 * effects on scenes, game status, quest states, conversations, tutorials and the quest date. Tests
 * that need a loaded level call StartNewGame from the statically imported TestKit. The others call
 * Program.Boot, and step the engine once when they need the views. Effects are asserted only after
 * EngineLoop.Step or RunFor has advanced the loop.
 */
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welravia.Example;
using Xunit;
using static Welravia.Tests.TestKit;

namespace Welravia.Tests
{
    /// <summary>The flow sequencer commands not covered by SceneTransitionTests, PromotionTests and ConversationTests.</summary>
    [Collection("Engine")]
    public class FlowCommandTests
    {
        [Fact]
        public void ShowEndingLeavesTheLevelForTheEndingScene()
        {
            StartNewGame();
            var statuses = TestKit.Record<GameStatusChangedEvent>();

            DialogueManager.PlaySequence("ShowEnding()");
            // Ten seconds cover the transition: EndingScene is loaded, the level scene is gone,
            // and the first status change is to Ending.
            EngineLoop.RunFor(10f);
            Assert.Contains("EndingScene", LoadedScenes);
            Assert.DoesNotContain("Level_UttersonsMansion", LoadedScenes);
            Assert.Equal(GameStatus.Ending, statuses.First().Status);
        }

        [Fact]
        public void SetupEventEndingCompletesTheActiveEventsOfItsKindThroughTheDatabasesLua()
        {
            Program.Boot();
            // Quest_1 and Direction_1 are made active, so each ending command has a candidate of
            // its kind and one of the other kind.
            QuestLog.SetQuestState("Quest_1", QuestState.Active);
            QuestLog.SetQuestState("Direction_1", QuestState.Active);

            DialogueManager.PlaySequence("SetupQuestEventEnding()");
            EngineLoop.Step();
            // The quest ending completes Quest_1 and its first entry, and leaves the direction
            // event active.
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Quest_1", 1));
            Assert.Equal(QuestState.Active, QuestLog.GetQuestState("Direction_1"));

            DialogueManager.PlaySequence("SetupDirectionEventEnding()");
            EngineLoop.Step();
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Direction_1"));
            // Quest_2 was never active and stays Unassigned.
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Quest_2"));
        }

        [Fact]
        public void StartEventStartsTheConversationWithoutTheQuestPopup()
        {
            Program.Boot();
            EngineLoop.Step();
            var popups = TestKit.Record<ShowQuestPopupUICommand>();

            DialogueManager.PlaySequence("StartEvent(Quest/Poole)");
            EngineLoop.RunFor(1.5f);

            // StartEvent starts the named conversation and enters Event status without raising a
            // quest popup.
            Assert.Empty(popups);
            Assert.Equal("Quest/Poole", DialogueManager.LastConversationStarted);
            Assert.Equal(GameStatus.Event, GameManager.GameStatus);
            Assert.Equal("Sir, a man trampled a girl.", Object.FindObjectOfType<MMDialogueUI>().dialogue.npcSubtitle.line.text);
        }

        [Fact]
        public void ShowTutorialInAConversationOpensItsTutorialOnceThePlayerIsFree()
        {
            Program.Boot();
            EngineLoop.Step();
            var opens = TestKit.Record<OpenTutorialCommand>();
            DialogueManager.PlaySequence("StartEvent(Quest/Poole)");
            EngineLoop.RunFor(1.5f);

            DialogueManager.PlaySequence("ShowTutorial(Magnifier)");
            EngineLoop.RunFor(1f);
            // While the conversation runs, the tutorial isn't opened.
            Assert.Empty(opens);

            // Up to five lines are continued, stopping as soon as the conversation ends.
            for (int i = 0; i < 5 && DialogueManager.IsConversationActive; i++)
            {
                TestKit.Publish(new OnContinueDialogueCommand());
                EngineLoop.RunFor(1.5f);
            }
            Assert.Equal("Magnifier", opens.Single().Category);
        }

        [Fact]
        public void SetNextQuestDateAndChangeTimeShowTheElapsedTimeBetweenTheFades()
        {
            StartNewGame();
            var filters = TestKit.Record<CameraFilterCommand>();
            var messages = TestKit.Record<ShowTimeMessageCommand>();
            var start = DialogueLua.GetVariable("CurQuestDate").AsString;

            // SetNextQuestDate alone shows no message and leaves CurQuestDate unchanged.
            DialogueManager.PlaySequence("SetNextQuestDate(10/4/1885)");
            EngineLoop.Step();
            Assert.Empty(messages);
            Assert.Equal(start, DialogueLua.GetVariable("CurQuestDate").AsString);

            DialogueManager.PlaySequence("ChangeTime(10/10/1885)");
            EngineLoop.RunFor(2f);
            // ChangeTime fades to black, shows one time message and stores the new date.
            Assert.Equal(Color.black, filters.Single().Color);
            Assert.Single(messages);
            // The expected string is built with ToShortDateString, so it follows the same culture
            // formatting as the stored date.
            Assert.Equal(new System.DateTime(1885, 10, 10).ToShortDateString(), DialogueLua.GetVariable("CurQuestDate").AsString);
            EngineLoop.RunFor(6f);
            // After six more seconds, the last filter command is the fade back to gray.
            Assert.Equal(Color.gray, filters.Last().Color);
        }
    }
}
