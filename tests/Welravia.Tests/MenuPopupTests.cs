/*
 * Plays the level's menus the way a player would. Each test boots a level in Normal status, then
 * presses buttons or sets sliders and toggles, found by hierarchy path under a view. It then
 * checks the views' IsActive flags, the game manager's status, values saved in ObscuredPrefs or
 * Lua, and commands and events caught with TestKit.Record. Opening the pause menu, options,
 * tutorial or quest popup is asserted to switch the status to Popup, and closing the last open one
 * switches it back to Normal.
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
    /// <summary>The level's pause menu, options, tutorial and quest popup.</summary>
    [Collection("Engine")]
    public class MenuPopupTests
    {
        /// <summary>
        /// Boots a level and forces GameStatus.Normal, so every test starts from a known status and
        /// a popup's switch to Popup can be seen.
        /// </summary>
        private static GameManagerViewModel BootLevelInNormalStatus()
        {
            var gameManager = BootLevel();
            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            return gameManager;
        }

        /// <summary>
        /// Presses a button by invoking its onClick listeners; TestKit.Child resolves the path
        /// under the view.
        /// </summary>
        private static void Click(Component view, string path)
        {
            Child<Button>(view, path).onClick.Invoke();
        }

        [Fact]
        public void PauseButtonOpensThePauseMenuWhoseButtonsOpenOptionsTutorialAndTheMainMenu()
        {
            var gameManager = BootLevelInNormalStatus();
            var hud = Object.FindObjectOfType<GameHUDUIView>();
            var pause = Object.FindObjectOfType<PauseUIView>();
            var modal = Object.FindObjectOfType<BaseModalPopupUIView>();
            var options = TestKit.Record<OpenOptionUICommand>();
            var tutorials = TestKit.Record<OpenTutorialCommand>();
            var transitions = TestKit.Record<SceneTransitionCommand>();
            var buttons = "PanelBackground/GroupButton/";

            // The HUD's pause button opens the pause menu, hides the HUD and moves the status to
            // Popup.
            Click(hud, "GroupGameHUD/GroupTopSideUI/TweenParent/ButtonPause");
            Assert.True(pause.PauseUI.IsActive);
            Assert.Equal(GameStatus.Popup, gameManager.GameStatus);
            Assert.False(hud.GameHUDUI.IsActive);

            Click(pause, buttons + "ButtonOption");
            Assert.Single(options);
            var option = Object.FindObjectOfType<OptionUIView>();
            Assert.True(option.OptionUI.IsActive);
            // Closing options while the pause menu is still open keeps the status at Popup. Only
            // closing the pause menu returns it to Normal and shows the HUD again.
            Click(option, "Panel/ButtonClose/Button");
            Assert.Equal(GameStatus.Popup, gameManager.GameStatus);
            Click(pause, buttons + "ButtonClose");
            Assert.False(pause.PauseUI.IsActive);
            Assert.Equal(GameStatus.Normal, gameManager.GameStatus);
            Assert.True(hud.GameHUDUI.IsActive);

            TestKit.Publish(new OpenPauseUICommand());
            // The tutorial button closes the pause menu and publishes an open with type All.
            // Closing the tutorial then returns the status to Normal.
            Click(pause, buttons + "ButtonTutorial");
            Assert.False(pause.PauseUI.IsActive);
            Assert.Equal(TutorialOpenType.All, tutorials.Single().TutorialOpenType);
            var tutorial = Object.FindObjectOfType<TutorialUIView>();
            Assert.True(tutorial.TutorialUI.IsActive);
            Click(tutorial, "ButtonClose");
            Assert.Equal(GameStatus.Normal, gameManager.GameStatus);

            TestKit.Publish(new OpenPauseUICommand());
            // Quit shows the modal popup. Its second button declines, so no quit is requested and
            // the pause menu stays open.
            Click(pause, buttons + "ButtonQuitGame");
            Assert.True(modal.BaseModalPopupUI.IsActive);
            Click(modal, "PanelPopupUI/PanelButton/ButtonButton2");
            Assert.False(ExtraLogicManager.instance.IsQuitRequested);
            Assert.True(pause.PauseUI.IsActive);

            // CurSceneName gives the scene to unload. Statuses are recorded only from here, so the
            // check below sees just the main-menu path.
            DialogueLua.SetVariable("CurSceneName", "Level_UttersonsMansion");
            var statuses = TestKit.Record<GameStatusChangedEvent>();
            Click(pause, buttons + "ButtonMainMenu");
            Click(modal, "PanelPopupUI/PanelButton/ButtonButton1");
            Assert.False(pause.PauseUI.IsActive);
            // transitions has been recording since the test started, so Single also proves that no
            // earlier step published a scene transition.
            var transition = transitions.Single();
            Assert.Equal("Level_UttersonsMansion", transition.UnloadSceneName);
            Assert.Equal("MainMenuScene", transition.LoadSceneName);
            Assert.Contains(statuses, e => e.Status == GameStatus.GameToMainMenu);
        }

        [Fact]
        public void OptionsSetTheVolumesSharingAndWindowModeAndClose()
        {
            var gameManager = BootLevelInNormalStatus();
            var option = Object.FindObjectOfType<OptionUIView>();
            var sharing = TestKit.Record<SetSharingOnCommand>();
            var box = "Panel/PnlBackgroundBox/";

            TestKit.Publish(new OpenOptionUICommand());
            Assert.True(option.OptionUI.IsActive);
            Assert.Equal(GameStatus.Popup, gameManager.GameStatus);

            var bgm = Child<Slider>(option, box + "BGM/Slider");
            var bgmToggle = Child<Toggle>(option, box + "BGM/Toggle");
            // Switching the BGM toggle on sets the slider to 1. Switching it off sets the slider
            // to 0, makes it non-interactable, saves 0 and sets the mixer parameter to -80 dB.
            bgmToggle.isOn = true;
            Assert.Equal(1f, bgm.value);
            bgmToggle.isOn = false;
            Assert.Equal(0f, bgm.value);
            Assert.False(bgm.interactable);
            // Each default passed to the prefs getters in this test differs from the expected
            // value, so these asserts pass only if the option actually wrote its key.
            Assert.Equal(0f, ObscuredPrefs.GetFloat("Key_BGMVolume", 1f));
            // If the mixer parameter cannot be read, the fallback 0 also fails the assert.
            Assert.Equal(-80f, option.mixer.GetFloat("BGMVolumeParam", out var db) ? db : 0f);

            Child<Slider>(option, box + "SFX/Slider").value = 0.5f;
            Assert.Equal(0.5f, ObscuredPrefs.GetFloat("Key_SFXVolume", 1f));

            // The sharing toggle both publishes SetSharingOnCommand and saves the flag; Last
            // checks the most recent command.
            Child<Toggle>(option, box + "Sharing/Toggle").isOn = false;
            Assert.False(sharing.Last().isSharingOn);
            Assert.False(ObscuredPrefs.GetBool("Key_CaptureSharingOn", true));

            // Switching WINMODE off saves windowed mode as false, and the screen is then expected
            // to be full screen.
            Child<Toggle>(option, box + "WINMODE/Toggle").isOn = false;
            Assert.False(ObscuredPrefs.GetBool("Key_WindowedMode", true));
            Assert.True(Screen.fullScreen);

            // Closing options that were opened on their own returns the status to Normal.
            Click(option, "Panel/ButtonClose/Button");
            Assert.False(option.OptionUI.IsActive);
            Assert.Equal(GameStatus.Normal, gameManager.GameStatus);
        }

        [Fact]
        public void ATutorialPageShowsOnceAndIsMarkedSeenWhenClosed()
        {
            var gameManager = BootLevelInNormalStatus();
            var tutorial = Object.FindObjectOfType<TutorialUIView>();

            // The Timeline tutorial opened as Accumulated shows its title key, no right-page
            // button and only the first page circle.
            TestKit.Publish(new OpenTutorialCommand { Category = "Timeline", TutorialOpenType = TutorialOpenType.Accumulated });
            Assert.True(tutorial.TutorialUI.IsActive);
            Assert.Equal(GameStatus.Popup, gameManager.GameStatus);
            Assert.Equal("Local_Tutorial_Timeline_Title", Child<TMPro.TextMeshProUGUI>(tutorial, "Title/TextTitle").text);
            Assert.False(Child<Button>(tutorial, "ButtonRightPage").gameObject.activeSelf);
            Assert.True(Child<Image>(tutorial, "PageCircles/PageCircle0").gameObject.activeSelf);
            Assert.False(Child<Image>(tutorial, "PageCircles/PageCircle1").gameObject.activeSelf);

            Click(tutorial, "ButtonClose");
            Assert.False(tutorial.TutorialUI.IsActive);
            Assert.Equal(GameStatus.Normal, gameManager.GameStatus);
            // Closing marks the Tutorial_Timeline game data as verified, so the next Accumulated
            // open of the same category shows nothing.
            Assert.True(new GameDataEditor.GDEGame_TutorialData("Tutorial_Timeline").isVerified);

            TestKit.Publish(new OpenTutorialCommand { Category = "Timeline", TutorialOpenType = TutorialOpenType.Accumulated });
            Assert.False(tutorial.TutorialUI.IsActive);
        }

        [Fact]
        public void QuestPopupShowsTheQuestAndPlayStartsItWhileCancelOnlyCloses()
        {
            var gameManager = BootLevelInNormalStatus();
            var popup = Object.FindObjectOfType<BaseQuestPopupUIView>();
            // The popup reads its title and description from these Quest_902 fields, although its
            // info is built from Quest_902_1.
            DialogueLua.SetQuestField("Quest_902", "EventName", "The Letter");
            DialogueLua.SetQuestField("Quest_902", "TriggerDescription", "Read it?");
            int started = 0;

            TestKit.Publish(new ShowQuestPopupUICommand { QuestInfo = new EventDetailInfo("Quest_902_1"), OkCallback = () => started++ });
            Assert.True(popup.BaseQuestPopupUI.IsActive);
            Assert.Equal(GameStatus.Popup, gameManager.GameStatus);
            Assert.Equal("The Letter", Child<TMPro.TextMeshProUGUI>(popup, "Title/Text").text);
            Assert.Equal("Read it?", Child<TMPro.TextMeshProUGUI>(popup, "Description/Text").text);
            Assert.False(Child<Transform>(popup, "PanelPurchase").gameObject.activeSelf);

            // Cancel closes the popup and restores Normal without running OkCallback.
            Click(popup, "ButtonCancel");
            Assert.False(popup.BaseQuestPopupUI.IsActive);
            Assert.Equal(GameStatus.Normal, gameManager.GameStatus);
            Assert.Equal(0, started);

            TestKit.Publish(new ShowQuestPopupUICommand { QuestInfo = new EventDetailInfo("Quest_902_1"), OkCallback = () => started++ });
            // Play closes the popup and runs OkCallback exactly once, taking started from 0 to 1.
            Click(popup, "ButtonPlay");
            Assert.False(popup.BaseQuestPopupUI.IsActive);
            Assert.Equal(1, started);
        }
    }
}
