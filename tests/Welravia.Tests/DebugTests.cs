/*
 * Drives the debug overlay through its buttons and input fields after booting the program, and
 * checks what each panel writes into the game: Lua variables, saved data, currency, product
 * records, scene transitions and published commands. Most tests boot through BootDebug. The
 * level-selection and timeline tests start a new game instead, because they need a loaded level.
 * SelectTab clicks a tab and asserts that its panel became active, so every later lookup works on
 * a panel that is shown. TestKit recorders are set up before the click whose commands or events
 * they collect.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;
using Welravia.Example;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>
    /// Joins the Engine collection, so these tests run one at a time against the single static
    /// frame loop and kernel.
    /// </summary>
    [Collection("Engine")]
    public class DebugTests
    {
        /// <summary>
        /// One engine step runs between Boot and the lookup, so the first frame has run before the
        /// debug root view is searched for.
        /// </summary>
        private static DebugUIRootView BootDebug()
        {
            Program.Boot();
            EngineLoop.Step();
            return Object.FindObjectOfType<DebugUIRootView>();
        }

        /// <summary>Clicks the root's tab button of a panel and gives the panel's view.</summary>
        private static T SelectTab<T>(DebugUIRootView root, string tab) where T : BaseUIView
        {
            // The button name is built as "_Select" + tab + "Button", so tab "Data" clicks
            // "_SelectDataButton". With a wrong tab name, Find returns null and the GetComponent
            // call throws.
            root.transform.Find("_Select" + tab + "Button").GetComponent<Button>().onClick.Invoke();
            // The panel is looked up across the whole scene rather than under the root, so this
            // relies on there being a single view of type T.
            var panel = Object.FindObjectOfType<T>();
            Assert.True(panel.BaseUI.IsActive);
            return panel;
        }

        /// <summary>
        /// The path may hold slashes to reach a text several levels below panel, as Transform.Find
        /// allows.
        /// </summary>
        private static string Text(Transform panel, string path) { return panel.Find(path).GetComponent<TextMeshProUGUI>().text; }

        [Fact]
        public void RootTakesItsPanelsAndEachTabActivatesItsOwn()
        {
            var root = BootDebug();
            // Eight panel view models are expected in the root's collection, and the sequence
            // console must be one of them.
            Assert.Equal(8, root.DebugUIRoot.Collections.Count);
            Assert.Contains(root.DebugUIRoot.Collections, p => p is SequenceConsoleDebugUIViewModel);

            var data = SelectTab<DataDebugUIView>(root, "Data");
            // Opening Data shows its UIContainer and leaves the Lua console panel inactive.
            Assert.True(data.transform.Find("UIContainer").gameObject.activeSelf);
            Assert.False(Object.FindObjectOfType<LuaConsoleDebugUIView>().BaseUI.IsActive);

            // Only the flip is asserted, so the test holds whichever visibility the button
            // container starts with.
            var buttons = root.DebugBtnContainer.activeSelf;
            root.OnToggleDebugBtnContainer();
            Assert.NotEqual(buttons, root.DebugBtnContainer.activeSelf);
        }

        [Fact]
        public void DashboardShowsTheLevelAndGameStateAndTheHudFollowsTheStatus()
        {
            var root = BootDebug();
            // The status is set through the published command and the level name directly in Lua,
            // both before the tab is selected.
            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            DialogueLua.SetVariable("CurLevelName", "UttersonsMansion");

            var dashboard = SelectTab<DashBoardDebugUIView>(root, "DashBoard");
            Assert.Equal("UttersonsMansion", Text(dashboard.pnlLevel, "TextLevel"));
            // Chapter "1" is the booted value; this test sets no chapter.
            Assert.Equal("1", Text(dashboard.pnlChapter, "TextChapter"));
            Assert.Equal("Normal", Text(dashboard.pnlGameState, "TextGameState"));
            // The first quest entry row stays hidden, because no quest has been started after the
            // boot.
            Assert.False(dashboard.pnlQuestEntryContainer.GetChild(0).gameObject.activeSelf);

            var hud = Object.FindObjectOfType<HudDebugUIView>();
            // The expected label is "v" + game version + "(1.0)"; for example, version 2.3 gives
            // "v2.3(1.0)".
            Assert.Equal("v" + MMTools.GetGameVersion() + "(1.0)", hud.textVersion.text);
            Assert.Equal("GameState : Normal", hud.textGameState.text);
        }

        [Fact]
        public void DataPanelSavesAllData()
        {
            var root = BootDebug();
            // Both the command the button publishes and the events that follow are recorded. Only
            // the last event must be Completed, so earlier states may come before it.
            var saves = TestKit.Record<SaveAllDataCommand>();
            var saved = TestKit.Record<SaveAllDataEvent>();

            SelectTab<DataDebugUIView>(root, "Data").btnGameDataSave.onClick.Invoke();
            Assert.Single(saves);
            Assert.Equal(SaveAllDataEventState.Completed, saved.Last().State);
            // Saving must leave the dialogue data under the "Key_DSData" pref key.
            Assert.True(ObscuredPrefs.HasKey("Key_DSData"));
        }

        [Fact]
        public void DataPanelResetsAndReloadsDataAndResetsCurrencyAndProducts()
        {
            var root = BootDebug();
            var resets = TestKit.Record<ResetAllDataCommand>();
            var loads = TestKit.Record<LoadAllDataCommand>();
            var data = SelectTab<DataDebugUIView>(root, "Data");

            data.btnGameDataReset.onClick.Invoke();
            // The reset is flagged as debug mode and is followed by exactly one load command.
            Assert.True(resets.Single().DebugMode);
            Assert.Single(loads);

            // Gold is set to 40 first, so the reset has something to clear. Afterwards gold is 0
            // while silver is 500, not 0.
            EncryptedStorage.SetCurrency(EncryptedStorage.CurrencyType.GOLD, 40);
            data.btnCurrencyReset.onClick.Invoke();
            Assert.Equal(0, EncryptedStorage.GetCurrency(EncryptedStorage.CurrencyType.GOLD));
            Assert.Equal(500, EncryptedStorage.GetCurrency(EncryptedStorage.CurrencyType.SILVER));

            // The purchase is recorded by writing the pref key directly, and the button must then
            // clear it.
            ObscuredPrefs.SetString("Key_PurchasedProduct", "IAP_Quest_3");
            data.btnAllSavedProductInEncryptedStorageReset.onClick.Invoke();
            Assert.False(EncryptedStorage.IsNCIAPProductPurchased("IAP_Quest_3"));
        }

        [Fact]
        public void DialoguePanelStepsTheChapterInLua()
        {
            var root = BootDebug();
            var changes = TestKit.Record<EventConditionDataChangedFromDebugEvent>();

            var dialogue = SelectTab<DialogueDebugUIView>(root, "Dialogue");
            Assert.Equal("Utterson", Text(dialogue.pnlChar, "TextChar"));
            Assert.Equal("1", dialogue.inputStatus.text);

            // One click moves the chapter from 1 to 2. The panel text and the Lua Chapter variable
            // both change, IsChapterChanged is raised, and one change event of type Chapter is
            // published.
            dialogue.btnRightChapter.onClick.Invoke();
            Assert.Equal("2", Text(dialogue.pnlChapter, "TextChapter"));
            Assert.Equal("2", DialogueLua.GetVariable("Chapter").AsString);
            Assert.True(DialogueLua.GetVariable("IsChapterChanged").AsBool);
            Assert.Equal(EventConditionType.Chapter, changes.Single().EventConditionType);
        }

        [Fact]
        public void LevelSelectionButtonGoesToItsLevelAndClosesThePanel()
        {
            // A new game is started instead of BootDebug, because the transition needs a loaded
            // level to unload.
            TestKit.StartNewGame();
            var root = Object.FindObjectOfType<DebugUIRootView>();
            var transitions = TestKit.Record<SceneTransitionCommand>();

            var panel = SelectTab<LevelSelectionDebugUIView>(root, "LevelSelection");
            // Enumerating a Transform yields only its direct children, so names holds the level
            // buttons one level down.
            var names = panel.LevelBtnContainer.Cast<Transform>().Select(t => t.name).ToList();
            Assert.Contains("BtnUttersonsMansion", names);
            Assert.Contains("BtnSoho", names);
            // The label drops the button's "Btn" prefix: "BtnSoho" shows "Soho".
            Assert.Equal("Soho", Text(panel.LevelBtnContainer.Find("BtnSoho"), "Text"));

            panel.LevelBtnContainer.Find("BtnSoho").GetComponent<Button>().onClick.Invoke();
            // The transition unloads the current level's scene and loads "Level_" + name, tags its
            // settings with "DEBUG", and closes the panel.
            var transition = transitions.Single();
            Assert.Equal("Level_UttersonsMansion", transition.UnloadSceneName);
            Assert.Equal("Level_Soho", transition.LoadSceneName);
            Assert.Equal("DEBUG", ((LevelSceneSettings)transition.SceneSettings).sceneParameter);
            Assert.False(panel.BaseUI.IsActive);
        }

        [Fact]
        public void LuaConsoleRunsTheInputShowsTheResultAndClearsTheField()
        {
            var root = BootDebug();
            var console = SelectTab<LuaConsoleDebugUIView>(root, "LuaConsole");

            console.inputLuaCommand.text = "Variable[\"Chapter\"] = \"3\"; return Variable[\"Chapter\"]";
            // Setting the text from code doesn't raise onEndEdit, so the test invokes it by hand
            // with the same text.
            console.inputLuaCommand.onEndEdit.Invoke(console.inputLuaCommand.text);
            // The result shows as "Output: " plus the returned value. Here the Lua returns the
            // Chapter just written, "3".
            Assert.Equal("Output: 3", console.textResult.text);
            Assert.Equal("3", DialogueLua.GetVariable("Chapter").AsString);
            Assert.Equal(string.Empty, console.inputLuaCommand.text);
        }

        [Fact]
        public void SequenceConsolePlaysTheTypedSequence()
        {
            var root = BootDebug();
            var actions = TestKit.Record<AddActionToNormalStatusActionCommand>();

            var console = SelectTab<SequenceConsoleDebugUIView>(root, "SequenceConsole");
            console.sequenceInputField.onEndEdit.Invoke("ShowOperaPromotionUI()");
            // The typed sequence's effect is checked only after one more engine step.
            EngineLoop.Step();
            Assert.Equal(NormalStatusActionType.KickstarterPopup, actions.Single().NormalStatusActionInfo.NormalStatusActionType);
        }

        // From the start: the twelve additional events that the button unlocks show in the timeline the date's button
        // opens, and one of them plays in its level until the date's button takes the player back.
        [Fact]
        public void ConvenienceUnlocksAllAdditionalEventsAndTheTimelineShowsAndPlaysThem()
        {
            // starts counts level starts, and the later RunUntilLevelStarted calls wait on it with
            // rising targets 2 and 3.
            var starts = TestKit.StartNewGame();
            var popups = TestKit.Record<ShowModalPopupCommand>();
            SelectTab<ConvenienceDebugUIView>(Object.FindObjectOfType<DebugUIRootView>(), "Convenience").allIAPEventUnlockButton.onClick.Invoke();
            var timelineButton = TestKit.Child<Button>(Object.FindObjectOfType<DateAndLocationUIView>(), "ButtonTimeline");
            timelineButton.onClick.Invoke();
            // The timeline opens with a tutorial on top, which is closed before the timeline is
            // checked.
            TestKit.Child<Button>(Object.FindObjectOfType<TutorialUIView>(), "ButtonClose").onClick.Invoke();
            var timeline = Object.FindObjectOfType<TimelineUIView>();
            var nodes = timeline.transform.Find("UIContainer/PanelBackground/PanelTimeline/ScrollViewTimeline/Viewport/Contents");
            Assert.True(timeline.TimelineUI.IsActive);

            // Quests 18 through 29 inclusive are the twelve events: 29 - 18 + 1 = 12.
            for (int n = 18; n <= 29; n++)
            {
                Assert.True(DialogueLua.GetQuestField("Quest_" + n, "IsEventUnlocked").AsBool);
                var node = nodes.Find("Quest_" + n);
                // Each unlocked node hides its chain image and shows its title, "Hidden Case "
                // followed by the quest number.
                Assert.False(node.Find("Icon/ButtonIcon/Lock/ImageChain").gameObject.activeSelf);
                Assert.Equal("Hidden Case " + n, Text(node, "QuestTitle/TextQuestTitle"));
                Assert.True(node.Find("QuestTitle").gameObject.activeSelf);
            }

            nodes.Find("Quest_18/Icon/ButtonIcon").GetComponent<Button>().onClick.Invoke();
            // Button1Callback confirms the popup that clicking the node raised.
            popups.Single().Button1Callback();
            TestKit.RunUntilLevelStarted(starts, 2);
            // Only the event's level is loaded afterwards; the level the game started in has been
            // unloaded.
            Assert.Equal(new[] { "Level_JekyllsLab" }, TestKit.LoadedScenes);
            // The same date-panel button takes the player back, confirmed through its latest
            // popup.
            timelineButton.onClick.Invoke();
            popups.Last().Button1Callback();
            TestKit.RunUntilLevelStarted(starts, 3);
            Assert.Equal(new[] { "Level_UttersonsMansion" }, TestKit.LoadedScenes);
        }

        [Fact]
        public void ConvenienceEndingCountFieldWritesTheSavedEndingCount()
        {
            var root = BootDebug();
            var convenience = SelectTab<ConvenienceDebugUIView>(root, "Convenience");
            // The field starts from the saved ending count, 0.
            Assert.Equal("0", convenience.endingCountInputField.text);

            convenience.endingCountInputField.onEndEdit.Invoke("2");
            // A fresh accessor reads the value back, so the field's end-edit has written 2 into
            // the save data itself.
            Assert.Equal(2, new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData).endingCount);
        }
    }
}
