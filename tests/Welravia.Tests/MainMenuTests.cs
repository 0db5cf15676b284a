/*
 * Tests of the main menu, driven through its buttons. Each test boots to the menu, records
 * published events and commands, clicks, and advances the engine loop by set amounts to check
 * timed effects.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;
using Welravia.Example;
using Xunit;
using static Welravia.Tests.TestKit;

namespace Welravia.Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one after another, so tests sharing the engine's static
    /// state, such as the kernel container, never overlap.
    /// </summary>
    [Collection("Engine")]
    public class MainMenuTests
    {
        [Fact]
        public void TapToStartShowsTheMenuAndNewGameGoesToTheFirstLevel()
        {
            var menu = BootToMenu();
            // The recorders are made after BootToMenu, and the Single checks below expect only
            // what the play click publishes.
            var starts = TestKit.Record<GameStartEvent>();
            var transitions = TestKit.Record<SceneTransitionCommand>();
            var menuGroup = menu.transform.Find("UIContainer/Background/Menu").gameObject;
            Assert.True(menu._tapToStartButton.gameObject.activeSelf);

            menu._tapToStartButton.onClick.Invoke();
            Assert.False(menu._tapToStartButton.gameObject.activeSelf);
            // The menu group is still hidden 0.5 s after the tap and shown by 1.1 s, so it appears
            // somewhere in that window.
            EngineLoop.RunFor(0.5f);
            Assert.False(menuGroup.activeSelf);
            EngineLoop.RunFor(0.6f);
            Assert.True(menuGroup.activeSelf);

            // With no save set up, play starts a new game: one GameStartEvent and a BlackScreen
            // transition to the first level.
            menu._playGameButton.onClick.Invoke();
            Assert.Single(starts);
            var transition = transitions.Single();
            Assert.Equal("MainMenuScene", transition.UnloadSceneName);
            Assert.Equal("Level_UttersonsMansion", transition.LoadSceneName);
            Assert.Equal(LoadingType.BlackScreen, transition.LoadingType);
            Assert.False(uFrameKernel.Container.Resolve<MainMenuRootViewModel>("MainMenuRoot").IsFirstMainMenuSinceLogin);
        }

        [Fact]
        public void ContinueGoesToTheLastSavedScene()
        {
            var menu = BootToMenu();
            var transitions = TestKit.Record<SceneTransitionCommand>();
            // With save data under this key and a last saved scene in Lua, the same play button
            // continues instead, loading that scene with the Hint loading type.
            ObscuredPrefs.SetString("Key_DSData", "saved");
            DialogueLua.SetVariable("LastSavedSceneName", "Level_Soho");

            menu._playGameButton.onClick.Invoke();
            Assert.Equal("Level_Soho", transitions.Single().LoadSceneName);
            Assert.Equal(LoadingType.Hint, transitions.Single().LoadingType);
        }

        // The credit screen stays shown while its close animation plays, then hides.
        [Fact]
        public void CreditButtonShowsTheCreditScreenWhoseCloseReturnsToTheMenu()
        {
            var menu = BootToMenu();
            var root = uFrameKernel.Container.Resolve<MainMenuRootViewModel>("MainMenuRoot");
            var credit = Object.FindObjectOfType<CreditScreenView>();
            Assert.False(credit.CreditScreen.IsActive);
            menu._tapToStartButton.onClick.Invoke();
            // 1.1 s matches the 0.5 + 0.6 s wait above, so the menu buttons are shown before the
            // credit click.
            EngineLoop.RunFor(1.1f);

            menu.transform.Find("UIContainer/Background/Menu/ButtonCredit").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(typeof(CreditScreenViewModel), root.CurrentScreenType);
            Assert.True(credit.CreditScreen.IsActive);

            credit.transform.Find("UIContainer/ButtonClose").GetComponent<Button>().onClick.Invoke();
            Assert.True(credit.transform.Find("UIContainer").gameObject.activeSelf);
            // A single engine step is enough for the close to hide the credit screen and return
            // the current screen to the menu.
            EngineLoop.Step();
            Assert.False(credit.transform.Find("UIContainer").gameObject.activeSelf);
            Assert.Equal(typeof(MenuScreenViewModel), root.CurrentScreenType);
        }
    }
}
