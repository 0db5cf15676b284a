/*
 * Drives one quest icon on a timeline, keyed by the node's name as the quest name. The constructor
 * caches child UI parts by fixed paths. Setup then reads the quest's Lua flags (IAP, additional
 * event, unlocked), and CheckAndUnlockNode and LocalizeText decide which images and texts show. A
 * click branches on the cached flags plus completion and quest state and publishes a modal popup,
 * whose callback may request a time shift or play a hidden quest event. Callers update the flags
 * through RefreshNode or SetEventUnlocked and toggle the player indicator.
 */
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welravia
{
	public class QuestNode
	{
		/// <summary>
		/// Key for every DialogueLua, QuestLog and purchase lookup in this node.
		/// </summary>
		private string _questMainName;

		private bool _isIAPEvent;
		private bool _isEventUnlocked;
		private bool _isAdditionalEvent;
		private bool _isPurchased;

		private Transform _timelineNode;
		public Button _iconButton;
		private Transform _playerIndicator;
		
		private Image _iconSymbolImage;
		private Image _chainImage;
		private Image _lockImage;
		private Image _playImage;
		private Image _questionImage;
		
		private Transform _questDate;
		private TextMeshProUGUI _questDateText;
		private Transform _questTitle;
		private TextMeshProUGUI _questTitleText;
		
		private Transform _price;
		private TextMeshProUGUI _priceText;
		private GameObject _newNotice;
		
		private GDEGame_NonConsumableIAPProductData _gdeNCIAPProductInfo;
		private string _iapProductID;

		public QuestNode(Transform timelineNode)
		{
			_timelineNode = timelineNode;
			
			_questMainName = timelineNode.name;
			
			_playerIndicator = _timelineNode.Find("UpperIcon/ImagePlayerIndicator");
			
			// Every child lookup uses a fixed hierarchy path. A missing child makes Find return
			// null and the chained GetComponent throw NullReferenceException.
			_iconButton = _timelineNode.Find("Icon/ButtonIcon").GetComponent<Button>();
			_iconSymbolImage = _iconButton.transform.Find("ImageSymbol").GetComponent<Image>();
			_lockImage = _iconButton.transform.Find("Lock/ImageLock").GetComponent<Image>();
			_chainImage = _iconButton.transform.Find("Lock/ImageChain").GetComponent<Image>();
			_playImage = _iconButton.transform.Find("Lock/ImagePlay").GetComponent<Image>();
			_questionImage = _iconButton.transform.Find("Lock/ImageQuestion").GetComponent<Image>();
			
			_questDate = _timelineNode.Find("UpperIcon/QuestDate");
			_questDateText = _timelineNode.Find("UpperIcon/QuestDate/TextQuestDate").GetComponent<TextMeshProUGUI>();
			
			_questTitle = _timelineNode.Find("QuestTitle");
			_questTitleText = _timelineNode.Find("QuestTitle/TextQuestTitle").GetComponent<TextMeshProUGUI>();
			
			_price = _timelineNode.Find("Price");
			_priceText = _timelineNode.Find("Price/ImagePrice/TextPrice").GetComponent<TextMeshProUGUI>();
			_newNotice = _timelineNode.Find("ImageNotice").gameObject;
			
			// The listener is added once, when the node is constructed.
			_iconButton.onClick.AddListener(OnIconButtonClicked);

			Setup();
			_playerIndicator.gameObject.SetActive(false);
		}
		
		private void Setup()
		{
			_isIAPEvent = DialogueLua.GetQuestField(_questMainName, "IsIAPEvent").AsBool;
			if (_isIAPEvent)
			{
				// The product ID is the quest name with an "IAP_" prefix, so quest "Q10" gives
				// "IAP_Q10". Purchase state and product data load only for IAP quests; for the
				// rest, _gdeNCIAPProductInfo stays null.
				_iapProductID = "IAP_" + _questMainName;
				_isPurchased = EncryptedStorage.IsNCIAPProductPurchased(_iapProductID);
				_gdeNCIAPProductInfo = EncryptedStorage.GetNCIAPProductInfo(_iapProductID);
			}

			// These flags are cached here. Clicks use the cached values until RefreshNode or
			// SetEventUnlocked changes them.
			_isAdditionalEvent = DialogueLua.GetQuestField(_questMainName, "IsAdditionalEvent").AsBool;
			_isEventUnlocked = DialogueLua.GetQuestField(_questMainName, "IsEventUnlocked").AsBool;
			_newNotice.SetActive(false);

			SetPlayerIndicatorActive(false);
			
			CheckAndUnlockNode();
			LocalizeText();
		}

		public void LocalizeText()
		{
			// Experiment journal quests share one localized title and show "???" as their date
			// instead of their own event name and date.
			bool isSpecialEvent = DialogueLua.GetQuestField(_questMainName, "IsExperimentJournal").AsBool;
			if (isSpecialEvent)
			{
				_questTitleText.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Timeline_ExperimentJournal);
			}
			else
			{
				_questTitleText.text = DialogueLua.GetLocalizedQuestField(_questMainName, "EventName").AsString;
			}

			// The date field is split on '/', and the first two parts are shown as "a. b", so
			// "3/14" becomes "3. 14". Only the non-journal branch reads split[1], so a date
			// without '/' throws there and not for journals.
			string[] split = DialogueLua.GetQuestField(_questMainName, "Entry_1_Date").AsString.Split('/');
			if (isSpecialEvent)
			{
				_questDateText.text = "???";
			}
			else
			{
				_questDateText.text = string.Format("{0}. {1}", split[0], split[1]);
			}
		}
		
		public void CheckAndUnlockNode()
		{
			//기본 상태 picture처리
			if (!DialogueLua.GetQuestField(_questMainName, "IsCompletedAtLeastOnce").AsBool &&
			    QuestLog.IsQuestUnassigned(_questMainName))
			{
				// A quest that was never completed and is unassigned shows as hidden. The chain
				// appears while it is locked. An unlocked additional event shows play, question
				// mark, date and title. A main quest shows the question mark only, whatever its
				// unlock state. A locked additional event shows the chain alone.
				_chainImage.gameObject.SetActive(!_isEventUnlocked);
				_playImage.gameObject.SetActive(_isAdditionalEvent && _isEventUnlocked);
				_questionImage.gameObject.SetActive((_isAdditionalEvent && _isEventUnlocked) || !_isAdditionalEvent);

				_iconSymbolImage.gameObject.SetActive(false);
				_questDate.gameObject.SetActive(_isAdditionalEvent && _isEventUnlocked);
				_questTitle.gameObject.SetActive(_isAdditionalEvent && _isEventUnlocked);
			}
			else
			{
				// A quest completed once or already assigned shows its symbol, date and title
				// without overlay marks.
				_chainImage.gameObject.SetActive(false);
				_playImage.gameObject.SetActive(false);
				_questionImage.gameObject.SetActive(false);
				_iconSymbolImage.gameObject.SetActive(true);
				
				_questDate.gameObject.SetActive(true);
				_questTitle.gameObject.SetActive(true);
			}
			
			// Lock image and price are hidden in both branches, whatever _isPurchased holds.
			_lockImage.gameObject.SetActive(false);
			_price.gameObject.SetActive(false);
		}

		private void OnIconButtonClicked()
		{
			Debug.Log("OnIconButtonClicked");
			Debug.LogFormat("questMainName : {0}, _isIAPEvent : {1}, _isEventUnlocked : {2}, _isPurchased : {3}", _questMainName, _isIAPEvent, _isEventUnlocked, _isPurchased);
			GUIRefocus.SetGUIFocus(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
			// The checks run in order: experiment journals are refused first, then additional
			// events are handled, then unlocked main quests, and anything left is treated as
			// locked.
			if (JHTools.IsExperimentJournal(_questMainName))
			{
				uFrameKernel.EventAggregator.Publish<ShowModalPopupCommand>(new ShowModalPopupCommand()
				{
					ModalPopupType = ModalPopupType.Notification,
					Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Guide),
					Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_CantTimeShiftToExperimentJournal_Description),
					Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
				});
			}
			else if (_isAdditionalEvent)
			{
				if (_isEventUnlocked)
				{
					string onQuestWarning = null;
					// While a quest is in progress, a warning footer is added to the start prompt;
					// otherwise Footer1 stays null.
					if (MMTools.ConversationManager.QuestManager.IsOnQuest)
					{
						onQuestWarning = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_DoYouPlayHiddenQuestOnQuestWarning_Description);
					}

					// Pressing the first button calls PlayIAPQuestEvent, which publishes
					// PlayIAPQuestEventCommand with this quest name.
					uFrameKernel.Instance.Publish(new ShowModalPopupCommand
					{
						Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_AdditionalCase),
						Description = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_DoYouPlayHiddenQuest_Description), DialogueLua.GetLocalizedQuestField(_questMainName,"EventName").AsString),
						Footer1 = onQuestWarning,
						Button1Callback = PlayIAPQuestEvent,
						Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_nStart),
						Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
					});
				}
				else
				{
					uFrameKernel.Instance.Publish(new ShowModalPopupCommand()
					{
						ModalPopupType = ModalPopupType.Notification,
						Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Guide),
						Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_MustCompletedACertainQuestToStartHiddenQuest_Description),
						Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
					});	
				}
				
			}
			else if (_isEventUnlocked)
			{
				// An unlocked main quest can only be moved to after the first ending. Before that,
				// both a completed quest and an in-progress one get the after-first-ending notice,
				// and an unassigned one gets the not-started notice.
				if (MMTools.DidSeeFirstEnding())
				{
					uFrameKernel.EventAggregator.Publish<ShowModalPopupCommand>(new ShowModalPopupCommand()
					{
						Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_MainCase),
						Description = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_DoYouMoveToThisQuest_Description), DialogueLua.GetLocalizedQuestField(_questMainName,"EventName").AsString),
						Button1Callback = () =>
						{
							uFrameKernel.Instance.Publish(new RunTimeShiftCommand
							{
								QuestMainName = _questMainName
							});
						},
						Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Move),
						Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
					});
				}
				else
				{
					if (DialogueLua.GetQuestField(_questMainName, "IsCompletedAtLeastOnce").AsBool)
					{
						uFrameKernel.EventAggregator.Publish<ShowModalPopupCommand>(new ShowModalPopupCommand()
						{
							ModalPopupType = ModalPopupType.Notification,
							Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Guide),
							Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_CanMoveToThisQuestAfterFirstEnding_Description),
							Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
						});	
					}
					else if (QuestLog.GetQuestState(_questMainName) == QuestState.Unassigned)
					{
						uFrameKernel.Instance.Publish(new ShowModalPopupCommand
						{
							ModalPopupType = ModalPopupType.Notification,
							Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Guide),
							Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_ThisMainQuestHasNotBeenStarted_Description),
							Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
						});
					}
					else
					{
						uFrameKernel.EventAggregator.Publish<ShowModalPopupCommand>(new ShowModalPopupCommand()
						{
							ModalPopupType = ModalPopupType.Notification,
							Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Guide),
							Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_CanMoveToThisQuestAfterFirstEnding_Description),
							Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
						});	
					}
					
					
				}
			}
			//해금이 안된커엔 되지 않았다는 popup을 보여준다.
			else
			{
				uFrameKernel.Instance.Publish(new ShowModalPopupCommand()
				{
					ModalPopupType = ModalPopupType.Notification,
					Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Guide),
					Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Timeline_Popup_MustCompletedACertainQuestToStartHiddenQuest_Description),
					Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
				});	
			}
			
			// This runs after every branch, so any click clears the marker that SetEventUnlocked
			// turned on.
			_newNotice.SetActive(false);
		}

		private void PurchaseStory(EncryptedStorage.CurrencyType currencyType)
		{
			// GOLD uses goldCrownPrice and every other currency uses silverCrownPrice. Both come
			// from product info that Setup loads only for IAP quests.
			int price = 0;
			if (currencyType == EncryptedStorage.CurrencyType.GOLD)
			{
				price = _gdeNCIAPProductInfo.goldCrownPrice;
			}
			else
			{
				price = _gdeNCIAPProductInfo.silverCrownPrice;
			}

			// A shortage publishes the predefined ShortageOfCurrency popup and leaves _isPurchased
			// as it was.
			if (EncryptedStorage.IsCurrencyPayble(currencyType, price))
			{
				if (EncryptedStorage.PurchaseNCIAPProduct(currencyType, _iapProductID))
				{
					//UI update
					_isPurchased = true;
					// Redraws the icon state after the purchase flag changes.
					CheckAndUnlockNode();
				}
				else
				{
					Debug.LogError("Failed Purchasing IAPProduct. productID is : " + _iapProductID);
					_isPurchased = false;
				}
			}
			else
			{
				uFrameKernel.Instance.Publish(new ShowPredefinedPopupCommand{PredefinedPopupType = PredefinedPopupType.ShortageOfCurrency});
				//수급 부족 처리
			}
		}

		private bool IsPurchased()
		{
			// Reads storage directly instead of the cached _isPurchased field.
			return EncryptedStorage.IsNCIAPProductPurchased(_iapProductID);
		}
		
		private void PlayIAPQuestEvent()
		{
			Debug.Log("questMainName : " + _questMainName);
			uFrameKernel.Instance.Publish(new PlayIAPQuestEventCommand
			{
				IAPQuestEventMainName = _questMainName
			});
		}
		
		/// <summary>
		/// Sets the flag and shows the new-notice marker but does not redraw the icons.
		/// CheckAndUnlockNode or RefreshNode does that.
		/// </summary>
		public void SetEventUnlocked(bool isEventUnlocked)
		{
			Debug.Log("isEventUnlocked : " + isEventUnlocked);
			_isEventUnlocked = isEventUnlocked;
			_newNotice.SetActive(true);
		}
		
		public void SetPlayerIndicatorActive(bool active)
		{
			_playerIndicator.gameObject.SetActive(active);
		}
		
		public void SetPlayerIndicatorInactive()
		{
			_playerIndicator.gameObject.SetActive(false);
		}

		/// <summary>
		/// Re-reads purchase state only for IAP additional events, re-reads the unlocked flag for
		/// every quest, then redraws. IsAdditionalEvent and IsIAPEvent keep their Setup values.
		/// </summary>
		public void RefreshNode()
		{
			if (_isAdditionalEvent && _isIAPEvent)
			{
				_isPurchased = EncryptedStorage.IsNCIAPProductPurchased(_iapProductID);
			}

			_isEventUnlocked = DialogueLua.GetQuestField(_questMainName, "IsEventUnlocked").AsBool;

			CheckAndUnlockNode();
		}
	}
}
