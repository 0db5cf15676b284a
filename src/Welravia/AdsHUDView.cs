/*
 * Runs the HUD button that offers shop ads, and keeps it hidden once either of two store packages
 * has been bought. The button starts hidden in Awake, and Initialize shows it only when neither
 * package is recorded as purchased. A purchase event for either package closes it. While the HUD
 * is active, one coroutine polls AdsService every real-time second and shows an mm:ss countdown,
 * keeping the button disabled until the wait reaches zero. Game status events start and stop that
 * countdown, and a click checks connectivity before publishing the ads popup command.
 */
using System;
using System.Collections;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uFrame.MVVM.Bindings;

namespace Welravia
{
    public class AdsHUDView : AdsHUDViewBase
    {
        private Button _hudButton;
        private TextMeshProUGUI _hudButtonNameText;
        private TextMeshProUGUI _timeRemainingText;

        /// <summary>
        /// Reused for every countdown tick and cleared before each format, so the once-a-second
        /// update does not allocate a new builder.
        /// </summary>
        private readonly StringBuilder _updateTimerStringBuilder = new StringBuilder();

        /// <summary>
        /// Handle to the running countdown. StartAdsWaitingTimer stops the previous one through
        /// this field before starting another, so at most one countdown started here is running.
        /// </summary>
        private Coroutine _adsTimeWaitingCoroutine;
        private TextMeshProUGUI _remainingAdsCountText;

        private int _rewardCrown;


        protected override void Awake()
        {
            base.Awake();

            _hudButton = uiContainer.GetComponent<Button>();
            _hudButtonNameText = uiContainer.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
            _timeRemainingText = uiContainer.transform.Find("TextTimeRemaining").GetComponent<TextMeshProUGUI>();
            _remainingAdsCountText = uiContainer.transform.Find("ImageRemaining/Text").GetComponent<TextMeshProUGUI>();

            // The HUD stays hidden until Initialize has checked the purchase history.
            uiContainer.gameObject.SetActive(false);
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_hudButton, OnAdsHUDButtonClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // 구매 완료
            OnEvent<IAPHelper.PurchasedStorePackageProductEvent>()
                .Where(_ => BaseUI.IsActive)
                .Where(a => string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1") || string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1dc"))
                .Subscribe(_ => ExecuteClose())
                .DisposeWith(this);

            // Refreshes the remaining-count badge, which also restarts the countdown. Unlike the
            // status subscriptions below, this one is not gated on BaseUI.IsActive.
            OnEvent<SetAdsCountBadgeCommand>()
                .Subscribe(_ => SetRemainingAdsCountText())
                .DisposeWith(this);

            // Returning to the Normal status restarts the countdown from the current AdsService
            // wait; any other status stops it. Both are ignored while the HUD is inactive.
            OnEvent<GameStatusChangedEvent>()
                .Where(_ => BaseUI.IsActive)
                .Where(a => a.Status == GameStatus.Normal)
                .Subscribe(_ => StartAdsWaitingTimer())
                .DisposeWith(this);

            OnEvent<GameStatusChangedEvent>()
                .Where(_ => BaseUI.IsActive)
                .Where(a => a.Status != GameStatus.Normal)
                .Subscribe(_ => StopTimer())
                .DisposeWith(this);
        }



        protected override void Initialize()
        {
            base.Initialize();

            // HUD는 끄고 시작해서 구매 이력이 없으면 켜준다.
            if (EncryptedStorage.IsStoreProductPurchased("dorvivex.jekyllandhyde.package1") == false && EncryptedStorage.IsStoreProductPurchased("dorvivex.jekyllandhyde.package1dc") == false)
            {
                ExecuteShow();
            }

            // Runs whether or not the HUD was shown, so the badge and countdown are set up either
            // way.
            SetRemainingAdsCountText();
        }


        protected override void OnActive()
        {
            base.OnActive();

            // Start the waiting timer to use ads 
            StartAdsWaitingTimer();
        }


        protected override void OnInactive()
        {
            base.OnInactive();

            StopTimer();
            // Hides the button itself as well as the countdown text.
            _hudButton.gameObject.SetActive(false);
        }

        public override void ShowExecuted(ShowCommand command)
        {
            // ShowExecuted only sets IsActive when it is false, while CloseExecuted always clears
            // it.
            if (!BaseUI.IsActive)
                BaseUI.IsActive = true;
        }

        public override void CloseExecuted(CloseCommand command)
        {
            BaseUI.IsActive = false;
        }

        private void StartAdsWaitingTimer()
        {
            if (_adsTimeWaitingCoroutine != null)
                StopCoroutine(_adsTimeWaitingCoroutine);

            _adsTimeWaitingCoroutine = StartCoroutine(UpdateAdsWaitingTimer());
        }

        private IEnumerator UpdateAdsWaitingTimer()
        {
            // The wait is read again from AdsService after every tick instead of being counted
            // down locally, so the display follows the service's own clock.
            var timespan = AdsService.GetShopAdsWaitingTimeSpan();

            _hudButton.interactable = false;
            _timeRemainingText.gameObject.SetActive(true);
            _hudButtonNameText.gameObject.SetActive(false);

            // The loop ends as soon as the remaining time is zero or negative. A wait that is
            // already over skips the loop and enables the button at once.
            while (timespan.TotalSeconds > double.Epsilon)
            {
                _updateTimerStringBuilder.Clear();
                // Only the Minutes and Seconds components are printed, so a span of 1 h 5 m 3 s
                // shows as "05:03".
                _updateTimerStringBuilder.AppendFormat("{0:D2}:{1:D2}", timespan.Minutes, timespan.Seconds);
                _timeRemainingText.text = _updateTimerStringBuilder.ToString();

                // Realtime waiting keeps the countdown moving even when Time.timeScale is changed.
                yield return new WaitForSecondsRealtime(1f);

                timespan = AdsService.GetShopAdsWaitingTimeSpan();
            }

            // Reached only when the wait has run out, so a stopped coroutine leaves the button
            // disabled and the name text hidden.
            _timeRemainingText.gameObject.SetActive(false);
            _hudButtonNameText.gameObject.SetActive(true);
            _hudButton.interactable = true;
        }

        private void StopTimer()
        {
            // StopTimer hides only the countdown text. It leaves the button's interactable state
            // and the name text as they were.
            if (_adsTimeWaitingCoroutine != null)
                StopCoroutine(_adsTimeWaitingCoroutine);

            _timeRemainingText.gameObject.SetActive(false);
        }

        private void OnAdsHUDButtonClicked()
        {
            // Disabled immediately so repeated taps cannot start several connection checks before
            // one completes.
            _hudButton.interactable = false;

            // The first callback publishes the shop ads popup, and its CallbackOnFail re-enables
            // the button. The second callback keeps the button disabled.
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.ValidateInternetConnect(
                () =>
                {
                    Publish(new ShowAdsPopupCommand
                    {
                        AdsType = AdsType.Shop,
                        CallbackOnFail = () => _hudButton.interactable = true
                    });
                },
                () => _hudButton.interactable = false));
        }

        private void SetRemainingAdsCountText()
        {
            // The count is read from ObscuredPrefs, not from a view model.
            var remainingShopAdsCount = ObscuredPrefs.GetInt("Key_RemainingShopAdsCount");

            _remainingAdsCountText.text = remainingShopAdsCount.ToString();
            // The badge is the text's parent object and is shown only for a count above zero.
            _remainingAdsCountText.transform.parent.gameObject.SetActive(remainingShopAdsCount > 0);

            StartAdsWaitingTimer();
        }
    }
}
