/*
 * Runs the in-game pause menu. Awake looks up the buttons by child path and hides the app-review,
 * email and SNS groups. Bind then wires each button to a handler. The view opens on
 * OpenPauseUICommand, which it also publishes itself when the app goes to the background during
 * normal play. While active, it holds a gamepad focus callback that puts focus on the option
 * button. The handlers either publish commands (option screen, confirmation popups, scene change,
 * tutorial) or open an external link chosen from the current Dialogue System language.
 */
using UnityEngine.UI;
using UniRx;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
namespace Welravia
{
	public class PauseUIView : PauseUIViewBase
	{
		/// <summary>
		/// All of these button references are filled in Awake by name lookup under uiContainer and
		/// are used unchanged by Bind and every handler.
		/// </summary>
		private Button _optionButton;
		private Button _appReviewButton;
		private Button _tutorialButton;
		private Button _mainMenuButton;
		private Button _quitGameButton;
		private Button _sendEmailButton;
		private Button _closeButton;
		private UnityEngine.GameObject _snsButtonContainer;
		private Button _youtubeButton;
		private Button _facebookButton;
		private Button _naverCommunityButton;
		private Button _twitterButton;
		private Button _instagramButton;
		private Button _taptapButton;
		private Button _sinaButton;
		private UnityEngine.Coroutine _coroutinePauseClickSequence;
		protected override void Awake()
		{
			base.Awake();
			// Every lookup below depends on this exact hierarchy. If a child is renamed, Find
			// returns null and the chained GetComponent throws in Awake.
			var group = uiContainer.transform.Find("PanelBackground/GroupButton");
			this._optionButton = group.Find("ButtonOption").GetComponent<Button>();
			this._appReviewButton = group.Find("ButtonAppReview").GetComponent<Button>();
			this._tutorialButton = group.Find("ButtonTutorial").GetComponent<Button>();
			this._mainMenuButton = group.Find("ButtonMainMenu").GetComponent<Button>();
			this._quitGameButton = group.Find("ButtonQuitGame").GetComponent<Button>();
			this._sendEmailButton = group.Find("ButtonSendEmail").GetComponent<Button>();
			this._closeButton = group.Find("ButtonClose").GetComponent<Button>();
			this._snsButtonContainer = group.Find("SNS").gameObject;
			this._youtubeButton = this._snsButtonContainer.transform.Find("ButtonYoutube").GetComponent<Button>();
			this._facebookButton = this._snsButtonContainer.transform.Find("ButtonFacebook").GetComponent<Button>();
			this._naverCommunityButton = this._snsButtonContainer.transform.Find("ButtonNaverCommunity").GetComponent<Button>();
			this._twitterButton = this._snsButtonContainer.transform.Find("ButtonTwitter").GetComponent<Button>();
			this._instagramButton = this._snsButtonContainer.transform.Find("ButtonInstagram").GetComponent<Button>();
			this._taptapButton = this._snsButtonContainer.transform.Find("ButtonTapTap").GetComponent<Button>();
			this._sinaButton = this._snsButtonContainer.transform.Find("ButtonSina").GetComponent<Button>();
			// Hiding the SNS container hides all of its buttons, whatever per-button state
			// SetButtonActiveByLanguage sets on them later.
			this._appReviewButton.gameObject.SetActive(false);
			this._sendEmailButton.gameObject.SetActive(false);
			this._snsButtonContainer.gameObject.SetActive(false);
		}
		/// <summary>
		/// Is called when the View becomes the active View for its Presenter
		/// </summary>
		protected override void OnActive()
		{
			base.OnActive();
			// Registering comes first so that the ChangeFocus sent next can reach
			// OnControllDialog, which moves focus onto the option button.
			XBoxController.instance.RegisterFocusDialog(OnControllDialog);
			XBoxController.instance.Controll(XBoxControll.ChangeFocus);
		}
		/// <summary>
		/// Is called when the View is no longer the active View for its Presenter
		/// </summary>
		protected override void OnInactive()
		{
			base.OnInactive();
			// The null check lets the view go inactive even when the controller singleton no
			// longer exists. In that case, unregistering and refocusing are simply skipped.
			if (XBoxController.instance != null)
			{
				XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
				XBoxController.instance.Controll(XBoxControll.ChangeFocus);
			}
		}
		/// <summary>
		/// Controll gamepad
		/// </summary>
		private bool OnControllDialog(XBoxControll controllNumber)
		{
			// Only ChangeFocus is acted on. The method returns false for every input, including
			// ChangeFocus.
			if (controllNumber == XBoxControll.ChangeFocus)
			{
				GUIRefocus.SetGUIFocus(this._optionButton.gameObject);
			}
			return false;
		}
		/// <summary>
		/// Bind UI Events to ViewModel
		/// </summary>
		public override void Bind()
		{
			base.Bind();
			// The close button goes straight to ExecuteClose. Every other button gets its own
			// private handler, and each binding is tied to this view as owner.
			this._optionButton.BindButtonToHandler(this, this.OnOptionClicked);
			this._appReviewButton.BindButtonToHandler(this, this.OnAppReviewClicked);
			this._tutorialButton.BindButtonToHandler(this, this.OnTutorialClicked);
			this._mainMenuButton.BindButtonToHandler(this, this.OnMainMenuClicked);
			this._quitGameButton.BindButtonToHandler(this, this.OnQuitGameClicked);
			this._sendEmailButton.BindButtonToHandler(this, this.OnSendEmailClicked);
			this._closeButton.BindButtonToHandler(this, this.ExecuteClose);
			this._youtubeButton.BindButtonToHandler(this, this.OnYoutubeButtonClicked);
			this._facebookButton.BindButtonToHandler(this, this.OnFacebookButtonClicked);
			this._naverCommunityButton.BindButtonToHandler(this, this.OnNaverCommunityButtonClicked);
			this._twitterButton.BindButtonToHandler(this, this.OnTwitterButtonClicked);
			this._instagramButton.BindButtonToHandler(this, this.OnInstagramButtonClicked);
			this._taptapButton.BindButtonToHandler(this, this.OnTapTapButtonClicked);
			this._sinaButton.BindButtonToHandler(this, this.OnSinaButtonClicked);
		}
		/// <summary>
		/// Subscribe Game Events
		/// </summary>
		protected override void SubscribeEvent()
		{
			base.SubscribeEvent();
			// Both subscriptions are disposed with the view. OpenPauseUICommand can also come from
			// OnApplicationPause in this class, so backgrounding the app shows this menu.
			this.OnEvent<OpenPauseUICommand>().Subscribe(_ =>
			{
				this.ExecuteShow();
			}).DisposeWith(this);
			this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
			{
				this.SetButtonActiveByLanguage();
			}).DisposeWith(this);
		}
		protected override void Initialize()
		{
			base.Initialize();
			// The language-based visibility is applied here, so the SNS buttons are correct from
			// the first show and not only after a LanguageChangedEvent.
			PauseUI.PopupType = PopupType.OnScreen;
			SetButtonActiveByLanguage();
		}
		private void OnOptionClicked()
		{
			this.Publish(new OpenOptionUICommand());
		}
		//저희 게임 평가해주세요...
		private void OnAppReviewClicked()
		{
			UnityEngine.Debug.Log("OnAppReviewClicked");
			MMTools.GoToRateApp();
		}
		//게임종료
		private void OnQuitGameClicked()
		{
			// When an additional quest event is running, the reset warning is placed on its own
			// line above the quit text, giving "warning\nquit text". Otherwise only the quit text
			// is used.
			string description = null;
			if (JHTools.IsOnAddtionalQuestEvent())
			{
				description = string.Format("{0}\n{1}", ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_AdditionalCaseWillBeReset), ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_QuitGame_Description));
			}
			else
			{
				description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_QuitGame_Description);
			}
			// Only the Confirm button carries a callback (OnQuit). Cancel has none, so choosing it
			// runs nothing from this view.
			this.Publish(new ShowModalPopupCommand()
			{
				Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_QuitGame),
				Description = description,
				Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Confirm),
				Button1Callback = OnQuit,
				Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Cancel),
			});
		}
		private void OnQuit()
		{
			ExtraLogicManager.instance.QuitApp();
		}
		//메인화면으로
		private void OnMainMenuClicked()
		{
			// Uses the same two-line pattern as the quit popup, with the reset warning placed
			// above the main-menu description only during an additional quest event.
			string description = null;
			if (JHTools.IsOnAddtionalQuestEvent())
			{
				description = string.Format("{0}\n{1}", ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_AdditionalCaseWillBeReset), ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_ToMainMenu_Description));
			}
			else
			{
				description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_ToMainMenu_Description);
			}
			this.Publish(new ShowModalPopupCommand()
			{
				Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_MainMenu),
				Description = description,
				Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Confirm),
				Button1Callback = ToMainMenuConfirm,
				Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Cancel),
			});
		}
		private void ToMainMenuConfirm()
		{
			// The steps run in order: set the status to GameToMainMenu, deactivate the pause UI,
			// clear the music, and only then request the scene change. The scene to unload is read
			// from the Dialogue System Lua variable CurSceneName, so that variable must hold the
			// currently loaded scene's name.
			this.Publish(new GameStatusChangeCommand() { NextStatus = GameStatus.GameToMainMenu, });
			PauseUI.IsActive = false;
			this.Publish(new ClearAllMusicCommand());
			this.Publish(
				new SceneTransitionCommand()
				{
					UnloadSceneName = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("CurSceneName").AsString,
					LoadSceneName = "MainMenuScene",
					LoadingType = LoadingType.BlackScreen,
				}
			);
		}
		//튜토리얼
		private void OnTutorialClicked()
		{
			// The pause view closes before the tutorial command is published, and the command asks
			// for the All tutorial set.
			this.ExecuteClose();
			this.Publish(
				new OpenTutorialCommand()
				{
					TutorialOpenType = TutorialOpenType.All,
				}
			);
		}
		//개발팀으로 메일
		private void OnSendEmailClicked()
		{
			// The mail body starts with two blank lines, presumably leaving space for the user's
			// message. A dashed block with device model, OS and game version follows. The
			// localized app name becomes the subject.
			string body = string.Format("\n\n--------\nModel : {0}\nOS : {1}\nVersion : {2}\n---------", UnityEngine.SystemInfo.deviceModel, UnityEngine.SystemInfo.operatingSystem, MMTools.GetGameVersion());
			var appName = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_AppName_Dorvivex);
			UnityEngine.Application.OpenURL("mailto:" + "support@studio.example" + "?subject=" + EscapeURL(appName) + "&body=" + EscapeURL(body));
		}
		string EscapeURL(string url)
		{
			return UnityEngine.WWW.EscapeURL(url).Replace("+", "%20");
		}
		//시스템 언어에 따라 버튼 enable/disable
		private void SetButtonActiveByLanguage()
		{
			// Each button compares the Dialogue System language with "zhchs". The first five are
			// shown when it differs, and TapTap and Sina only when it matches, so exactly one of
			// the two groups is active at a time.
			this._naverCommunityButton.gameObject.SetActive(!string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "zhchs"));
			this._facebookButton.gameObject.SetActive(!string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "zhchs"));
			this._youtubeButton.gameObject.SetActive(!string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "zhchs"));
			this._twitterButton.gameObject.SetActive(!string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "zhchs"));
			this._instagramButton.gameObject.SetActive(!string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "zhchs"));
			this._taptapButton.gameObject.SetActive(string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "zhchs"));
			this._sinaButton.gameObject.SetActive(string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "zhchs"));
		}
		private void OnYoutubeButtonClicked()
		{
			UnityEngine.Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?disable_polymer=true");
		}
		private void OnFacebookButtonClicked()
		{
			// "kr" and "ko" both pick the first page. Every other language, including a null
			// language, falls through to the default page.
			switch (PixelCrushers.DialogueSystem.Localization.Language)
			{
				case "kr":
				case "ko":
					UnityEngine.Application.OpenURL("https://www.facebook.com/examplestudio/");
					break;
				default:
					UnityEngine.Application.OpenURL("https://www.facebook.com/examplestudio.en/");
					break;
			}
		}
		private void OnNaverCommunityButtonClicked()
		{
			// "en" and the default open the same link, so any language not listed gets the same
			// page as "en". Only "kr"/"ko", "ja" and "zhcht" differ.
			switch (PixelCrushers.DialogueSystem.Localization.Language)
			{
				case "kr":
				case "ko":
					UnityEngine.Application.OpenURL("http://cafe.naver.com/examplestudio");
					break;
				case "en":
					UnityEngine.Application.OpenURL("https://www.plug.game/examplestudio/1000001");
					break;
				case "ja":
					UnityEngine.Application.OpenURL("https://www.plug.game/examplestudio/1000002");
					break;
				case "zhcht":
					UnityEngine.Application.OpenURL("https://www.plug.game/examplestudio/1000003");
					break;
				default:
					UnityEngine.Application.OpenURL("https://www.plug.game/examplestudio/1000001");
					break;
			}
		}
		private void OnTwitterButtonClicked()
		{
			// "en", "zhcht" and the default all open the same account. Only "kr"/"ko" and "ja" get
			// separate ones.
			switch (PixelCrushers.DialogueSystem.Localization.Language)
			{
				case "kr":
				case "ko":
					UnityEngine.Application.OpenURL("https://twitter.com/examplestudio_kr");
					break;
				case "en":
					UnityEngine.Application.OpenURL("https://twitter.com/examplestudio_en");
					break;
				case "ja":
					UnityEngine.Application.OpenURL("https://twitter.com/examplestudio_jp");
					break;
				case "zhcht":
					UnityEngine.Application.OpenURL("https://twitter.com/examplestudio_en");
					break;
				default:
					UnityEngine.Application.OpenURL("https://twitter.com/examplestudio_en");
					break;
			}
		}
		private void OnInstagramButtonClicked()
		{
			// Same split as Facebook: "kr" or "ko" opens one account, and all other languages open
			// the global account.
			switch (PixelCrushers.DialogueSystem.Localization.Language)
			{
				case "kr":
				case "ko":
					UnityEngine.Application.OpenURL("https://www.instagram.com/examplestudio_kr/");
					break;
				default:
					UnityEngine.Application.OpenURL("https://www.instagram.com/examplestudio_global/");
					break;
			}
		}
		private void OnTapTapButtonClicked()
		{
			// Both branches open the same link, so the language has no effect on where this button
			// goes.
			switch (PixelCrushers.DialogueSystem.Localization.Language)
			{
				case "zhchs":
					UnityEngine.Application.OpenURL("https://www.taptap.com/app/100000/topic");
					break;
				default:
					UnityEngine.Application.OpenURL("https://www.taptap.com/app/100000/topic");
					break;
			}
		}
		private void OnSinaButtonClicked()
		{
			// As with TapTap, the "zhchs" case and the default open the same address.
			switch (PixelCrushers.DialogueSystem.Localization.Language)
			{
				case "zhchs":
					UnityEngine.Application.OpenURL("http://blog.sina.com.cn/examplestudio");
					break;
				default:
					UnityEngine.Application.OpenURL("http://blog.sina.com.cn/examplestudio");
					break;
			}
		}

		/// <summary>
		/// Unity calls this with background set to true when the app is suspended. The menu opens
		/// only if a GameManager exists and its status is Normal, so backgrounding during other
		/// statuses, such as GameToMainMenu, does not publish the command.
		/// </summary>
		private void OnApplicationPause(bool background)
		{
			if (background && MMTools.GameManager != null && MMTools.GameManager.GameStatus == GameStatus.Normal)
			{
				this.Publish(new OpenPauseUICommand());
			}
		}
	}
}
