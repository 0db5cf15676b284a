/*
 * Drives a quest popup that shows a quest's title, description and portrait, with play and cancel
 * buttons and a panel for buying the quest with gold or silver or watching an ad. Awake caches the
 * child widgets by hierarchy path. A ShowQuestPopupUICommand is stored and the popup is shown.
 * OnActive then renders from that stored command and takes controller focus. The purchase buttons
 * open a confirmation modal whose purchase button runs PurchaseStory, and the ads badge is
 * refreshed whenever SetAdsCountBadgeCommand arrives.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welravia
{
    public class BaseQuestPopupUIView : BaseQuestPopupUIViewBase
    {
        /// <summary>
        /// The quest's MainName is appended to build the sprite key, so quest "Q1" loads
        /// "Sprite_UI_QuestPopup_Background_Portrait_Q1".
        /// </summary>
        private const string _SPRITE_QUEST_POPUP_BACKGROUND_PORTRAIT_PREFIX = "Sprite_UI_QuestPopup_Background_Portrait_";

        /// <summary>
        /// Holds the last received show command, which is null until the first one arrives;
        /// OnActive and both purchase handlers read QuestInfo from it.
        /// </summary>
        private ShowQuestPopupUICommand _showQuestPopopCommand;

        private Image _backgroundPortraitImage;

        private TMPro.TextMeshProUGUI _titleText;
        private TMPro.TextMeshProUGUI _descriptionText;

        private Transform _purchasePanel;

        private Button _purchaseByGoldButton;
        private Button _purchaseBySilverButton;

        private TMPro.TextMeshProUGUI _purchaseByGoldButtonText;
        private TMPro.TextMeshProUGUI _purchaseBySilverButtonText;

        private TMPro.TextMeshProUGUI _remainingAdsCountText;
        private TMPro.TextMeshProUGUI _adsRewardText;

        private Button _playButton;
        private Button _adsButton;

        private Button _cancelButton;

        /// <summary>
        /// Every widget is found by a fixed path under uiContainer, so a renamed or moved child
        /// makes Find return null and the chained GetComponent throw here, before any other method
        /// runs.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            _backgroundPortraitImage = uiContainer.transform.Find("Background/ImagePortrait").GetComponent<Image>();

            _titleText = uiContainer.transform.Find("Title/Text").GetComponent<TMPro.TextMeshProUGUI>();
            _descriptionText = uiContainer.transform.Find("Description/Text").GetComponent<TMPro.TextMeshProUGUI>();

            _purchasePanel = uiContainer.transform.Find("PanelPurchase");
            _purchaseByGoldButton = _purchasePanel.Find("PurchaseButtons/ButtonPurchaseByGold").GetComponent<Button>();
            _purchaseBySilverButton = _purchasePanel.Find("PurchaseButtons/ButtonPurchaseBySilver").GetComponent<Button>();
            _purchaseByGoldButtonText = _purchaseByGoldButton.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();
            _purchaseBySilverButtonText = _purchaseBySilverButton.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();
            _adsButton = _purchasePanel.transform.Find("ButtonAds").GetComponent<Button>();
            _remainingAdsCountText = _adsButton.transform.Find("ImageRemaining/Text").GetComponent<TMPro.TextMeshProUGUI>();
            _adsRewardText = _adsButton.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();

            _playButton = uiContainer.transform.Find("ButtonPlay").GetComponent<Button>();
            _cancelButton = uiContainer.transform.Find("ButtonCancel").GetComponent<Button>();
        }

        /// <summary>
        /// The ads badge and the ad reward text are filled once here; later only the badge is
        /// refreshed, through SetAdsCountBadgeCommand.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            BaseQuestPopupUI.PopupType = PopupType.OnScreen;

            SetRemainingAdsCountText();

            SetRewardPrice();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // The command is stored before ExecuteShow so that the field is already set when the
            // popup becomes active and OnActive renders it.
            this.OnEvent<ShowQuestPopupUICommand>()
                .Subscribe(a =>
                {
                    _showQuestPopopCommand = a;

                    BaseQuestPopupUI.ExecuteShow();
                }).DisposeWith(this);
            this.OnEvent<SetAdsCountBadgeCommand>()
                .Subscribe(_ =>
                {
                    SetRemainingAdsCountText();
                }).DisposeWith(this);
        }


        /// <summary>
        /// Play and cancel are not bound here, because their listeners depend on each command's
        /// callbacks and are rebuilt on every show.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_purchaseByGoldButton, OnPurchaseByGoldButtonClicked);
            this.BindButtonToHandler(_purchaseBySilverButton, OnPurchaseBySilverButtonClicked);
            this.BindButtonToHandler(_adsButton, OnAdsButtonClicked);
        }

        protected override void OnActive()
        {
            base.OnActive();
            // This needs a ShowQuestPopupUICommand to have arrived first, since ShowQuestPopup
            // reads command.QuestInfo without a null check.
            ShowQuestPopup(_showQuestPopopCommand);

            // The handler is registered and then ChangeFocus is sent, so focus moves onto the play
            // button as soon as the popup opens.
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        protected override void OnInactive()
        {
            base.OnInactive();
            // 기존 UI를 닫고, 다른 UI가 떠야할 때 Controll에서 이 함수 절차에 따라 호출 시 null로 인해 에러 발생
            // 따라서 instance가 있는 경우에만 Controll을 호출.
            if(XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }
        /// <summary>
        /// ChangeFocus is the only input handled here, and every input returns false.
        /// </summary>
        private bool OnControllDialog(XBoxControll controllNumber)
        {
            switch (controllNumber)
            {
                case XBoxControll.ChangeFocus:
                    GUIRefocus.SetGUIFocus(_playButton.gameObject);
                    break;
            }
            return false;
        }

        private void SetRewardPrice()
        {
            // Reads the ad reward row by its data key and shows its silver amount after an inline
            // sprite tag, so a reward of 30 displays as the silver icon followed by " +30".
            GDEGame_RepeatableRewardProductData ads = new GDEGame_RepeatableRewardProductData(GDEItemKeys.Game_RepeatableRewardProduct_R_Reward_Ads);
            _adsRewardText.text = "<sprite name=\"Silver\"> +" + ads.rewardSilverCrown;
        }

        /// <summary>
        /// The title and description, then the portrait, then the button listeners and finally the
        /// button visibility are set from the same command.
        /// </summary>
        private void ShowQuestPopup(ShowQuestPopupUICommand command)
        {
            Debug.Log("quest main name : " + command.QuestInfo.MainName);
            SetQuestText(command.QuestInfo.MainName);

            SetBackgroundPortraitImage(command.QuestInfo);

            BindPlayButtonToCallback(command.OkCallback, () =>
            {
                StartCoroutine(OnTriggerWindowCancelCoroutine(command.QuestInfo.MainName));
            });

            SetButtons(command.QuestInfo);
        }

        private void SetBackgroundPortraitImage(EventDetailInfo questDetailInfo)
        {
            _backgroundPortraitImage.sprite = ResourceManager.GetSpriteByGDEKey(_SPRITE_QUEST_POPUP_BACKGROUND_PORTRAIT_PREFIX + questDetailInfo.MainName,
                      ResourceManager.CacheLifeTime.None);
        }

        private void SetQuestText(string questMainName)
        {
            // Both strings come from the dialogue system's localized quest fields "EventName" and
            // "TriggerDescription", keyed by MainName.
            _titleText.text = DialogueLua.GetLocalizedQuestField(questMainName, "EventName").AsString;
            _descriptionText.text = DialogueLua.GetLocalizedQuestField(questMainName, "TriggerDescription").AsString;
        }

        private void BindPlayButtonToCallback(UnityEngine.Events.UnityAction okCallback, UnityEngine.Events.UnityAction cancelCallback)
        {
            // Clearing first keeps listeners from earlier shows from piling up. Play closes and
            // then runs okCallback, while cancel runs cancelCallback and then closes, following
            // the order in which the listeners are added.
            _playButton.onClick.RemoveAllListeners();
            _playButton.onClick.AddListener(ExecuteClose);
            if (okCallback != null)
            {
                _playButton.onClick.AddListener(okCallback);
            }
            _playButton.gameObject.SetActive(true);

            _cancelButton.onClick.RemoveAllListeners();
            if (cancelCallback != null)
            {
                _cancelButton.onClick.AddListener(cancelCallback);
            }
            _cancelButton.onClick.AddListener(ExecuteClose);
            _cancelButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// The quest info is not consulted: each call hides the purchase panel and shows the play
        /// button, including the call made after a successful purchase.
        /// </summary>
        private void SetButtons(EventDetailInfo questDetailInfo)
        {
            _purchasePanel.gameObject.SetActive(false);
            _playButton.gameObject.SetActive(true);
        }

        private IEnumerator OnTriggerWindowCancelCoroutine(string questMainName)
        {
            // The return point is a scene object named "QuestCancel_" plus MainName; if none is
            // found the coroutine ends without moving the player.
            var cancelPosName = "QuestCancel_" + questMainName;

            var goCancelPos = MMTools.GetObject(ObjectType.Position_QuestCancel, cancelPosName);
            if (goCancelPos != null)
            {
                // Waits for the player-return coroutine to finish before this one ends.
                yield return StartCoroutine(MMHelper.ReturnPlayerToPos(goCancelPos.transform));
            }
        }

        /// <summary>
        /// The product id is "IAP_" plus MainName. GOLD reads goldCrownPrice and any other currency
        /// reads silverCrownPrice. A payable price with a successful purchase hides the currency UI
        /// and resets the buttons. A payable price with a failed purchase only logs. An unpayable
        /// price shows the shortage popup and the currency UI.
        /// </summary>
        private void PurchaseStory(EncryptedStorage.CurrencyType currencyType, EventDetailInfo questDetailInfo)
        {
            string productId = "IAP_" + questDetailInfo.MainName;
            GDEGame_NonConsumableIAPProductData productInfo = EncryptedStorage.GetNCIAPProductInfo(productId);

            int price = 0;
            if (currencyType == EncryptedStorage.CurrencyType.GOLD)
            {
                price = productInfo.goldCrownPrice;
            }
            else
            {
                price = productInfo.silverCrownPrice;
            }
            
            if (EncryptedStorage.IsCurrencyPayble(currencyType, price))
            {
                if (EncryptedStorage.PurchaseNCIAPProduct(currencyType, productId))
                {
                    Publish(new HideCurrencyUICommand());
                    SetButtons(_showQuestPopopCommand.QuestInfo);
                }
                else
                {
                    Debug.LogError("Failed Purchasing IAPProduct. productID is : " + productId);
                }
            }
            else
            {
                // The shortage popup goes through the kernel's Publish, while the currency UI uses
                // the view's own Publish.
                this.Kernel().Publish(new ShowPredefinedPopupCommand() { PredefinedPopupType = PredefinedPopupType.ShortageOfCurrency});
                Publish(new ShowCurrencyUICommand());
            }
        }

        #region Event Handler

        /// <summary>
        /// Nothing is bought on click. A confirmation modal is published, and only its first button
        /// calls PurchaseStory with GOLD. The currency UI is shown alongside the modal.
        /// </summary>
        private void OnPurchaseByGoldButtonClicked()
        {
            // The local captures this QuestInfo reference for the modal callback, so a later show
            // command does not change which quest is bought.
            var questDetailInfo = _showQuestPopopCommand.QuestInfo;

            string productId = "IAP_" + questDetailInfo.MainName;
            GDEGame_NonConsumableIAPProductData productInfo = EncryptedStorage.GetNCIAPProductInfo(productId);

            string header = null;
            string description = null;
            // Additional events use the additional-case header and question and other quests use
            // the main-case ones; both fill the question's format placeholder with the quest's
            // localized EventName.
            if (questDetailInfo.IsAdditionalEvent())
            {
                header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_AdditionalCase);
                string contentFormat = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_DoYouBuyAdditionalCase);
                var result = DialogueLua.GetLocalizedQuestField(questDetailInfo.MainName, "EventName");
                description = string.Format(contentFormat, result.AsString);
            }
            else
            {
                header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_MainCase);
                string contentFormat = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_DoYouBuyMainCase);
                var result = DialogueLua.GetLocalizedQuestField(questDetailInfo.MainName, "EventName");
                description = string.Format(contentFormat, result.AsString);
            }

            Publish(new ShowModalPopupCommand()
            {
                Header = header,
                Description = description,
                Footer1 = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_PriceWithGoldCrownIcon), productInfo.goldCrownPrice),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Purchase),
                Button1Callback = () => { PurchaseStory(EncryptedStorage.CurrencyType.GOLD, questDetailInfo); },
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
            });

            Publish(new ShowCurrencyUICommand());
        }

        /// <summary>
        /// This mirrors the gold handler but uses the silver price text, silverCrownPrice and the
        /// SILVER currency.
        /// </summary>
        private void OnPurchaseBySilverButtonClicked()
        {
            var questDetailInfo = _showQuestPopopCommand.QuestInfo;

            string productId = "IAP_" + questDetailInfo.MainName;
            GDEGame_NonConsumableIAPProductData productInfo = EncryptedStorage.GetNCIAPProductInfo(productId);

            string header = null;
            string description = null;
            if (questDetailInfo.IsAdditionalEvent())
            {
                header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_AdditionalCase);
                string contentFormat = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_DoYouBuyAdditionalCase);
                var result = DialogueLua.GetLocalizedQuestField(questDetailInfo.MainName, "EventName");
                description = string.Format(contentFormat, result.AsString);
            }
            else
            {
                header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_MainCase);
                string contentFormat = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_DoYouBuyMainCase);
                var result = DialogueLua.GetLocalizedQuestField(questDetailInfo.MainName, "EventName");
                description = string.Format(contentFormat, result.AsString);
            }

            Publish(new ShowModalPopupCommand()
            {
                Header = header,
                Description = description,
                Footer1 = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_PriceWithSilverCrownIcon), productInfo.silverCrownPrice),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Purchase),
                Button1Callback = () => { PurchaseStory(EncryptedStorage.CurrencyType.SILVER, questDetailInfo); },
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
            });

            Publish(new ShowCurrencyUICommand());
            
        }

        private void OnAdsButtonClicked()
        {
            // The ads popup is published only from the success callback of the connection check;
            // null is passed as the second callback.
            StartCoroutine(MMHelper.Instance.ValidateInternetConnect(() =>
            {
                Publish(new ShowAdsPopupCommand()
                {
                    AdsType = AdsType.Shop
                });
            }, null));
        }

        #endregion
        
        /// <summary>
        /// The count is read from obscured prefs under "Key_RemainingShopAdsCount". The text's
        /// parent object, the badge, is hidden when the count is 0 or less, so a count of 2 shows
        /// "2" on a visible badge.
        /// </summary>
        private void SetRemainingAdsCountText()
        {
            int remainingAdsCount = ObscuredPrefs.GetInt("Key_RemainingShopAdsCount");
            _remainingAdsCountText.text = remainingAdsCount.ToString();
            _remainingAdsCountText.transform.parent.gameObject.SetActive(remainingAdsCount > 0);
        }

        public enum QuestPopupState
        {
            None,
            Show,
            Ok,
            Cancel
        }
    }
}
