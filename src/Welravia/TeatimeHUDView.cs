/*
 * Runs the tea-time hint button on the HUD, which opens a modal popup whose buttons depend on
 * whether a tea-time store package is owned and on the saved count of free uses left. Using a hint
 * publishes the hint UI command and an analytics event, sets the saved isUsingTeatime flag and
 * disables the button. Quest-end, IAP quest, time-shift and debug condition events clear that flag
 * and enable the button again. The purchase state lives in _isTeatimeLimitless, and the usage flag
 * and free count live in _gdeSaveData. Initialize relies on Awake having already resolved
 * _freeTrialText.
 */
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
	public class TeatimeHUDView : TeatimeHUDViewBase
	{
		/// <summary>
		/// Holds the analytics payload that AnalyticsHintUsedEvent rebuilds each time a hint is
		/// used.
		/// </summary>
		private AnalyticsHintUseEvent _analyticsHintUsedEvent;

		private Button _hudButton;

		private TMPro.TextMeshProUGUI _freeTrialText;

		private GameDataEditor.GDEGame_SaveDataData _gdeSaveData;

		private GameDataEditor.GDEGame_ConsumableIAPProductData _gdeHintData;

		/// <summary>
		/// True once either tea-time package is owned, whether found in Initialize or bought while
		/// running; it sends clicks to the popup with no cost.
		/// </summary>
		private bool _isTeatimeLimitless;

		protected override void Awake()
		{
			base.Awake();
			_hudButton = uiContainer.GetComponent<Button>();
			// The badge text lives under "ImageFreeTrialBadge/Text"; later code hides or shows the
			// badge through this text's parent.
			_freeTrialText = uiContainer.transform.Find("ImageFreeTrialBadge/Text").GetComponent<TMPro.TextMeshProUGUI>();
			_isTeatimeLimitless = false;
		}

		public override void Bind()
		{
			base.Bind();
			this.BindButtonToHandler(_hudButton, OnHUDButtonClicked);
		}

		protected override void SubscribeEvent()
		{
			base.SubscribeEvent();
			// Only the end of quest conversations clears the usage flag; other conversation types
			// and states are filtered out.
			this.OnEvent<ConversationEvent>().Where((ConversationEvent a) => a.State == ConversationEventState.End).Where((ConversationEvent a) => a.ConversationType == ConversationType.Quest)
				.Subscribe(OnQuestEnd)
				.DisposeWith(this);
			this.OnEvent<IAPQuestEventEvent>().Subscribe(OnIAPQuestEvent).DisposeWith(this);
			this.OnEvent<TimeShiftEvent>().Subscribe(OnTimeShiftEvent).DisposeWith(this);
			// A purchase made while running switches to limitless mode at once, so the next click
			// skips the free-count and ad paths.
			this.OnEvent<IAPHelper.PurchasedStorePackageProductEvent>().Where((IAPHelper.PurchasedStorePackageProductEvent a) => string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.teatimepackage") || string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.teatimepackagedc"))
				.Subscribe(delegate
				{
					_isTeatimeLimitless = true;
					_freeTrialText.transform.parent.gameObject.SetActive(false);
				})
				.DisposeWith(this);
			// This subscription is made only in debug builds.
			if (Debug.isDebugBuild)
			{
				this.OnEvent<EventConditionDataChangedFromDebugEvent>().Where((EventConditionDataChangedFromDebugEvent a) => a.EventConditionType == EventConditionType.Event).Subscribe(OnEventConditionDataChangedFromDebugEvent)
					.DisposeWith(this);
			}
		}

		protected override void Initialize()
		{
			base.Initialize();
			// Both data wrappers are created here, so handlers that touch _gdeSaveData or
			// _gdeHintData depend on Initialize having run.
			_gdeHintData = new GameDataEditor.GDEGame_ConsumableIAPProductData(GameDataEditor.GDEItemKeys.Game_ConsumableIAPProduct_C_IAP_HintMessage);
			_gdeSaveData = new GameDataEditor.GDEGame_SaveDataData(GameDataEditor.GDEItemKeys.Game_SaveData_SaveData);
			// Owning either of the two package IDs counts as owning the tea-time package.
			if (EncryptedStorage.IsStoreProductPurchased("dorvivex.jekyllandhyde.teatimepackage") || EncryptedStorage.IsStoreProductPurchased("dorvivex.jekyllandhyde.teatimepackagedc"))
			{
				_isTeatimeLimitless = true;
				_freeTrialText.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				_isTeatimeLimitless = false;
				_freeTrialText.transform.parent.gameObject.SetActive(false);
			}
		}

		private void ShowTeatimePopup()
		{
			// Purchased players get a popup whose first button shows the hint directly.
			if (_isTeatimeLimitless)
			{
				this.Publish(new ShowModalPopupCommand
				{
					Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Teatime),
					Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Teatime_Description),
					Button1Callback = delegate
					{
						ShowHintMessage();
					},
					Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Teatime_DrinkTea),
					Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close)
				});
				return;
			}
			// With no free uses left, the first button checks the connection, then asks for an ad,
			// and uses the hint only from the ad's success callback.
			if (_gdeSaveData.remainingFreeTeatime <= 0)
			{
				this.Publish(new ShowModalPopupCommand
				{
					Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Teatime),
					Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Teatime_Description),
					Button1Callback = delegate
					{
						StartCoroutine(MMHelper.Instance.ValidateInternetConnect(delegate
						{
							this.Publish(new ShowAdsPopupCommand
							{
								AdsType = AdsType.Hint,
								CallbackOnSuccess = delegate
								{
									UseHintMessage();
								}
							});
						}, null));
					},
					Button1Description = string.Format(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_WatchAds), _gdeHintData.goldCrownPrice),
					Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close)
				});
				return;
			}
			// With free uses remaining, the first button uses the hint directly.
			this.Publish(new ShowModalPopupCommand
			{
				Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Teatime),
				Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Teatime_Description),
				Footer1 = null,
				Button1Callback = delegate
				{
					UseHintMessage();
				},
				Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Teatime_DrinkTea),
				Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close)
			});
		}

		private void UseHintMessage()
		{
			ShowHintMessage();
		}

		private void AnalyticsHintUsedEvent()
		{
			string nextQuestFullName = DSHelper.GetNextQuestFullName();
			if (!string.IsNullOrEmpty(nextQuestFullName))
			{
				// The struct is reset before filling so no field from an earlier use is carried
				// over; nothing is published when there is no next quest name.
				_analyticsHintUsedEvent = default(AnalyticsHintUseEvent);
				_analyticsHintUsedEvent.QuestFullName = nextQuestFullName;
				this.Publish(_analyticsHintUsedEvent);
				Debug.Log("Analytics HintUser Event : " + _analyticsHintUsedEvent.QuestFullName);
			}
		}

		private void ShowHintMessage()
		{
			this.Publish(default(ShowHintUICommand));
			AnalyticsHintUsedEvent();
			// Setting the flag and then deriving interactable from it disables the button until
			// one of the clearing events runs.
			_gdeSaveData.isUsingTeatime = true;
			_hudButton.interactable = !_gdeSaveData.isUsingTeatime;
			// Saving persists the flag, so a reload through OnLoadGameDataCompletedEvent keeps the
			// button disabled.
			GameDataEditor.GDEDataManager.Save();
			SetFreeTrialText();
			// The running total of hints used is kept in ObscuredPrefs; the pre-increment stores
			// the previous value plus one.
			int num = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Key_CumulatedUsedHint");
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Key_CumulatedUsedHint", ++num);
			// These views are looked up on this same GameObject, and each is skipped when absent.
			HintUIView component = GetComponent<HintUIView>();
			if (component != null)
			{
				component.SetUsingTeatime(isUsing: true);
			}
			GameHUDUIView component2 = GetComponent<GameHUDUIView>();
			if (component2 != null)
			{
				component2.ButtonActive(isActive: false);
			}
		}

		private void SetFreeTrialText()
		{
			_freeTrialText.text = _gdeSaveData.remainingFreeTeatime.ToString();
		}

		private void OnHUDButtonClicked()
		{
			ShowTeatimePopup();
		}

		/// <summary>
		/// Unlike the IAP and time-shift handlers, this handler does not call GDEDataManager.Save.
		/// </summary>
		private void OnQuestEnd(ConversationEvent data)
		{
			_gdeSaveData.isUsingTeatime = false;
			_hudButton.interactable = !_gdeSaveData.isUsingTeatime;
		}

		private void OnIAPQuestEvent(IAPQuestEventEvent data)
		{
			_gdeSaveData.isUsingTeatime = false;
			_hudButton.interactable = !_gdeSaveData.isUsingTeatime;
			GameDataEditor.GDEDataManager.Save();
		}

		private void OnTimeShiftEvent(TimeShiftEvent data)
		{
			_gdeSaveData.isUsingTeatime = false;
			_hudButton.interactable = !_gdeSaveData.isUsingTeatime;
			GameDataEditor.GDEDataManager.Save();
		}

		protected override void OnLoadGameDataCompletedEvent()
		{
			base.OnLoadGameDataCompletedEvent();
			// Restores the button state from the loaded save flag.
			_hudButton.interactable = !_gdeSaveData.isUsingTeatime;
		}

		protected override void OnResetGDEDataResetEvent(ResetGDEDataEvent data)
		{
			base.OnResetGDEDataResetEvent(data);
			// A data reset restores the free-use count to its default and refreshes the badge
			// text.
			_gdeSaveData.Reset_remainingFreeTeatime();
			SetFreeTrialText();
		}

		private void OnEventConditionDataChangedFromDebugEvent(EventConditionDataChangedFromDebugEvent data)
		{
			_gdeSaveData.isUsingTeatime = false;
			_hudButton.interactable = !_gdeSaveData.isUsingTeatime;
			GameDataEditor.GDEDataManager.Save();
		}
	}
}
