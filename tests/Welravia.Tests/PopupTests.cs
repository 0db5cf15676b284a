/*
 * Drives the main menu's popups through their visible controls and checks what each one changes.
 * Each test boots the game with BootMenu, then either clicks buttons found by hierarchy path or
 * publishes commands through TestKit. It then checks the popup's IsActive flag, the GameManager's
 * GameStatus, values persisted in ObscuredPrefs and the events or commands captured by
 * TestKit.Record. The language picker and the modal popup are expected to put GameStatus at Popup
 * while open and to restore the status captured before opening once closed. The Engine collection
 * keeps xUnit from running these tests in parallel with the other engine tests.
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
    [Collection("Engine")]
    public class PopupTests
    {
        /// <summary>
        /// Runs one engine step after booting so the menu scene's views exist before the lookup.
        /// FindObjectOfType returns the first active object of type T, or null when none is loaded.
        /// </summary>
        private static T BootMenu<T>() where T : Object
        {
            Program.Boot();
            EngineLoop.Step();
            return Object.FindObjectOfType<T>();
        }

        [Fact]
        public void LanguageButtonOpensThePickerAndAToggleSetsTheLanguage()
        {
            var picker = BootMenu<BaseLanguageUIView>();
            var menu = Object.FindObjectOfType<MenuScreenView>();
            // Captured before any click, so the Single and Assert.Single checks below count only
            // language changes caused by this test.
            var changes = TestKit.Record<LanguageChangedEvent>();
            var gameManager = TestKit.GameManager;
            // The status before the picker opens; closing must bring back exactly this value, not
            // a fixed Normal.
            var status = gameManager.GameStatus;
            // Starting from English makes the English toggle check meaningful and makes ticking
            // German a real change.
            Localization.Language = "en";

            menu.transform.Find("UIContainer/Background/Menu/ButtonLanguage").GetComponent<Button>().onClick.Invoke();
            Assert.True(picker.BaseLanguageUI.IsActive);
            Assert.Equal(GameStatus.Popup, gameManager.GameStatus);
            Assert.True(Child<Toggle>(picker, "PnlBackground/ToggleGroupLanguage/ToggleEnglish").isOn);

            // Setting isOn on a toggle fires its onValueChanged the way a tap would, so the
            // language, the stored preference and one event should all follow.
            Child<Toggle>(picker, "PnlBackground/ToggleGroupLanguage/ToggleGerman").isOn = true;
            Assert.Equal("de", Localization.Language);
            Assert.Equal("de", ObscuredPrefs.GetString("Key_Language"));
            Assert.Equal("de", changes.Single().Language);
            // Unticking and re-ticking the language already chosen must not raise a second
            // LanguageChangedEvent, so changes still holds one entry afterwards.
            Child<Toggle>(picker, "PnlBackground/ToggleGroupLanguage/ToggleGerman").isOn = false;
            Child<Toggle>(picker, "PnlBackground/ToggleGroupLanguage/ToggleGerman").isOn = true;
            Assert.Single(changes);

            // Closing the picker must hide it and hand GameStatus back to the value saved before
            // it opened.
            Child<Button>(picker, "PnlBackground/ButtonClose").onClick.Invoke();
            Assert.False(picker.BaseLanguageUI.IsActive);
            Assert.Equal(status, gameManager.GameStatus);
        }

        [Fact]
        public void ResetButtonAsksThroughTheModalPopupAndEachButtonClosesItAndRunsItsCallback()
        {
            var modal = BootMenu<BaseModalPopupUIView>();
            var menu = Object.FindObjectOfType<MenuScreenView>();
            // Lets the test tell declining apart from confirming by whether a ResetAllDataCommand
            // went out.
            var resets = TestKit.Record<ResetAllDataCommand>();
            var gameManager = TestKit.GameManager;
            var status = gameManager.GameStatus;
            // Both buttons are looked up once and reused, because the same modal instance serves
            // both openings below.
            var button1 = Child<Button>(modal, "PanelPopupUI/PanelButton/ButtonButton1");
            var button2 = Child<Button>(modal, "PanelPopupUI/PanelButton/ButtonButton2");

            menu.transform.Find("UIContainer/Background/Menu/ButtonReset").GetComponent<Button>().onClick.Invoke();
            Assert.True(modal.BaseModalPopupUI.IsActive);
            Assert.Equal(GameStatus.Popup, gameManager.GameStatus);
            Assert.Equal("Local_DataReset", Child<TMPro.TextMeshProUGUI>(modal, "PanelPopupUI/PanelHeader/Header/Text").text);
            // The reset question uses only two choices, so the third button stays hidden.
            Assert.False(Child<Button>(modal, "PanelPopupUI/PanelButton/ButtonButton3").gameObject.activeSelf);

            // Button 2 declines: the modal closes, the status returns and no reset is published.
            button2.onClick.Invoke();
            Assert.False(modal.BaseModalPopupUI.IsActive);
            Assert.Equal(status, gameManager.GameStatus);
            Assert.Empty(resets);

            menu.transform.Find("UIContainer/Background/Menu/ButtonReset").GetComponent<Button>().onClick.Invoke();
            // The same Reset button reopens the question. Button 1 confirms, publishing the reset
            // exactly once.
            button1.onClick.Invoke();
            Assert.Single(resets);
            // After 0.6 s the modal is expected open again in another layout, with no header and
            // no second button. The test dismisses it only by publishing CloseModalPopupCommand,
            // after which the status must be back.
            EngineLoop.RunFor(0.6f);
            Assert.True(modal.BaseModalPopupUI.IsActive);
            Assert.False(Child<Transform>(modal, "PanelPopupUI/PanelHeader").gameObject.activeSelf);
            Assert.False(button2.gameObject.activeSelf);
            TestKit.Publish(new CloseModalPopupCommand());
            Assert.False(modal.BaseModalPopupUI.IsActive);
            Assert.Equal(status, gameManager.GameStatus);
        }

        [Fact]
        public void PredefinedPopupsSendToTheShopOrQuitTheGame()
        {
            var modal = BootMenu<BaseModalPopupUIView>();
            var shop = TestKit.Record<OpenIAPShopCommand>();

            // A predefined popup is raised by command alone, with no menu click, and its type
            // picks the texts and the button actions.
            TestKit.Publish(new ShowPredefinedPopupCommand { PredefinedPopupType = PredefinedPopupType.ShortageOfCurrency });
            Assert.True(modal.BaseModalPopupUI.IsActive);
            Assert.Equal("Local_NotEnoughCrowns_Description", Child<TMPro.TextMeshProUGUI>(modal, "PanelPopupUI/Description/Text").text);
            // Button 1 of the currency-shortage popup must publish OpenIAPShopCommand.
            Child<Button>(modal, "PanelPopupUI/PanelButton/ButtonButton1").onClick.Invoke();
            Assert.Single(shop);
            // The same modal is then expected to carry the localized connection-check text,
            // compared through ResourceManager rather than as a raw key.
            Assert.Equal(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_InternetConnectionCheck),
                Child<TMPro.TextMeshProUGUI>(modal, "PanelPopupUI/Description/Text").text);

            TestKit.Publish(new ShowPredefinedPopupCommand { PredefinedPopupType = PredefinedPopupType.QuitGame });
            Assert.Equal("Local_QuitGame", Child<TMPro.TextMeshProUGUI>(modal, "PanelPopupUI/PanelHeader/Header/Text").text);
            Child<Button>(modal, "PanelPopupUI/PanelButton/ButtonButton1").onClick.Invoke();
            // Quitting is observed through ExtraLogicManager's flag, so the test process keeps
            // running.
            Assert.True(ExtraLogicManager.instance.IsQuitRequested);
        }

        [Fact]
        public void PolicyPopupConfirmsOnlyOnceBothAgreementsAreTicked()
        {
            var policy = BootMenu<PolicyPopupView>();
            var finished = TestKit.Record<FinishPolicyPopupEvent>();
            var confirm = Child<Button>(policy, "ButtonConfirm");

            // The policy popup opens only on OpenPolicyPopupCommand, not on boot.
            TestKit.Publish(new OpenPolicyPopupCommand());
            Assert.True(policy.BasePopupUI.IsActive);
            Child<Toggle>(policy, "TermsOfServices/ScrollView/Agree/Toggle").isOn = true;
            // One ticked agreement is not enough: the confirm button stays disabled until both
            // toggles are on.
            Assert.False(confirm.interactable);
            Child<Toggle>(policy, "PrivacyPolicy/ScrollView/Agree/Toggle").isOn = true;
            Assert.True(confirm.interactable);

            confirm.onClick.Invoke();
            // Confirming persists the agreement, closes the popup and publishes one
            // FinishPolicyPopupEvent.
            Assert.True(ObscuredPrefs.GetBool("Key_PolicyAgreement", false));
            Assert.False(policy.BasePopupUI.IsActive);
            Assert.Single(finished);
        }

        [Fact]
        public void StreamerAndTriggerWarningsAreAcknowledged()
        {
            var streamer = BootMenu<StreamerWarningPopupView>();
            var warning = Object.FindObjectOfType<WarningPopupView>();
            var streamerDone = TestKit.Record<FinishStreamerWarningPopupEvent>();
            var warningDone = TestKit.Record<FinishTriggerWarningPopupEvent>();

            // Both warnings follow the same pattern: a command opens the popup, and its single
            // button stores a flag in ObscuredPrefs, closes it and publishes one finish event.
            TestKit.Publish(new OpenStreamerWarningPopupCommand());
            Assert.True(streamer.BasePopupUI.IsActive);
            Child<Button>(streamer, "Button").onClick.Invoke();
            Assert.True(ObscuredPrefs.GetBool("Key_StreamerWarning", false));
            Assert.False(streamer.BasePopupUI.IsActive);
            Assert.Single(streamerDone);

            TestKit.Publish(new OpenWarningPopupCommand());
            Assert.True(warning.BasePopupUI.IsActive);
            Child<Button>(warning, "Button").onClick.Invoke();
            Assert.True(ObscuredPrefs.GetBool("Key_TriggerWarningAgreement", false));
            Assert.False(warning.BasePopupUI.IsActive);
            Assert.Single(warningDone);
        }
    }
}
