/*
 * Title-screen view. Awake finds the language logos, menu buttons and version text under the
 * Background container, and Bind wires the buttons. Initialize localizes the labels, enables reset
 * only when saved data exists, and shows either tap-to-start or the menu. One ObscuredPrefs key
 * decides whether a save exists, and that test sets the play button's label, the reset button's
 * state and whether play starts a new game or continues. Controller focus stays on tap-to-start
 * while it is visible and moves to the play button once the menu opens. Language changes and
 * finished data loads re-run the affected setup.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class MenuScreenView : MenuScreenViewBase
    {
        /// <summary>
        /// Its IsFirstMainMenuSinceLogin flag picks between the tap-to-start screen and the menu.
        /// </summary>
        [uFrame.IOC.Inject("MainMenuRoot")]
        public MainMenuRootViewModel mainMenuRoot;

        private Transform _menu;
        /// <summary>
        /// Awake does not look this button up, so it must already be assigned before Bind,
        /// SetupPlayGameButtonTitle and the focus code use it.
        /// </summary>
        public Button _playGameButton;
        private Button _creditButton;
        private Button _operaPromotionButton;
        private Button _languageButton;
        private Button _resetButton;
        private Button _cloudServiceButton;
        private TMPro.TextMeshProUGUI _versionText;

        /// <summary>
        /// One logo per language; SetTitleLogo hides all of them and then shows exactly one.
        /// </summary>
        private GameObject _titleEN;
        private GameObject _titleJA;
        private GameObject _titleZHCHS;
        private GameObject _titleZHCHT;
        private GameObject _titleDE;
        private GameObject _titleFR;
        private GameObject _titleES;
        private GameObject _titleIT;
        private GameObject _titleRU;

        /// <summary>
        /// Not looked up in Awake, yet Awake gives it focus, so it has to be assigned before Awake
        /// runs.
        /// </summary>
        public Button _tapToStartButton;

        //==============================
        protected override void Awake()
        {
            base.Awake();

            // Every lookup is a path relative to the Background child of uiContainer; if a child
            // is renamed, Find returns null and the following gameObject or GetComponent access
            // throws.
            Transform title = uiContainer.transform.Find("Background");

            _titleEN = title.Find("Title/ImageTitleEN").gameObject;
            _titleJA = title.Find("Title/ImageTitleJA").gameObject;
            _titleZHCHS = title.Find("Title/ImageTitleZHCHS").gameObject;
            _titleZHCHT = title.Find("Title/ImageTitleZHCHT").gameObject;
            _titleDE = title.Find("Title/ImageTitleDE").gameObject;
            _titleFR = title.Find("Title/ImageTitleFR").gameObject;
            _titleES = title.Find("Title/ImageTitleES").gameObject;
            _titleIT = title.Find("Title/ImageTitleIT").gameObject;
            _titleRU = title.Find("Title/ImageTitleRU").gameObject;

            _menu = title.Find("Menu");

            _creditButton = _menu.Find("ButtonCredit").GetComponent<Button>();
            _operaPromotionButton = _menu.Find("ButtonOperaPromotion").GetComponent<Button>();
            _languageButton = _menu.Find("ButtonLanguage").GetComponent<Button>();
            _resetButton = _menu.Find("ButtonReset").GetComponent<Button>();
            _cloudServiceButton = _menu.Find("ButtonCloudService").GetComponent<Button>();
            _versionText = title.Find("TextVersion").GetComponent<TMPro.TextMeshProUGUI>();

            // Tap-to-start holds focus from the start, before any menu button is visible.
            GUIRefocus.SetGUIFocus(_tapToStartButton.gameObject);
        }

        //==============================
        protected override void OnActive()
        {
            base.OnActive();
            // Registers OnControllDialog with the input singleton, then immediately requests a
            // ChangeFocus.
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        /// <summary>
        /// Acts only on ChangeFocus: focus goes to tap-to-start while it is active, otherwise to
        /// the play button. It returns false for every input, handled or not.
        /// </summary>
        private bool OnControllDialog(XBoxControll controllNumber)
        {
            if(controllNumber == XBoxControll.ChangeFocus)
            {
                if(_tapToStartButton == null)
                    return false;

                if (_tapToStartButton.gameObject.activeSelf)
                {
                    GUIRefocus.SetGUIFocus(_tapToStartButton.gameObject);
                }
                else
                {
                    GUIRefocus.SetGUIFocus(_playGameButton.gameObject);
                }
            }
            return false;
        }

        public override void Bind()
        {
            base.Bind();

            Debug.Log("_btnTapToStart == null : " + (_tapToStartButton == null));

            // Tap-to-start runs as a coroutine because it waits one second before revealing the
            // menu.
            this.BindButtonToHandler(_tapToStartButton, () => { StartCoroutine(OnTapToStartButtonClicked()); });
            this.BindButtonToHandler(_playGameButton, OnPlayGameButtonClicked);
            // The promotion and cloud-service buttons are hidden here and get no click handler.
            _operaPromotionButton.gameObject.SetActive(false);
            this.BindButtonToHandler(_languageButton, OnLanguageButtonClicked);
            this.BindButtonToHandler(_resetButton, OnResetButtonClicked);
            _cloudServiceButton.gameObject.SetActive(false);
        }

        //==============================
        protected override void Initialize()
        {
            Debug.Log("[MenuScreen - Initialize]");

            base.Initialize();

            // Labels and logo are localized first; SetupMenuScreenTitle then decides whether
            // tap-to-start or the menu is revealed.
            LocalizeUI();
            SetupResetButton();
            SetupMenuScreenTitle();
            SetVerstion();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            // Every language change re-runs LocalizeUI; the subscription is disposed together with
            // this view.
            this.OnEvent<LanguageChangedEvent>().Subscribe(_ => LocalizeUI()).DisposeWith(this);
        }

        private void LocalizeUI()
        {
            SetupOperaPromotionButton();
            SetupPlayGameButtonTitle();
            SetTitleLogo();
        }

        private void SetupOperaPromotionButton()
        {
            _operaPromotionButton.gameObject.SetActive(false);
        }

        private void SetupResetButton()
        {
            // Reset is clickable only when a save exists under the data key.
            if (!ObscuredPrefs.HasKey("Key_DSData"))
            {
                _resetButton.interactable = false;
            }
            else
            {
                _resetButton.interactable = true;
            }
        }

        private void SetTitleLogo()
        {
            _titleEN.SetActive(false);
            _titleJA.SetActive(false);
            _titleZHCHS.SetActive(false);
            _titleZHCHT.SetActive(false);
            _titleDE.SetActive(false);
            _titleFR.SetActive(false);
            _titleES.SetActive(false);
            _titleIT.SetActive(false);
            _titleRU.SetActive(false);

            string language = PixelCrushers.DialogueSystem.Localization.Language;

            // A null language shows the English logo.
            if (language == null)
            {
                _titleEN.SetActive(true);
                return;
            }

            switch (language)
            {
                // The Korean codes reuse the English logo, as does any unlisted code through
                // default. Example: "ja" turns on only the Japanese logo, and the calls above have
                // already turned all the others off.
                case "en":
                case "kr":
                case "ko":
                    _titleEN.SetActive(true);
                    break;
                case "ja":
                    _titleJA.SetActive(true);
                    break;
                case "zhchs":
                    _titleZHCHS.SetActive(true);
                    break;
                case "zhcht":
                    _titleZHCHT.SetActive(true);
                    break;
                case "de":
                    _titleDE.SetActive(true);
                    break;
                case "fr":
                    _titleFR.SetActive(true);
                    break;
                case "es":
                    _titleES.SetActive(true);
                    break;
                case "it":
                    _titleIT.SetActive(true);
                    break;
                case "ru":
                    _titleRU.SetActive(true);
                    break;
                default:
                    _titleEN.SetActive(true);
                    break;
            }
        }

        private void SetupPlayGameButtonTitle()
        {
            // The label is the child named Text under the play button, looked up on each call.
            TMPro.TextMeshProUGUI btnPlayGameText = _playGameButton.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();

            // With no save, the label gets the new-game text; with a save, it gets the continue
            // text.
            if (!ObscuredPrefs.HasKey("Key_DSData"))
            {
                btnPlayGameText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_vStart);
            }
            else
            {
                btnPlayGameText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Continue);
            }
        }

        private void SetupMenuScreenTitle()
        {
            // On the first menu since login, the logo and tap-to-start are shown and the menu
            // waits for the tap; otherwise the menu opens directly.
            if (mainMenuRoot.IsFirstMainMenuSinceLogin == true)
            {
                SetTitleLogo();
                _tapToStartButton.gameObject.SetActive(true);
            }
            else
            {
                _menu.gameObject.SetActive(true);
            }
        }

        private void Update()
        {
            // Focus is reasserted every frame while tap-to-start is active in the hierarchy, so it
            // stays focused until the player taps.
            if (_tapToStartButton.gameObject.activeInHierarchy)
            {
                GUIRefocus.SetGUIFocus(_tapToStartButton.gameObject);
            }
        }

        private IEnumerator OnTapToStartButtonClicked()
        {
            Debug.Log("[MenuScreen - TapToStart]");

            // The button is hidden at once; the menu appears one second later and the play button
            // takes focus.
            _tapToStartButton.gameObject.SetActive(false);
            yield return new WaitForSeconds(1.0f);

            _menu.gameObject.SetActive(true);
            GUIRefocus.SetGUIFocus(_playGameButton.gameObject);
        }

        private void OnOperaPromotionButtonClicked()
        {
            this.Publish(new ShowOperaPromotionUICommand()
            {
                HideNeverShowAgainOption = true
            });
        }

        private void OnPlayGameButtonClicked()
        {
            // Unregisters this screen's focus handler before leaving the menu, then requests a
            // ChangeFocus.
            if(XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
            // All menu buttons are disabled so a second click cannot issue another new-game or
            // continue request.
            SetButtonInteractable(false);

            // The menu music layer is cleared, then the music is refreshed with the two given
            // values.
            this.Publish(new ClearMusicCommand()
            {
                SoundLayer = SoundLayer.Menu
            });

            this.Publish(new RefreshMusicCommand(1.0f, 1.5f));

            // Same save test as the label: without saved data a new game starts, otherwise the
            // save is continued.
            if (!ObscuredPrefs.HasKey("Key_DSData"))
            {
                MenuScreen.ExecuteSelectNewGame();
            }
            else
            {
                MenuScreen.ExecuteSelectContinue();
            }
        }

        private void OnLanguageButtonClicked()
        {
            this.Publish(new OpenLanguageUICommand());
        }

        private void OnTermsOfServiceButtonClicked()
        {
            // The Korean language gets the Korean page, and every other language gets the English
            // one.
            if (string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "ko"))
            {
                Application.OpenURL("http://publisher.example/home/terms-of-service-kor.html");
            }
            else
            {
                Application.OpenURL("http://publisher.example/home/terms-of-service-eng.html");
            }
        }

        private void OnPrivacyPolicyButtonClicked()
        {
            if (string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "ko"))
            {
                Application.OpenURL("http://publisher.example/home/privacy-policy-kor.html");
            }
            else
            {
                Application.OpenURL("http://publisher.example/home/privacy-policy-eng.html");
            }
        }

        private void SetButtonInteractable(bool active)
        {
            // Covers all six menu buttons, hidden ones included; tap-to-start is not among them.
            _playGameButton.interactable = active;
            _creditButton.interactable = active;
            _operaPromotionButton.interactable = active;
            _languageButton.interactable = active;
            _resetButton.interactable = active;
            _cloudServiceButton.interactable = active;
        }

        private void SetVerstion()
        {
            // The version text is the string from MMTools with a leading "v".
            _versionText.text = "v" + MMTools.GetGameVersion();
        }

        private void OnResetButtonClicked()
        {
            // Asks for confirmation first; only the first button has a callback, which starts the
            // reset coroutine.
            this.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_DataReset),
                Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_ResetData_Description),
                Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_ResetData),
                Button1Callback = () => { StartCoroutine(OnAllDataResetPopupYesClicked()); },
                Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Cancel)
            });
        }

        private IEnumerator OnAllDataResetPopupYesClicked()
        {
            Debug.Log("[MenuScreen - OnPopupResetYesClicked]");

            // The buttons stay locked from the reset until the completion notice has been
            // published.
            SetButtonInteractable(false);

            // The reset is followed by a reload, and the coroutine then waits half a second before
            // showing the completion notice.
            this.Publish(new ResetAllDataCommand());
            this.Publish(new LoadAllDataCommand());

            yield return new WaitForSeconds(0.5f);

            this.Publish(new ShowModalPopupCommand()
            {
                ModalPopupType = ModalPopupType.Notification,
                Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_DataReset),
                Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_SystemMessage_AllDataResetDone),
                Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Confirm)
            });

            SetButtonInteractable(true);
        }

        private void OnCloudServiceButtonClicked()
        {
            // The cloud-service UI opens only when MMTools reports a connection; otherwise a
            // notification explains the failure.
            if (MMTools.IsInternetConnected() == true)
            {
                this.Publish(new OpenCloudServiceUICommand());
            }
            else
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    ModalPopupType = ModalPopupType.Notification,
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Notification),
                    Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_InternetConnectionFailed),
                    Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close)
                });
            }
        }

        protected override void OnLoadGameDataCompletedEvent()
        {
            base.OnLoadGameDataCompletedEvent();

            // After a data load the save may have appeared or vanished, so the play label and
            // reset state are recomputed from the data key.
            SetupPlayGameButtonTitle();
            SetupResetButton();
        }

        public void OnQuitPopupClicked()
        {
            // Quitting asks for confirmation; only the first button calls OnQuit.
            this.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_QuitGame),
                Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_QuitGame_Description),
                Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Confirm),
                Button1Callback = OnQuit,
                Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Cancel)
            });
        }

        private void OnQuit()
        {
            ExtraLogicManager.instance.QuitApp();
        }
    }
}
