/*
 * Runs a store promotion popup: Awake finds its child widgets by fixed hierarchy paths and loads
 * the promotion data for a configured key, and Bind wires the purchase and close buttons.
 * SubscribeEvent listens for a purchase of this promotion's product and for language changes.
 * Initialize marks the popup as on-screen and fills in the prices, the discount rate and the
 * quest-remaining text. Buying goes through IAPHelper, and only the matching purchase event
 * disables the button and shows the purchased marker. A countdown coroutine writes into the same
 * time-remaining label, and StartTimer and StopTimer share one coroutine handle.
 */
using System;
using System.Collections;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Welravia
{
    public class PromotionPopupUIView : PromotionPopupUIViewBase
    {
        /// <summary>
        /// Key used in Awake to build the promotion data, so it must be set before Awake runs.
        /// </summary>
        public string promotionGDEKey;

        Button _purchaseButton;
        Button _closeButton;
        Transform _purchasedImage;

        Transform _timeRemaining;
        TextMeshProUGUI _timeRemainingText;
        StringBuilder _updateTimerStringBuilder = new StringBuilder();
        /// <summary>
        /// Handle of the running countdown, kept so a restart or a stop can cancel the earlier
        /// coroutine.
        /// </summary>
        Coroutine _updateTimerCoroutine;

        Text _originPriceText;
        Text _specialPriceText;

        TextMeshProUGUI _discountRateText;

        GDEGame_PromotionData _promotionGDEData;

        void OnEnable()
        {
            Debug.Log("OnEnable");
            // Refreshes the quest count each time the popup is re-enabled, since quest progress
            // may have changed while it was hidden.
            SetQuestLeftText();
        }

        protected override void Awake()
        {
            base.Awake();

            // These paths must match the prefab hierarchy; if a child is renamed, Find returns
            // null and the chained call throws.
            _timeRemaining = uiContainer.transform.Find("Bottom/TimeRemaining");
            _timeRemainingText = _timeRemaining.Find("TextTimeRemaining").GetComponent<TextMeshProUGUI>();

            _purchaseButton = uiContainer.transform.Find("Bottom/PurchaseButton").GetComponent<Button>();
            _purchasedImage = _purchaseButton.transform.Find("ImagePurchased");

            _closeButton = uiContainer.transform.Find("CloseButton").GetComponent<Button>();

            _originPriceText = uiContainer.transform.Find("Top/Price/StorePrice/Price/Text").GetComponent<Text>();
            _specialPriceText = uiContainer.transform.Find("Top/Price/SpecialPrice/Price/Text").GetComponent<Text>();

            _discountRateText = uiContainer.transform.Find("Top/Price/DiscountRate/Text").GetComponent<TextMeshProUGUI>();

            // Every later price, quest and timer method reads this object, so it must exist before
            // Bind, SubscribeEvent or Initialize use it.
            _promotionGDEData = new GDEGame_PromotionData(promotionGDEKey);
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_purchaseButton, OnPurchaseButtonClicked);
            this.BindButtonToHandler(_closeButton, () => this.Publish(new ClosePromotionPopupUICommand()));
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // The filter keeps purchases of other store packages from marking this popup as
            // bought.
            this.OnEvent<IAPHelper.PurchasedStorePackageProductEvent>()
                .Where(a => string.Equals(a.storeProductID, _promotionGDEData.promotionStoreProductID))
                .Subscribe(_ => OnPurchasedPromotionProduct())
                .DisposeWith(this);

            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ => LocalizeText())
                .DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            PromotionPopupUI.PopupType = PopupType.OnScreen;

            Setup();
        }

        private void Setup()
        {
            SetPrice();
            SetQuestLeftText();
            SetDiscountRateText();
        }

        private void LocalizeText()
        {
            SetQuestLeftText();
            SetDiscountRateText();
        }

        void SetQuestLeftText()
        {
            // Only the "Chapter" end type writes text here; for other types the label keeps
            // whatever it held, such as the timer text.
            if(string.Equals(_promotionGDEData.promotionEndType, "Chapter"))
            {
                var lastSavedQuestMain = DialogueLua.GetVariable("LastSavedQuestMainName").AsString;
                var currentQuestMainOrder = DialogueLua.GetQuestField(lastSavedQuestMain, "QuestGameOrder").AsInt;
                var questLeftUntilChapter1IsCompleted = DSHelper.HowManyQuestReaminUntilTheChapter(currentQuestMainOrder, _promotionGDEData.promotionEndChapter);

                // An unfinished current quest is counted too, so a helper result of 3 is shown as
                // 4.
                if (!QuestLog.IsQuestSuccessful(lastSavedQuestMain))
                {
                    questLeftUntilChapter1IsCompleted++;
                }
                // The chapter is shown one higher than the stored value, so a stored 0 is
                // displayed as chapter 1.
                _timeRemainingText.text = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuestLeftUntilChapterIsCompleted), _promotionGDEData.promotionEndChapter + 1, questLeftUntilChapter1IsCompleted);
            }
        }

        void SetDiscountRateText()
        {
            var originStoreProduct = IAPHelper.GetProduct(_promotionGDEData.comparisonStoreProductID);
            var specialStoreProduct = IAPHelper.GetProduct(_promotionGDEData.promotionStoreProductID);
            
            // The rate stays 0 when either product is not found, so the label then shows a 0%
            // discount.
            var discountRate = 0;
            
            var originPrice = 0f;
            var specialPrice = 0f;
            if ((originStoreProduct != null) && (specialStoreProduct != null))
            {
                originPrice = (float) originStoreProduct.metadata.localizedPrice;
                specialPrice = (float) specialStoreProduct.metadata.localizedPrice;
                // Rounds up to a whole percent: an original price of 10.00 and a special price of
                // 6.99 give (1 − 0.699) × 100 = 30.1, which displays as 31.
                discountRate = Mathf.CeilToInt((1 - specialPrice / originPrice) * 100);
            }

            _discountRateText.text = string.Format(
                ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Promotion_AdditionalDiscount),
                discountRate);
        }

        void SetPrice()
        {
            _originPriceText.text = IAPHelper.GetPriceText(_promotionGDEData.comparisonStoreProductID);
            _specialPriceText.text = IAPHelper.GetPriceText(_promotionGDEData.promotionStoreProductID);
        }

        void OnPurchaseButtonClicked()
        {
            IAPHelper.BuyProduct(_promotionGDEData.promotionStoreProductID);
        }

        void OnPurchasedPromotionProduct()
        {
            Debug.Log("OnPurchasedPromotionProduc");
            SetPurchaseButtonInteractable(false);
        }

        void SetPurchaseButtonInteractable(bool active)
        {
            _purchaseButton.interactable = active;
            // The purchased image is always shown in the opposite state to the button's
            // interactable flag.
            _purchasedImage.gameObject.SetActive(!active);
        }

        void StartTimer()
        {
            // Stops the previous countdown so that two coroutines never write to the label at
            // once.
            if (_updateTimerCoroutine != null)
                StopCoroutine(_updateTimerCoroutine);

            _updateTimerCoroutine = StartCoroutine(UpdateTimer());
        }

        IEnumerator UpdateTimer()
        {
            // The start date is stored as a string in ObscuredPrefs and is parsed with the current
            // culture's date rules.
            var promotionStartDateTime = Convert.ToDateTime(ObscuredPrefs.GetString(_promotionGDEData.promotionStartDateOPKey));
            var timespan = MMTools.GetTimeRemainingTimespan(promotionStartDateTime, _promotionGDEData.periodMinute);

            _timeRemaining.gameObject.SetActive(true);
            // The remaining time is recomputed after each real-time second, so the countdown
            // ignores Time.timeScale and stops once no time is left.
            while (timespan.TotalSeconds > double.Epsilon)
            {
                _updateTimerStringBuilder.Clear();
                // Formats whole hours, then minutes and seconds padded to two digits; for example,
                // 1 h 5 m 3 s is shown as 1:05:03.
                _updateTimerStringBuilder.AppendFormat("{0}:{1:D2}:{2:D2}", timespan.Hours, timespan.Minutes, timespan.Seconds);
                _timeRemainingText.text = _updateTimerStringBuilder.ToString();

                yield return new WaitForSecondsRealtime(1f);
                timespan = MMTools.GetTimeRemainingTimespan(promotionStartDateTime, _promotionGDEData.periodMinute);
            }
            // Hides the label once the promotion period has run out.
            _timeRemaining.gameObject.SetActive(false);
        }

        void StopTimer()
        {
            if (_updateTimerCoroutine != null)
                StopCoroutine(_updateTimerCoroutine);
            // Hides the label even when no countdown was ever started.
            _timeRemaining.gameObject.SetActive(false);
        }
    }
}
