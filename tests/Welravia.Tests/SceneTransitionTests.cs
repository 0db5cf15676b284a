/*
 * Follows the game from the menu into levels and back, through the loading scene, fades, chapter
 * intros and main-menu returns. The scene loader publishes SceneLoaderEvent for each scene state,
 * and the level flow publishes LevelSceneSetupEvent, LevelStartReadyEvent and LevelEndReadyEvent
 * in fixed orders. The tests record these and compare their sequences. RecordLoadingScreen samples
 * the loading scene's UI at SceneSetupEvent, when that scene is still loaded and the next level is
 * being set up. Most tests start a level with StartNewGame or BootToMenu from TestKit, and wait
 * for engine time with EngineLoop.RunFor or RunUntil.
 */
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using Welravia.Example;
using Xunit;
using static Welravia.Tests.TestKit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class SceneTransitionTests
    {
        /// <summary>What the loading screen shows, read when the next scene is set up (the loading scene is still there).</summary>
        private class LoadingScreen
        {
            /// <summary>
            /// Filled by the subscriptions in RecordLoadingScreen. Fields stay at their defaults if
            /// the matching event never fires.
            /// </summary>
            public bool BlackScreen, HintShown;
            public string Hint, WorldIllust;
            public float StartTime, EndTime;
        }

        /// <summary>
        /// Subscribes on the uFrame event aggregator. Start and end times use
        /// Time.realtimeSinceStartup, so the measured span is wall-clock engine time. The screen's
        /// contents are read once per SceneSetupEvent. WorldIllust is null when the image has no
        /// sprite.
        /// </summary>
        private static LoadingScreen RecordLoadingScreen()
        {
            var screen = new LoadingScreen();
            var events = uFrameKernel.EventAggregator;
            events.GetEvent<LoadingStartEvent>().Subscribe(_ => screen.StartTime = Time.realtimeSinceStartup);
            events.GetEvent<LoadingEndEvent>().Subscribe(_ => screen.EndTime = Time.realtimeSinceStartup);
            events.GetEvent<SceneSetupEvent>().Subscribe(_ =>
            {
                var view = Object.FindObjectOfType<LoadingSceneRootView>().transform;
                var hint = view.Find("PnlMessageLoading/Hint");
                screen.BlackScreen = view.Find("PnlBlackScreenLoading").gameObject.activeSelf;
                screen.HintShown = hint.gameObject.activeSelf;
                screen.Hint = hint.Find("TextHint").GetComponent<TMPro.TextMeshProUGUI>().text;
                screen.WorldIllust = hint.Find("ImgWorldIllust").GetComponent<UnityEngine.UI.Image>().sprite?.name;
            });
            return screen;
        }

        /// <summary>
        /// Unity's overloaded null check also skips characters destroyed but still listed, so only
        /// live objects with that name count.
        /// </summary>
        private static bool Placed(string name) => GameManager.CharacterCollection.Any(c => c != null && c.name == name);

        [Fact]
        public void NewGameUnloadsTheMenuAndStartsTheFirstLevelBehindTheBlackLoadingScreen()
        {
            var menu = BootToMenu();
            var scenes = TestKit.Record<SceneLoaderEvent>();
            var setups = TestKit.Record<LevelSceneSetupEvent>();
            var sceneSetups = TestKit.Record<SceneSetupEvent>();
            var starts = TestKit.Record<LevelStartReadyEvent>();
            var loadingEnds = TestKit.Record<LoadingEndEvent>();
            var loadingScreen = RecordLoadingScreen();

            // The play button starts a new game here because nothing was saved before it.
            menu._playGameButton.onClick.Invoke();
            RunUntilLevelStarted(starts);

            // Turns each event into a "State Name" string, so ordering is checked by comparing
            // positions in the recorded list.
            string Seen(SceneState state, string name) => state + " " + name;
            var seen = scenes.Select(e => Seen(e.State, e.Name)).ToList();
            // The menu is destroyed before the loading scene loads, and the level loads before the
            // loading scene goes away.
            Assert.True(seen.IndexOf(Seen(SceneState.Destructed, "MainMenuScene")) < seen.IndexOf(Seen(SceneState.Loaded, "LoadingScene")));
            Assert.True(seen.IndexOf(Seen(SceneState.Loaded, "Level_UttersonsMansion")) < seen.IndexOf(Seen(SceneState.Unloaded, "LoadingScene")));
            // The first LoadingScene Loaded event's SceneRoot is the LoadingScene, whose Settings
            // carry where the transition comes from and goes to.
            var loadingSettings = ((LoadingScene)scenes.First(e => e.State == SceneState.Loaded && e.Name == "LoadingScene").SceneRoot).Settings;
            Assert.Equal(("MainMenuScene", "Level_UttersonsMansion", LoadingType.BlackScreen), (loadingSettings.prevSceneName, loadingSettings.nextSceneName, loadingSettings.loadingType));
            Assert.True(loadingScreen.BlackScreen);
            // The black-screen loading type shows no hint text.
            Assert.Empty(loadingScreen.Hint);

            // A level's setup runs its setup phase before instantiating its objects, in exactly
            // these four states.
            Assert.Equal(new[] { LevelSceneSetupEventState.SetupStart, LevelSceneSetupEventState.SetupEnd, LevelSceneSetupEventState.Instantiating, LevelSceneSetupEventState.Instantiated },
                setups.Select(s => s.State));
            var level = setups.Last().LevelScene;
            Assert.Equal(("Level_UttersonsMansion", "UttersonsMansion", "MainMenuScene"), (level.sceneName, level.levelName, level.Settings.prevSceneName));
            Assert.Equal(SceneSetupEventState.End, sceneSetups.Single().State);
            Assert.Equal("Level_UttersonsMansion", loadingEnds.Single().NextLevel);
            Assert.Equal(new[] { LevelStartReadyEventState.Start, LevelStartReadyEventState.End }, starts.Select(s => s.State));
            // Only the first level since play is flagged, which
            // ChangeLevelEndsTheLevelBehindAFadeAndStartsTheNext checks the other way.
            Assert.True(starts.Last().IsFirstLevelSincePlay);
            // Once started, the level is the only loaded scene.
            Assert.Equal(new[] { "Level_UttersonsMansion" }, LoadedScenes);
            Assert.Equal(GameStatus.Normal, GameManager.GameStatus);
            Assert.Equal("UttersonsMansion", DialogueLua.GetVariable("CurLevelName").AsString);

            // The player at the entrance and the level's objects from GDE Game_LevelObjectSetting whose condition holds.
            Assert.True(Placed("Player"));
            // At chapter 1 the maid's placement condition holds and the butler's does not. Placing
            // her also sets MaidAppeared.
            Assert.True(Placed("Maid"));
            Assert.False(Placed("Butler"));
            Assert.True(DialogueLua.GetVariable("MaidAppeared").AsBool);
        }
    
        [Fact]
        public void ChangeLevelEndsTheLevelBehindAFadeAndStartsTheNext()
        {
            var starts = StartNewGame();
            var levelEnds = TestKit.Record<LevelEndReadyEvent>();
            var fades = TestKit.Record<UICameraFilterCommand>();
            var statuses = TestKit.Record<GameStatusChangedEvent>();
            var setups = TestKit.Record<LevelSceneSetupEvent>();
            var filter = Object.FindObjectOfType<UICameraFilter>();

            // ChangeLevel takes the level name without the Level_ prefix that the scene name
            // carries.
            DialogueManager.PlaySequence("ChangeLevel(Soho)");
            // One second in, the level end has only started behind a black fade, the status is
            // LevelLoading and the old scene is still loaded.
            EngineLoop.RunFor(1f);
            Assert.Equal(LevelEndReadyEventState.Start, levelEnds.Single().State);
            Assert.Equal(Color.black, fades.Single().Color);
            Assert.Equal(GameStatus.LevelLoading, GameManager.GameStatus);
            Assert.Contains("Level_UttersonsMansion", LoadedScenes);
            RunUntilLevelStarted(starts, 2);
            // The extra two seconds let the fade finish, leaving the camera filter at gray.
            EngineLoop.RunFor(2f);

            Assert.Equal(Color.gray, filter.screenColor);
            Assert.Equal(new[] { LevelEndReadyEventState.Start, LevelEndReadyEventState.End }, levelEnds.Select(e => e.State));
            Assert.Equal(new[] { "Level_Soho" }, LoadedScenes);
            var level = setups.Last().LevelScene;
            // The new level records the scene it came from as prevSceneName.
            Assert.Equal(("Soho", "Level_UttersonsMansion"), (level.levelName, level.Settings.prevSceneName));
            Assert.False(starts.Last().IsFirstLevelSincePlay);
            Assert.Equal("Soho", DialogueLua.GetVariable("CurLevelName").AsString);
            Assert.Equal(GameStatus.Normal, statuses.Last().Status);
        }

        /// <summary>
        /// Every button path here lives under the view's UIContainer child.
        /// </summary>
        private static void Click(Component view, string path) => view.transform.Find("UIContainer/" + path).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

        [Fact]
        public void PauseMenusMainMenuButtonLeavesTheLevelForTheMenu()
        {
            StartNewGame();
            var scenes = TestKit.Record<SceneLoaderEvent>();
            var levelEnds = TestKit.Record<LevelEndReadyEvent>();

            // The main-menu button asks first through the modal popup, and its button 1 confirms
            // leaving.
            Click(Object.FindObjectOfType<GameHUDUIView>(), "GroupGameHUD/GroupTopSideUI/TweenParent/ButtonPause");
            Click(Object.FindObjectOfType<PauseUIView>(), "PanelBackground/GroupButton/ButtonMainMenu");
            Click(Object.FindObjectOfType<BaseModalPopupUIView>(), "PanelPopupUI/PanelButton/ButtonButton1");
            // RunUntil returns false if the loading scene has not unloaded within 20 s of engine
            // time.
            Assert.True(EngineLoop.RunUntil(() => scenes.Any(e => e.State == SceneState.Unloaded && e.Name == "LoadingScene"), 20f));

            Assert.Equal(new[] { LevelEndReadyEventState.Start, LevelEndReadyEventState.End }, levelEnds.Select(e => e.State));
            Assert.Equal(new[] { "MainMenuScene" }, LoadedScenes);
            // The menu view must be bound again after being rebuilt, not just loaded.
            Assert.True(Object.FindObjectOfType<MenuScreenView>().IsBound);
        }

        [Fact]
        public void GoToMainMenuLeavesTheCurrentSceneThoughItResetsTheData()
        {
            StartNewGame();
            var resets = TestKit.Record<ResetAllDataCommand>();
            var transitions = TestKit.Record<SceneTransitionCommand>();

            // One step is enough: GoToMainMenu publishes the reset and the scene transition in the
            // same step.
            DialogueManager.PlaySequence("GoToMainMenu()");
            EngineLoop.Step();

            Assert.Single(resets);
            Assert.Equal(("Level_UttersonsMansion", "MainMenuScene"), (transitions.Single().UnloadSceneName, transitions.Single().LoadSceneName));
        }

        [Fact]
        public void LevelObjectsArePlacedWhenTheirConditionHoldsAndOnlyOnceObjectsOnlyOnce()
        {
            var starts = StartNewGame();
            // Chapter 3 changes which level objects qualify when the mansion is re-entered.
            DialogueLua.SetVariable("Chapter", 3);

            DialogueManager.PlaySequence("ChangeLevel(UttersonsMansion)");
            RunUntilLevelStarted(starts, 2);

            Assert.True(Placed("Butler"));
            Assert.False(Placed("Maid"));
            // The maid was placed once at chapter 1. Her setting's didAction flag is now true, and
            // it is what keeps her from being placed again.
            Assert.True(new GameDataEditor.GDEGame_LevelObjectSettingData("UttersonsMansion_Maid").didAction);
        }

        [Fact]
        public void ContinueShowsTheWorldAndAHintWhoseConditionHoldsForTheMessageTime()
        {
            var menu = BootToMenu();
            // A non-empty save under Key_DSData makes the play button continue instead of starting
            // anew. LastSavedSceneName picks the level, and the location's LevelGroup picks the
            // world illustration.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Key_DSData", "saved");
            DialogueLua.SetVariable("LastSavedSceneName", "Level_UttersonsMansion");
            DialogueLua.SetLocationField("UttersonsMansion", "LevelGroup", "Utterson");
            var starts = TestKit.Record<LevelStartReadyEvent>();
            var loadingScreen = RecordLoadingScreen();

            menu._playGameButton.onClick.Invoke();
            RunUntilLevelStarted(starts);

            Assert.True(loadingScreen.HintShown);
            // Hints 3 and 8 hold; the eighth is never picked.
            Assert.Equal("Talk to everyone twice.", loadingScreen.Hint);
            Assert.Equal("Loading_Utterson", loadingScreen.WorldIllust);
            // A continue keeps the loading screen up between 2.5 and 3 s, the message time,
            // whatever the hint.
            Assert.InRange(loadingScreen.EndTime - loadingScreen.StartTime, 2.5f, 3f);
            Assert.Equal(GameStatus.Normal, GameManager.GameStatus);
        }

        /// <summary>A conversation's SetChapter(2), then the next level's start: the chapter intro comes first.</summary>
        private static ChapterSceneRootView ChapterIntroAtTheNextLevel(List<LevelStartReadyEvent> starts)
        {
            // SetChapter only marks the chapter change. The intro appears at the next level's
            // start.
            Lua.Run("SetChapter(2)");
            DialogueManager.PlaySequence("ChangeLevel(Soho)");
            Assert.True(EngineLoop.RunUntil(() => LoadedScenes.Contains("ChapterScene"), 20f));
            EngineLoop.RunFor(1f);
            // Only the first level's start has finished, so the next level has not started while
            // the intro shows.
            Assert.Single(starts, s => s.State == LevelStartReadyEventState.End);
            return Object.FindObjectOfType<ChapterSceneRootView>();
        }

        [Fact]
        public void ChapterIntroAtTheLevelStartAfterSetChapterShowsTheChapterThenTheLevelStarts()
        {
            var starts = StartNewGame();
            var ends = TestKit.Record<ChapterDirectionEndEvent>();
            var promotions = TestKit.Record<ShowPromotionHUDCommand>();

            var chapter = ChapterIntroAtTheNextLevel(starts);
            var header = chapter.transform.Find("PnlChapterUI/PnlChapterHeader");
            Assert.Equal("Chapter 2", header.Find("TextChapterNum").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal("The Will", header.Find("TextChapterName").GetComponent<TMPro.TextMeshProUGUI>().text);
            RunUntilLevelStarted(starts, 2);

            // The intro ends once for chapter 2. Chapter stays 2, IsChapterChanged is cleared and
            // a promotion HUD is requested.
            Assert.Equal(2, ends.Single().Chapter);
            Assert.Equal(2, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.False(DialogueLua.GetVariable("IsChapterChanged").AsBool);
            Assert.NotEmpty(promotions);
            Assert.Equal(new[] { "Level_Soho" }, LoadedScenes);
        }

        [Fact]
        public void SkippingTheChapterIntroEndsItOnceWithItsChapter()
        {
            var starts = StartNewGame();
            var ends = TestKit.Record<ChapterDirectionEndEvent>();
            var chapter = ChapterIntroAtTheNextLevel(starts);

            // Skipping ends the intro at once with its chapter number.
            chapter.transform.Find("PnlChapterUI/BtnSkip").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal(2, ends.Single().Chapter);
            Assert.Equal(2, DialogueLua.GetVariable("Chapter").AsInt);

            // After the intro's time has passed, a second skip must not publish another end event.
            EngineLoop.RunFor(15f);
            chapter.transform.Find("PnlChapterUI/BtnSkip").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Single(ends);
        }
    }
}
