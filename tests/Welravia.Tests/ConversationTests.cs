/*
 * Runs dialogue-driven game logic end to end. It covers the game's registered Lua functions,
 * finding and starting quest and direction conversations from a trigger, gossip barks, action
 * conversations, quest refreshes, sequence triggers, and a new game's first quest played back to
 * the main menu. Most tests boot through the local Boot helper, record the command or event types
 * they watch, publish commands, and then read back Lua variables, quest states and manager
 * properties.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.TextMeshPro;
using uFrame.Kernel;
using UnityEngine;
using Welravia.Example;
using Xunit;
using static Welravia.Tests.TestKit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class ConversationTests
    {
        /// <summary>
        /// FindValidConversationCommand writes the chosen ConversationInfo back into its sender, so
        /// this bare trigger is how the tests read the choice.
        /// </summary>
        private class Trigger : IConversationTrigger
        {
            public ConversationInfo ConversationInfo { get; set; }
        }

        /// <summary>
        /// Boots, runs one frame, then resolves the conversation manager registered under the
        /// ConversationManager identifier.
        /// </summary>
        private static ConversationManagerViewModel Boot()
        {
            Program.Boot();
            EngineLoop.Step();
            return uFrameKernel.Container.Resolve<ConversationManagerViewModel>("ConversationManager");
        }

        [Fact]
        public void NewGamesFirstQuestPlayedToItsEndFillsTheJournalAndTheStoryReturnsToTheMenu()
        {
            TestKit.StartNewGame();
            var questJournal = Object.FindObjectOfType<QuestJournalUIView>().QuestJournal;

            // The quest is started through a sequence string, and the engine runs 1.5 seconds of
            // game time before the conversation is read through.
            DialogueManager.PlaySequence("StartEvent(Quest/Poole)");
            EngineLoop.RunFor(1.5f);
            ReadToTheEnd();
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);
            // Single twice: exactly one journal item holding exactly one info entry, and that
            // entry is unlocked.
            Assert.True(questJournal.ItemCollection.Single().InfoCollection.Single().IsUnlocked);

            DialogueManager.PlaySequence("GoToMainMenu()");
            // RunUntil gives up after 20 seconds and returns false; the loaded scenes must be
            // exactly MainMenuScene, so the level's scenes must have unloaded.
            Assert.True(EngineLoop.RunUntil(() => TestKit.LoadedScenes.SequenceEqual(new[] { "MainMenuScene" }), 20f));
            EngineLoop.Step();
            Assert.True(Object.FindObjectOfType<MenuScreenView>().IsBound);
        }

        [Fact]
        public void LuaCallsTheRegisteredFunctionsThatChangeFieldsAndPublishCommands()
        {
            Boot();
            var messages = TestKit.Record<EnqueueGameMessageCommand>();
            var illusts = TestKit.Record<UnlockIllustCommand>();
            var tutorials = TestKit.Record<AddActionToNormalStatusActionCommand>();

            // One Lua chunk calls each registered function in turn, and the asserts check one
            // effect of each; the two AddActionToNormalStatusAction records arrive in call order,
            // ShowTutorial before UnlockIAPQuestEvent.
            Lua.Run("SetChapter(2); SetFellow(\"Jekyll\", true); SetCharacterUnlocked(\"Jekyll\", true); " +
                    "SetObjStatus(\"Character\", \"Poole\", \"Status_2\"); SetLevelGroupUnlocked(\"Soho\", true); " +
                    "UnlockIllust(\"Illust_1\"); ShowTutorial(\"Map\"); UnlockIAPQuestEvent(\"Quest_30\"); SetEquip(\"Jekyll\", 1, true)");

            Assert.True(DialogueLua.GetVariable("IsChapterChanged").AsBool);
            Assert.True(Lua.IsTrue("IsFellowAndUnlocked(\"Jekyll\") and IsPlayerCharacterType(\"Utterson\") and IsEventUnassigned(\"Quest_1\") and not IsOnQuest() and IsFieldAdsAvailable()"));
            Assert.Equal("Status_2", DialogueLua.GetActorField("Poole", "Status").AsString);
            Assert.True(DialogueLua.GetLocationField("LevelGroup_Soho", "IsUnlocked").AsBool);
            // Of all these calls only SetLevelGroupUnlocked may queue a game message, of type
            // LevelGroup; Single fails if any other call queues one too.
            Assert.Equal(GameMessageType.LevelGroup, messages.Single().MessageInfo.MessageType);
            Assert.Equal("Illust_1", illusts.Single().IllustID);
            Assert.Equal(NormalStatusActionType.Tutorial, tutorials[0].NormalStatusActionInfo.NormalStatusActionType);
            Assert.True(DialogueLua.GetQuestField("Quest_30", "IsEventUnlocked").AsBool);
            Assert.Equal(NormalStatusActionType.IAPQuestOpen, tutorials[1].NormalStatusActionInfo.NormalStatusActionType);
            // SetEquip with slot 1 sets the actor field Item_1 on Jekyll.
            Assert.True(DialogueLua.GetActorField("Jekyll", "Item_1").AsBool);
        }

        [Fact]
        public void ATriggerGetsTheValidConversationAndAFirstQuestEntryShowsTheQuestPopupBeforeItStarts()
        {
            var conversationManager = Boot();
            var popups = TestKit.Record<ShowQuestPopupUICommand>();
            // With Direction_1 marked succeeded, the Lua check confirms that Quest_1_1's condition
            // holds and Quest_1_2's does not.
            QuestLog.SetQuestState("Direction_1", QuestState.Success);
            var trigger = new Trigger();
            Assert.True(Lua.IsTrue("CheckQuestEventCondition(\"Quest_1_1\") and not CheckEventCondition(\"Quest_1_2\")"));

            // The list is comma-separated; Direction/Jekyll is passed over and Quest/Poole is
            // chosen, starting at entry 1 with Quest_1_1 as its event.
            TestKit.Publish(new FindValidConversationCommand { AvailableConversationList = "Direction/Jekyll,Quest/Poole", Sender = trigger });
            Assert.Equal("Quest/Poole", trigger.ConversationInfo.Name);
            Assert.Equal(1, trigger.ConversationInfo.StartDialogueEntryID);
            Assert.Equal("Quest_1_1", trigger.ConversationInfo.EventDetailInfo.FullName);

            // Without NoPopup the start stops at a quest popup, and no conversation runs until the
            // popup's OkCallback is invoked.
            TestKit.Publish(new StartEventCommand { ConversationInfo = trigger.ConversationInfo });
            Assert.False(DialogueManager.IsConversationActive);
            Assert.Equal("Quest_1_1", popups.Single().QuestInfo.FullName);

            // Confirming starts the conversation, puts the game in Event status, makes Quest_1
            // active and keeps the very same ConversationInfo instance as the current one.
            popups.Single().OkCallback.Invoke();
            Assert.True(DialogueManager.IsConversationActive);
            Assert.Equal("Quest/Poole", DialogueManager.LastConversationStarted);
            Assert.Equal(GameStatus.Event, MMTools.GameManager.GameStatus);
            Assert.Equal(QuestState.Active, QuestLog.GetQuestState("Quest_1"));
            Assert.Same(trigger.ConversationInfo, conversationManager.CurConversationInfo);
        }

        [Fact]
        public void GossipBarksItsLinesInTurnOnlyInNormalStatusAndAnActionConversationRunsItsScript()
        {
            Boot();
            var bark = new GameObject("Poole").AddComponent<TextMeshProBarkUI>();
            // A sequential history keeps its place across calls, so each gossip shows the next
            // line.
            var history = new BarkHistory(BarkOrder.Sequential);
            // In Popup status the gossip command is ignored and the bark does not play.
            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            TestKit.Publish(new StartNPCGossipCommand("GossipTouch/Poole", bark.transform, history));
            Assert.False(bark.IsPlaying);

            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            TestKit.Publish(new StartNPCGossipCommand("GossipTouch/Poole", bark.transform, history));
            Assert.Equal("Good day, sir.", bark.textMeshProUGUI.text);
            // The second gossip, three seconds of engine time later, shows the next line in order.
            EngineLoop.RunFor(3f);
            TestKit.Publish(new StartNPCGossipCommand("GossipTouch/Poole", bark.transform, history));
            Assert.Equal("Fine weather.", bark.textMeshProUGUI.text);

            // Read through to its end, the action conversation runs its script, which sets the
            // Portal_Door actor's IsUnlocked field.
            TestKit.Publish(new StartActionConversationCommand { ConversationInfo = new ConversationInfo("Action/Door") });
            ReadToTheEnd();
            Assert.True(DialogueLua.GetActorField("Portal_Door", "IsUnlocked").AsBool);
        }

        [Fact]
        public void AQuestConversationRunToItsEndPublishesItsStatesAndReturnsTheGameToNormal()
        {
            var conversationManager = Boot();
            var states = TestKit.Record<ConversationEvent>();
            var ready = TestKit.Record<InGameStartReadyEvent>();
            var journal = TestKit.Record<UnlockQuestJournalItemInfoCommand>();
            var achievements = TestKit.Record<UnlockWelraviaAchievementCommand>();
            var trigger = new Trigger();
            TestKit.Publish(new FindValidConversationCommand { AvailableConversationList = "Quest/Poole", Sender = trigger });

            TestKit.Publish(new StartEventCommand { ConversationInfo = trigger.ConversationInfo, NoPopup = true });
            ReadToTheEnd();

            // Assert.Equal on sequences checks order too: the conversation events come as Start,
            // CompleteEvent, End, Save, PostEnd, and the ready events as Start then End.
            Assert.Equal(new[] { ConversationEventState.Start, ConversationEventState.CompleteEvent, ConversationEventState.End, ConversationEventState.Save, ConversationEventState.PostEnd },
                states.Select(s => s.State));
            Assert.Equal(new[] { InGameStartReadyEventState.Start, InGameStartReadyEventState.End }, ready.Select(r => r.State));
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);
            // The quest's run also sets MetPoole, unlocks the letter's journal info and sends the
            // BeginningOfStory achievement; the current conversation info is cleared at the end.
            Assert.True(DialogueLua.GetVariable("MetPoole").AsBool);
            Assert.Equal("QuestJournalItemInfo_Letter", journal.Single().ItemInfoGDEKey);
            Assert.Equal("BeginningOfStory", achievements.Single().AchievementName);
            Assert.Null(conversationManager.CurConversationInfo);
        }

        [Fact]
        public void AQuestEntryEndingLeavesTheQuestOnAndARefreshSetsItFromTheGivenQuest()
        {
            var conversationManager = Boot();
            var questManager = conversationManager.QuestManager;
            var trigger = new Trigger();
            TestKit.Publish(new FindValidConversationCommand { AvailableConversationList = "Quest/Poole", Sender = trigger });
            TestKit.Publish(new StartEventCommand { ConversationInfo = trigger.ConversationInfo, NoPopup = true });
            ReadToTheEnd();

            // The quest stays on after its entry ends, and its current info is the quest's _0
            // name, not the entry just played.
            Assert.True(questManager.IsOnQuest);
            Assert.Equal("Quest_1_0", questManager.CurQuestInfo.FullName);
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Quest_1", 1));
            Assert.Equal("Quest_1_1", DialogueLua.GetVariable("LastSavedQuestFullName").AsString);
            // Finding again from the same trigger now picks the next entry, Quest_1_2.
            TestKit.Publish(new FindValidConversationCommand { AvailableConversationList = "Quest/Poole", Sender = trigger });
            Assert.Equal("Quest_1_2", trigger.ConversationInfo.EventDetailInfo.FullName);

            // A refresh naming an event of another quest clears CurQuestInfo, and one naming
            // Quest_1_1 sets it back to Quest_1_0, so the result depends on the quest in the
            // argument.
            TestKit.Publish(new RefreshQuestCommand { Argument = new EventDetailInfo("Quest_2_1") });
            Assert.Null(questManager.CurQuestInfo);
            TestKit.Publish(new RefreshQuestCommand { Argument = new EventDetailInfo("Quest_1_1") });
            Assert.Equal("Quest_1_0", questManager.CurQuestInfo.FullName);
        }

        [Fact]
        public void ADirectionEndsWhenItsLastEntryEndsAndTheGameManagerDropsARemovedObject()
        {
            var conversationManager = Boot();
            var trigger = new Trigger();
            TestKit.Publish(new FindValidConversationCommand { AvailableConversationList = "Direction/Jekyll", Sender = trigger });
            TestKit.Publish(new StartEventCommand { ConversationInfo = trigger.ConversationInfo });
            // A direction begins right after the publish with no popup to confirm, unlike the
            // quest started the same way above.
            Assert.True(conversationManager.DirectionManager.IsOnDirection);
            ReadToTheEnd();
            // Reading to its last entry ends the direction: its info is cleared, Direction_1
            // succeeds and that entry's full name is saved.
            Assert.Null(conversationManager.DirectionManager.CurDirectionInfo);
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Direction_1"));
            Assert.Equal("Direction_1_1", DialogueLua.GetVariable("LastSavedDirectionFullName").AsString);

            var gameManager = MMTools.GameManager;
            var poole = new GameObject("Poole");
            // The object is added to the collection directly, and the remove command must take it
            // out again, leaving the collection empty.
            gameManager.CharacterCollection.Add(poole);
            TestKit.Publish(new RemoveItemInGameManagerCollectionCommand { CollectionType = CollectionType.Character, Item = poole });
            Assert.Empty(gameManager.CharacterCollection);
        }

        [Fact]
        public void ASequenceTriggerPlaysTheFirstSequenceOfItsLevelWhoseConditionHolds()
        {
            // BootToMenu returns the menu view; pressing its play button starts a level, and
            // RunUntilLevelStarted waits until a LevelStartReadyEvent is recorded.
            var menu = BootToMenu();
            var dates = TestKit.Record<SetNextQuestDateCommand>();
            var starts = TestKit.Record<LevelStartReadyEvent>();
            menu._playGameButton.onClick.Invoke();
            RunUntilLevelStarted(starts); // the level's start runs its triggers: none holds before Poole is met
            Assert.Empty(dates);

            PlayFirstQuest(); // the quest's end runs the level's triggers again
            // Once Poole is met, a trigger's condition holds and its sequence sets the next quest
            // date; Single means only one sequence set a date.
            Assert.Equal(new System.DateTime(1885, 10, 3), dates.Single().NextQuestDateTime);
        }
    }
}
