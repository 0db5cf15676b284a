using System;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.DialugeSystem;
using HedgehogTeam.EasyTouch;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class MinigameTests : IDisposable
    {
        private readonly List<string> _errors = new List<string>();

        public MinigameTests() { Debug.Logged += OnLog; }

        public void Dispose() { Debug.Logged -= OnLog; }

        private void OnLog(string message, LogType type)
        {
            if (type == LogType.Exception || type == LogType.Error) _errors.Add(message);
        }

        /// <summary>New game into the first level (its minigame views, with the behaviour trees and settings their
        /// prefabs carry, are the host's: Program.MinigameViews; its player and field items are the start's world).</summary>
        private GameObject BootLevelUI()
        {
            TestKit.StartNewGame();
            return GameObject.Find("_GameSceneRoot");
        }

        private static T View<T>(GameObject root) where T : Component { return root.GetComponentInChildren<T>(); }

        private static Transform Find(Component view, string path) { return view.transform.Find("UIContainer/" + path); }

        private static void Click(Component view, string path) { Find(view, path).GetComponent<Button>().onClick.Invoke(); }

        /// <summary>The minigame's tree starts it, as the StartMiniGame task of its tree asset does.</summary>
        private static void StartMinigame(MinigameCategory category, int number, float timer = 0f, int goal = 0, string password = null)
        {
            var task = new StartMiniGame { gameCategory = category, minigameNumber = new SharedInt { Value = number },
                timer = new SharedFloat { Value = timer }, goal = new SharedInt { Value = goal }, password = new SharedString { Value = password } };
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(task, null));
        }

        /// <summary>No error was logged.</summary>
        private void AssertNoErrors()
        {
            Assert.True(_errors.Count == 0, string.Join("\n=====\n", _errors));
        }

        // The overlay and its tasks. A tap minigame: a timer, a goal counted up, a message; the tree's state
        // task ends Success on the goal, and Failure when the timer runs out.
        [Fact]
        public void MinigameOverlayCountsTheGoalAndTimesOut()
        {
            var root = BootLevelUI();
            var overlay = View<MinigameUIView>(root);
            var goalText = overlay.transform.Find("TimerPanel/GoalText").GetComponent<Text>();
            var timerText = overlay.transform.Find("TimerPanel/PnlTimer/Time").GetComponent<Text>();
            var starts = TestKit.Record<StartMinigameCommand>();
            var overs = TestKit.Record<MinigameOverEvent>();

            var tap = new StartTapMiniGame { gameCategory = MinigameCategory.Runaway, minigameNumber = new SharedInt { Value = 2 } };
            TaskRunner.Run(tap, null);
            Assert.Equal(2, starts.Single().MinigameNumber);
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new StartMinigameTimer { timeLimit = new SharedFloat { Value = 3f } }, null));
            Assert.Equal("0:03", timerText.text);
            TaskRunner.Run(new SetMinigameGoal { setType = MinigameGoalType.SetMaxCount, value = new SharedInt { Value = 2 } }, null);
            Assert.StartsWith("2", goalText.text);
            TaskRunner.Run(new MinigameMessage { message = new SharedString { Value = "MinigameMessage_34" } }, null);
            EngineLoop.RunFor(0.5f);
            Assert.Equal("Touch it again", overlay.transform.Find("Panel/TextBoundary/Text").GetComponent<TextMeshProUGUI>().text);

            // right moves: the goal is reached, the state task succeeds and the timer stops
            var state = new MinigameState();
            var result = new SharedBool();
            state.minigameResult = result;
            TaskRunner.Run(new SetMinigameGoal { setType = MinigameGoalType.GoalCountUp, value = new SharedInt { Value = 1 } }, null);
            Assert.Equal(TaskStatus.Running, StartState(state));
            TaskRunner.Run(new SetMinigameGoal { setType = MinigameGoalType.GoalCountUp, value = new SharedInt { Value = 1 } }, null);
            Assert.Null(goalText.text);
            TaskRunner.Run(new PublishMiniGameResult { result = MinigameResult.Success }, null);
            Assert.Equal(TaskStatus.Success, state.OnUpdate());
            Assert.True(result.Value);
            EngineLoop.RunFor(4f);
            Assert.Empty(overs);

            // the end: time runs out, the minigame is over and the state task fails
            TaskRunner.Run(new StartMinigameTimer { timeLimit = new SharedFloat { Value = 2f } }, null);
            Assert.Equal(TaskStatus.Failure, TaskRunner.Run(new MinigameState { minigameResult = new SharedBool() }, null, 5f));
            Assert.Single(overs);
            AssertNoErrors();
        }

        private static TaskStatus StartState(MinigameState state)
        {
            state.OnAwake();
            state.OnStart();
            return state.OnUpdate();
        }

        // A failed minigame fades the cameras out and in, runs the game's between-fade callback and the over
        // callback of the prepare command, after the prepare countdown.
        [Fact]
        public void PrepareCountsDownAndAFailFadesAndRestarts()
        {
            var root = BootLevelUI();
            var filters = TestKit.Record<UICameraFilterCommand>();
            var sounds = TestKit.Record<PlayUIEffectSoundCommand>();
            bool started = false, over = false, between = false;
            TestKit.Publish(new PrepareMinigameCommand { MinigameStartCallback = () => started = true, MinigameOverCallback = () => over = true });
            EngineLoop.RunFor(2.5f);
            Assert.False(started);
            EngineLoop.RunFor(1f);
            Assert.True(started);
            Assert.Equal("Minigame_ReadySound_04", sounds.Single().SoundName);

            MinigameUIView.CallbackBetweenFadeWhenMinigameFail = () => between = true;
            TaskRunner.Run(new MinigameFail(), null);
            EngineLoop.RunFor(1.6f);
            Assert.True(between);
            Assert.False(over);
            EngineLoop.RunFor(1.6f);
            Assert.True(over);
            Assert.Equal(new[] { Color.black, Color.gray }, filters.Select(f => f.Color));
            AssertNoErrors();
        }

        // Companion tasks keep the companion in Lua; the swipe check succeeds once swipes toward the goal fill it,
        // with or without its (optional) gauge image.
        [Fact]
        public void CompanionTasksAndSwipeCheck()
        {
            BootLevelUI();
            TaskRunner.Run(new SetCompanion { companionName = new SharedString { Value = "Poole" } }, null);
            Assert.Equal("Poole", DialogueLua.GetVariable("LastCompanionName").AsString);
            TaskRunner.Run(new SaveCompanionPosition { companionName = new SharedString { Value = "Poole" } }, null);
            Assert.Equal("(5.0, 0.0, 0.0)", DialogueLua.GetVariable("LastSavedCompanionPosition").AsString);
            TaskRunner.Run(new DismissCompanion(), null);
            Assert.Equal(string.Empty, DialogueLua.GetVariable("LastCompanionName").AsString);

            var fill = GameObject.CreatePlaceholder("SwipeGauge");
            var image = fill.AddComponent<Image>();
            var swipe = new CheckSwipe { goal = new SharedString { Value = "Up" }, image = fill };
            swipe.OnAwake();
            swipe.OnStart();
            EasyTouch.RaiseOverUIElement(new Gesture { startPosition = new Vector2(0, 0), position = new Vector2(0, -400), actionTime = 0.2f });
            Assert.Equal(0f, image.fillAmount);
            for (int i = 0; i < 2; i++)
                EasyTouch.RaiseOverUIElement(new Gesture { startPosition = new Vector2(0, 0), position = new Vector2(0, 720), actionTime = 0.2f });
            Assert.Equal(TaskStatus.Success, swipe.OnUpdate());
            swipe.OnEnd();

            var unseen = new CheckSwipe { goal = new SharedString { Value = "Up" }, image = new SharedGameObject() };
            unseen.OnAwake();
            unseen.OnStart();
            for (int i = 0; i < 2; i++)
                EasyTouch.RaiseOverUIElement(new Gesture { startPosition = new Vector2(0, 0), position = new Vector2(0, 720), actionTime = 0.2f });
            Assert.Equal(TaskStatus.Success, unseen.OnUpdate());
            unseen.OnEnd();
            AssertNoErrors();
        }

        // The conversation's tree starts the find-password game with its number and password; a hint item opens
        // its hint; the lock opens the lock popup; a wrong code fails, the right one wins.
        [Fact]
        public void FindPasswordHintLockWrongAndRightCode()
        {
            var root = BootLevelUI();
            var view = View<FindPasswordMinigameUIView>(root);
            var messages = TestKit.Record<MinigameMessageCommand>();
            var success = TestKit.Record<MinigameSuccessEvent>();
            StartMinigame(MinigameCategory.FindPassword, 1, password: "3964");
            Assert.True(Find(view, "PnlStartPopup").gameObject.activeSelf);
            Assert.Equal(1, DialogueLua.GetVariable("LastMinigameNumber").AsInt);
            Click(view, "PnlStartPopup/ButtonStart");
            Assert.False(Find(view, "PnlStartPopup").gameObject.activeSelf);

            TaskRunner.Run(new ShowFindPasswordPopup { isHintItem = new SharedBool { Value = true }, hintType = new SharedString { Value = "Memo" }, gdeKey = new SharedString { Value = "UttersonsMansion_Bible" } }, null);
            Assert.True(Find(view, "PnlPasswordHint/PnlMemo").gameObject.activeSelf);
            Find(view, "PnlPasswordHint").GetComponent<Button>().onClick.Invoke();
            Assert.False(Find(view, "PnlPasswordHint").gameObject.activeSelf);

            TaskRunner.Run(new ShowFindPasswordPopup { isHintItem = new SharedBool() }, null);
            Assert.True(Find(view, "PnlLockPopup").gameObject.activeSelf);
            Click(view, "PnlLockPopup/ButtonCheck");
            Assert.Equal("MinigameMessage_17", messages.Last().Message);
            Assert.Empty(success);

            foreach (var (digit, presses) in new[] { (1, 3), (2, 9), (3, 6), (4, 4) })
                for (int i = 0; i < presses; i++) Click(view, $"PnlLockPopup/ImageLock/ChangeNumberButtons/{digit}Plus");
            Click(view, "PnlLockPopup/ButtonCheck");
            Assert.Equal("MinigameMessage_14", messages.Last().Message);
            Assert.Single(success);
            Assert.Equal(0, DialogueLua.GetVariable("LastMinigameNumber").AsInt);
            EngineLoop.RunFor(4f);
            AssertNoErrors();
        }
    
        /// <summary>The trigger icon of an item of the level's field that the search game hides an answer in.</summary>
        private static Button FieldItem(string name)
        {
            return GameObject.Find("_GameSceneRoot/Field/Minigame/Item_" + name + "/TriggerIcon").GetComponent<Button>();
        }

        // The search game shows the items to find; tapping an answer's icon finds it, a wrong item gets a
        // message; the last one wins and finishes the game.
        [Fact]
        public void SearchItemFindsTheAnswersAndFinishes()
        {
            var root = BootLevelUI();
            var view = View<SearchItemMinigameUIView>(root);
            var icons = new[] { "Chair", "Fireplace", "Sofa", "BottomDrawer" }.Select(FieldItem).ToList();
            var messages = TestKit.Record<MinigameMessageCommand>();
            var success = TestKit.Record<MinigameSuccessEvent>();
            var finish = TestKit.Record<FinishMinigameCommand>();
            StartMinigame(MinigameCategory.SearchItem, 1, timer: 60f);
            Assert.True(Find(view, "PnlGuidePopup").gameObject.activeSelf);
            Assert.True(Find(view, "PnlSearchedItem/ImageItem4").gameObject.activeSelf);
            var manager = Find(view, "SearchItemMinigameManager").GetComponents<BehaviorTree>()[0];
            Assert.Equal(60f, manager.GetVariable("timer").GetValue());
            Click(view, "PnlGuidePopup/ButtonStart");
            Assert.False(Find(view, "PnlGuidePopup").gameObject.activeSelf);

            icons[0].onClick.Invoke();
            Assert.False(icons[0].transform.parent.gameObject.activeSelf);
            manager.SendEvent<object>("ItemTouch", GameObject.CreatePlaceholder("Item_Clock"));
            Assert.Equal("MinigameMessage_11", messages.Single().Message);

            foreach (var icon in icons.Skip(1))
            {
                EngineLoop.RunFor(1.2f);
                icon.onClick.Invoke();
            }
            Assert.Single(success);
            EngineLoop.RunFor(3.5f);
            Assert.Equal("MinigameMessage_54", messages.Last().Message);
            Assert.Single(finish);
            AssertNoErrors();
        }

        // The tap game counts down, starts its trees on the chosen level design; when time runs out the game is
        // over and prepared again with its retry message; the trees' success breaks the target and finishes it.
        [Fact]
        public void TouchGameTimesOutRetriesAndBreaksTheTarget()
        {
            var root = BootLevelUI();
            var view = View<TouchMinigameUIView>(root);
            var sounds = TestKit.Record<PlayUIEffectSoundCommand>();
            var messages = TestKit.Record<MinigameMessageCommand>();
            var finish = TestKit.Record<FinishMinigameCommand>();
            var status = TestKit.GameManager;
            var logic = view.transform.Find("UIContainer").GetComponents<BehaviorTree>().Single(t => t.Group == 1);
            TaskRunner.Run(new StartTapMiniGame { gameCategory = MinigameCategory.Touch, minigameNumber = new SharedInt { Value = 1 }, timer = new SharedFloat { Value = 5f } }, null);
            Assert.True(view.TouchMinigameUI.IsActive);
            Assert.Equal(GameStatus.Minigame, status.GameStatus);
            EngineLoop.RunFor(3.2f);
            Assert.Equal("Easy", logic.GetVariable("Level").GetValue());
            Assert.True(Find(view, "TouchGame/TouchGameButton/Button").GetComponent<Button>().interactable);

            EngineLoop.RunFor(6f);
            Assert.Equal(TaskStatus.Inactive, logic.ExecutionStatus);
            EngineLoop.RunFor(4f);
            Assert.Equal("MinigameMessage_34", messages.Single().Message);
            EngineLoop.RunFor(4f);

            TaskRunner.Run(new PublishMiniGameResult { result = MinigameResult.Success }, null);
            EngineLoop.RunFor(3.5f);
            Assert.Equal("Break_01", sounds.Last().SoundName);
            Assert.Single(finish);
            Assert.False(view.TouchMinigameUI.IsActive);
            AssertNoErrors();
        }
    
        /// <summary>A drag of a UI element, dropped where another one is on the screen.</summary>
        private static Gesture DropOn(Transform dragged, Transform target)
        {
            var camera = target.GetComponentInParent<Canvas>()?.worldCamera;
            var screen = camera != null ? camera.WorldToScreenPoint(target.position) : target.position;
            return new Gesture { pickedUIElement = dragged.gameObject, position = new Vector2(screen.x, screen.y) };
        }

        // The puzzle shows its guide, then the board; a wrong picture dropped on the question costs a try and the
        // pictures can be dragged again, the answer wins: the board burns away, the popup closes and the minigame finishes.
        [Fact]
        public void PuzzleWrongPictureCostsATryAndTheAnswerWins()
        {
            var root = BootLevelUI();
            var view = View<PuzzleMinigameUIView>(root);
            var sounds = TestKit.Record<PlayUIEffectSoundCommand>();
            var timers = TestKit.Record<SetMinigameTimerCommand>();
            var overs = TestKit.Record<MinigameOverEvent>();
            var finish = TestKit.Record<FinishMinigameCommand>();
            StartMinigame(MinigameCategory.Puzzle, 1, timer: 30f, goal: 2);
            Assert.True(view.PuzzleMinigameUI.IsActive);
            Assert.True(BasePlayer.ForceBlockControl);
            Click(view, "PnlGuidePopup/ButtonStart");
            Assert.True(Find(view, "GameBoard").gameObject.activeSelf);
            Assert.Equal(30f, timers.Single().Time);

            var question = Find(view, "GameBoard/ImageQuestion");
            var wrong = Find(view, "GameBoard/ImageWrong1");
            view.OnDragStart(DropOn(wrong, question));
            view.OnDragEnd(DropOn(wrong, question));
            EngineLoop.RunFor(3f);
            Assert.Equal("Fire_02", sounds.Last().SoundName);
            Assert.Empty(overs);
            var answer = Find(view, "GameBoard/ImageAnswer");
            Assert.True(answer.GetComponent<QuickDrag>().enabled);

            view.OnDragStart(DropOn(answer, question));
            view.OnDragEnd(DropOn(answer, question));
            Assert.Equal("Picking_04", sounds.Last().SoundName);
            EngineLoop.RunFor(6f);
            Assert.Single(finish);
            Assert.False(view.PuzzleMinigameUI.IsActive);
            Assert.False(BasePlayer.ForceBlockControl);
            AssertNoErrors();
        }

        // The drug recipe is shown (its message by the minigame number) and hidden; a right ingredient fills the
        // cylinder, a wrong one ends the game lost and it starts over; the full recipe in order wins.
        [Fact]
        public void MakeDrugWrongIngredientLosesAndTheRecipeWins()
        {
            var root = BootLevelUI();
            var view = View<MakeDrugMinigameUIView>(root);
            var messages = TestKit.Record<MinigameMessageCommand>();
            var overs = TestKit.Record<MinigameOverEvent>();
            var success = TestKit.Record<MinigameSuccessEvent>();
            var finish = TestKit.Record<FinishMinigameCommand>();
            var cylinder = Find(view, "PnlRecipeBoard/PnlCylinderBoard/ImageCylinder");
            Transform Ingredient(int i) => Find(view, "PnlRecipeBoard/PnlCylinderBoard/ImageIngredient" + i);
            void Drop(int i) { view.OnDragStart(DropOn(Ingredient(i), cylinder)); view.OnDragEnd(DropOn(Ingredient(i), cylinder)); EngineLoop.RunFor(3.2f); }

            StartMinigame(MinigameCategory.MakeDrug, 1, timer: 60f);
            Assert.True(Find(view, "StartGuidePopup").gameObject.activeSelf);
            Click(view, "StartGuidePopup/ButtonStart");
            Assert.Equal("MinigameMessage_52", messages.Last().Message);
            EngineLoop.RunFor(7f);
            Drop(1);
            Drop(7);
            Assert.Equal("MinigameMessage_51", overs.Single().MinigameMessageKey);
            EngineLoop.RunFor(6f);
            Assert.True(Find(view, "StartGuidePopup").gameObject.activeSelf);

            Click(view, "StartGuidePopup/ButtonStart");
            EngineLoop.RunFor(7f);
            for (int i = 1; i <= 5; i++) Drop(i);
            Assert.Single(success);
            Assert.Contains(messages, m => m.Message == "MinigameMessage_49");
            Assert.Single(finish);
            Assert.False(BasePlayer.ForceBlockControl);
            AssertNoErrors();
        }
    
        // The letter game lays the keyword bars over the letter's words; the cursor runs along the lines after
        // the countdown; a touch while it is on a bar reads the keyword, letting a bar pass untouched fails and the
        // game starts over; reading every bar to the last line wins and shows the full text.
        [Fact]
        public void ReadLetterTouchOnTheBarReadsMissingOneFailsAndTheLastLineWins()
        {
            var root = BootLevelUI();
            var view = View<ReadLetterMinigameUIView>(root);
            var cursor = Find(view, "PnlLetter/PnlGame/Cursor").GetComponent<RectTransform>();
            var overs = TestKit.Record<MinigameOverEvent>();
            var success = TestKit.Record<MinigameSuccessEvent>();
            var finish = TestKit.Record<FinishMinigameCommand>();
            var status = TestKit.GameManager;
            void TouchWhenAt(float x, float y)
            {
                EngineLoop.RunUntil(() => cursor.anchoredPosition.y == y && cursor.anchoredPosition.x > x, 10f);
                EasyTouch.RaiseOverUIElement(new Gesture());
                EngineLoop.Step();
                EasyTouch.RaiseUIElementTouchUp(new Gesture());
            }

            StartMinigame(MinigameCategory.ReadLetter, 1);
            Assert.Equal(GameStatus.Minigame, status.GameStatus);
            Assert.True(Find(view, "PnlStartPopup").gameObject.activeSelf);
            Assert.True(Find(view, "PnlLetter/PnlGame/KeywordBars/Bar_2").gameObject.activeSelf);
            Assert.False(Find(view, "PnlLetter/PnlGame/KeywordBars/Bar_3").gameObject.activeSelf);

            Click(view, "PnlStartPopup/ButtonStart");
            EngineLoop.RunFor(3.1f);
            TouchWhenAt(-120f, 0f);
            EngineLoop.RunUntil(() => overs.Count > 0, 10f);
            Assert.Equal("MinigameMessage_2", overs.Single().MinigameMessageKey);
            EngineLoop.RunFor(6f);
            Assert.True(Find(view, "PnlStartPopup").gameObject.activeSelf);

            Click(view, "PnlStartPopup/ButtonStart");
            EngineLoop.RunFor(3.1f);
            TouchWhenAt(-120f, 0f);
            TouchWhenAt(180f, -100f);
            EngineLoop.RunUntil(() => success.Count > 0, 10f);
            Assert.Single(overs);
            EngineLoop.RunFor(4f);
            Assert.True(Find(view, "PnlLetter/CloseButton").GetComponent<Button>().interactable);
            Click(view, "PnlLetter/CloseButton");
            Assert.Single(finish);
            Assert.False(view.ReadLetterMinigameUI.IsActive);
            AssertNoErrors();
        }
    
        // Find password: a game saved during the lock keeps its answer and number in Lua and resumes them when the game
        // data is loaded; the digits wrap around (0 minus one is 9).
        [Fact]
        public void FindPasswordResumesFromSaveAndDigitsWrap()
        {
            var root = BootLevelUI();
            var view = View<FindPasswordMinigameUIView>(root);
            var messages = TestKit.Record<MinigameMessageCommand>();
            DialogueLua.SetVariable("LastMinigameCategory", "FindPassword");
            DialogueLua.SetVariable("LastMinigameGoal", "9000");
            DialogueLua.SetVariable("LastMinigameNumber", 2);
            TestKit.Publish(new SaveAllDataCommand());
            TestKit.Publish(new LoadAllDataCommand());

            TaskRunner.Run(new ShowFindPasswordPopup { isHintItem = new SharedBool() }, null);
            Click(view, "PnlLockPopup/ImageLock/ChangeNumberButtons/1Minus");
            Assert.Equal("9", Find(view, "PnlLockPopup/ImageLock/PasswordNumbers/1").GetComponent<TextMeshProUGUI>().text);
            Click(view, "PnlLockPopup/ButtonCheck");
            Assert.Equal("MinigameMessage_15", messages.Single().Message);
            AssertNoErrors();
        }

        // Puzzle: the last try lost is the minigame over (its message), and the fail fades bring the guide back.
        [Fact]
        public void PuzzleLastTryLostStartsOver()
        {
            var root = BootLevelUI();
            var view = View<PuzzleMinigameUIView>(root);
            var overs = TestKit.Record<MinigameOverEvent>();
            StartMinigame(MinigameCategory.Puzzle, 1, goal: 1);
            Click(view, "PnlGuidePopup/ButtonStart");
            var question = Find(view, "GameBoard/ImageQuestion");
            var wrong = Find(view, "GameBoard/ImageWrong0");
            view.OnDragStart(DropOn(wrong, question));
            view.OnDragEnd(DropOn(wrong, question));
            Assert.Equal("MinigameMessage_48", overs.Single().MinigameMessageKey);
            EngineLoop.RunFor(4f);
            Assert.True(Find(view, "PnlGuidePopup").gameObject.activeSelf);
            Assert.False(Find(view, "GameBoard").gameObject.activeSelf);
            AssertNoErrors();
        }
    }
}
