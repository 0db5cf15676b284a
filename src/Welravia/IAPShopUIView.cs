/*
 * Builds and runs an in-app shop screen. On Initialize it wraps six child product buttons in
 * StoreProduct objects keyed by store product id, fills in the reward-ad label, shows or hides the
 * crown guide button, and sums the gold-crown prices of non-consumable content. Each activation
 * re-reads store prices and restarts a one-second countdown that keeps the ads button disabled
 * until the service's waiting time runs out; deactivation stops that countdown. Purchase events
 * published through the uFrame kernel mark package cards as purchased and hide the crown guide
 * button. Bind and Initialize use the controls that Awake looks up by path, so those lookups must
 * already have run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Welravia
{
    public class IAPShopUIView : IAPShopUIViewBase
    {
        private Button _closeButton;
        private Button _adsButton;
        private Transform _adsTimeWaiting;
        private TextMeshProUGUI _adsTimeWaitingText;
        /// <summary>
        /// Handle of the running countdown coroutine. StartAdsWaitingTimer stops any earlier run
        /// before starting a new one, and OnInactive uses it to stop the current run.
        /// </summary>
        private Coroutine _adsTimeWaitingCoroutine;
        private TextMeshProUGUI _adsRewardCrownText;
        private TextMeshProUGUI _remainingAdsCountText;
        private Button _restorePurchaseButton;

        private Button _crownGuideButton;
        private GameObject _crownGuidePopup;
        private TextMeshProUGUI _storyPackageRequiredCrownText;
        private TextMeshProUGUI _illustPackageRequiredCrownText;
        private TextMeshProUGUI _requiredTotalCrownText;
        private Button         _closeCrownGuidePopupButton;

        /// <summary>
        /// Both totals start at zero and are built with += in
        /// InitTotalGoldCrownToBuyStoryAndIllstContents, so they are only correct if that method
        /// runs once per view instance.
        /// </summary>
        private int _totalGoldCrownToBuyAllIAPEvent;
        private int _totalGoldCrownToBuyAllIllust;

        /// <summary>
        /// Wraps one product button. The constructor loads the GDE record by key, reads the store
        /// id from it, wires the click, and finds the ProductName/Text and ProductPrice/Text
        /// children. If a child is missing, Find returns null and the GetComponent call throws.
        /// </summary>
        public class StoreProduct
        {
            protected GameDataEditor.GDEGame_StoreProductData _storeProductGDEData;
            protected string                                  _storeProductID;
            protected ProductType                             _productType;
            protected Button                                  _purchaseButton;
            protected GameObject                              _gameObject;
            protected TextMeshProUGUI                         _productNameText;
            protected Text                                    _priceText;

            public StoreProduct( GameObject go, string storeProductGDEKey )
            {
                _storeProductGDEData = new GameDataEditor.GDEGame_StoreProductData( storeProductGDEKey );
                _gameObject          = go;
                _storeProductID      = _storeProductGDEData.storeProductID;
                _purchaseButton      = go.GetComponent<Button>();
                _purchaseButton.onClick.AddListener( OnPurchaseButtonClicked );

                _productNameText = go.transform.Find( "ProductName/Text" ).GetComponent<TextMeshProUGUI>();
                _priceText       = go.transform.Find( "ProductPrice/Text" ).GetComponent<Text>();
            }

            /// <summary>
            /// Virtual. Each subclass calls it at the end of its own constructor, after its extra
            /// fields are assigned, so overrides can use those fields.
            /// </summary>
            public virtual void Setup()
            {
                SetPriceText();
            }

            /// <summary>
            /// Empty hook. Overrides call it first and then do their own purchase action.
            /// </summary>
            public virtual void OnPurchaseButtonClicked()
            {
            }

            public void SetActive( bool active )
            {
                _gameObject.SetActive( active );
            }

            /// <summary>
            /// Runs during Setup and again on every OnActive through RefreshStoreProductPrice, so
            /// the label is re-read from IAPHelper.GetPriceText each time the shop becomes active.
            /// </summary>
            public void SetPriceText()
            {
                _priceText.text = IAPHelper.GetPriceText( _storeProductID );
            }
        }

        /// <summary>
        /// Crown currency card. A click goes straight to IAPHelper.BuyProduct with the store id,
        /// with no confirmation popup.
        /// </summary>
        public class StoreProductCurrency : StoreProduct
        {
            public StoreProductCurrency( GameObject go, string storeProductGDEKey ) : base( go, storeProductGDEKey )
            {
                Setup();
            }

            public override void Setup()
            {
                base.Setup();
                // With crownAmount 600 this gives "<sprite name="Gold"> 600", and TextMeshPro
                // draws the sprite tag as an inline icon before the number.
                _productNameText.text = $"<sprite name=\"Gold\"> {_storeProductGDEData.crownAmount}";
            }

            public override void OnPurchaseButtonClicked()
            {
                base.OnPurchaseButtonClicked();

                IAPHelper.BuyProduct( _storeProductID );
            }
        }

        /// <summary>
        /// Package card. A click opens a package popup instead of buying directly, and the card
        /// shows a discount badge or a Purchased overlay.
        /// </summary>
        public class StoreProductPackage : StoreProduct
        {
            private Transform _purchased;

            private Transform      _discountRate;
            private TextMeshProUGUI _discountRateText;

            public StoreProductPackage( GameObject go, string storeProductGDEKey ) : base( go, storeProductGDEKey )
            {
                _purchased = go.transform.Find( "Purchased" );
                // The overlay starts hidden; Setup shows it again if the package is already owned.
                _purchased.gameObject.SetActive( false );

                _discountRate     = go.transform.Find( "DiscountRate" );
                _discountRateText = _discountRate.Find( "Text" ).GetComponent<TextMeshProUGUI>();

                Setup();
            }

            public override void Setup()
            {
                base.Setup();

                SetDiscountRateText();

                // Ownership rule: every package except the teatime package also counts as owned
                // once either all-in-one id (package1 or package1dc) is owned. The teatime package
                // counts as owned only when its own id is owned.
                bool isThisTeatimePackageProduct = string.Equals( _storeProductGDEData.storeProductID, "dorvivex.jekyllandhyde.teatimepackage" );

                // Already owned: disable the button, hide the discount, and show the Purchased
                // overlay.
                if( EncryptedStorage.IsStoreProductPurchased( _storeProductGDEData.storeProductID ) ||

                    (!isThisTeatimePackageProduct && EncryptedStorage.IsStoreProductPurchased( "dorvivex.jekyllandhyde.package1" )) ||
                    (!isThisTeatimePackageProduct && EncryptedStorage.IsStoreProductPurchased( "dorvivex.jekyllandhyde.package1dc" )) )
                {
                    _purchaseButton.interactable = false;
                    _discountRate.gameObject.SetActive( false );
                    _purchased.gameObject.SetActive( true );
                }
                else
                {
                    // Not yet owned: listen for purchase events that match the same ownership
                    // rule, so the card switches to its purchased state while the screen is open,
                    // without rebuilding it.
                    uFrameKernel.Instance.OnEvent<IAPHelper.PurchasedStorePackageProductEvent>()
                              .Where( a => string.Equals( a.storeProductID, _storeProductID ) ||
                                                (!isThisTeatimePackageProduct && string.Equals( a.storeProductID, "dorvivex.jekyllandhyde.package1" )) ||
                                                (!isThisTeatimePackageProduct && string.Equals( a.storeProductID, "dorvivex.jekyllandhyde.package1dc" )) )
                              .Subscribe( _ =>
                                          {
                                              _purchaseButton.interactable = false;
                                              _discountRate.gameObject.SetActive( false );
                                              _purchased.gameObject.SetActive( true );
                                          } );
                }
            }

            private void SetDiscountRateText()
            {
                // The discount compares this product's localized store price with the price of the
                // origin product named in the GDE data.
                var originStoreProduct = IAPHelper.GetProduct( _storeProductGDEData.originStoreProductID );
                var storeProduct       = IAPHelper.GetProduct( _storeProductGDEData.storeProductID );

                var discountRate = 0;
                var originPrice  = 0f;
                var soloPrice    = 0f;

                if( originStoreProduct != null && storeProduct != null )
                {
                    originPrice = (float)originStoreProduct.metadata.localizedPrice;
                    soloPrice   = (float)storeProduct.metadata.localizedPrice;

                    // Example: origin 10.00 and this product 6.99 give 1 - 0.699 = 0.301, then
                    // 30.1, and CeilToInt rounds up to 31, shown as "31%". If either product
                    // lookup returns null, the badge shows "0%".
                    discountRate = Mathf.CeilToInt( (1 - soloPrice / originPrice) * 100 );
                }

                _discountRateText.text = $"{discountRate}%";
            }

            public override void OnPurchaseButtonClicked()
            {
                base.OnPurchaseButtonClicked();

                Debug.Log( "OnPurchaseButtonClicked" );

                // Sends the GDE key, not the store id. The popup that handles this command is
                // responsible for the actual purchase.
                uFrameKernel.EventAggregator.Publish( new OpenPackagePopupUICommand { StoreProductGDEKey = _storeProductGDEData.Key } );
            }
        }

        #region Overrides
        /// <summary>
        /// Finds every control by its hierarchy path under uiContainer. Renaming or moving a node
        /// makes Find return null and the following GetComponent throw.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            Transform panelAds = uiContainer.transform.Find( "PanelShopUI/UIContents/PanelFreeCrown" );

            _closeButton = uiContainer.transform.Find( "PanelShopUI/Header/ButtonClose" ).GetComponent<Button>();
            _adsButton   = panelAds.Find( "ButtonAds" ).GetComponent<Button>();

            _adsTimeWaiting     = _adsButton.transform.Find( "WaitingTime" );
            _adsTimeWaitingText = _adsTimeWaiting.Find( "Text" ).GetComponent<TextMeshProUGUI>();

            _adsRewardCrownText    = _adsButton.transform.Find( "RewardTag/TextRewardCrown" ).GetComponent<TextMeshProUGUI>();
            _remainingAdsCountText = _adsButton.transform.Find( "ImageRemaining/Text" ).GetComponent<TextMeshProUGUI>();

            _restorePurchaseButton = uiContainer.transform.Find( "PanelShopUI/Header/ButtonRestoreIAP" ).GetComponent<Button>();

            _crownGuideButton           = uiContainer.transform.Find( "PanelShopUI/UIContents/PanelIAP/ButtonCrownGuide" ).GetComponent<Button>();
            _crownGuidePopup            = uiContainer.transform.Find( "PanelShopUI/CrownGuidePopup" ).gameObject;
            _storyPackageRequiredCrownText  = _crownGuidePopup.transform.Find( "PanelBackground/PanelStoryPackage/ImageTotalPrice/TextPrice" ).GetComponent<TextMeshProUGUI>();
            _illustPackageRequiredCrownText = _crownGuidePopup.transform.Find( "PanelBackground/PanelIllustPackage/ImageTotalPrice/TextPrice" ).GetComponent<TextMeshProUGUI>();
            _requiredTotalCrownText         = _crownGuidePopup.transform.Find( "PanelBackground/TextRequiredCrown" ).GetComponent<TextMeshProUGUI>();
            _closeCrownGuidePopupButton     = _crownGuidePopup.transform.Find( "PanelBackground/ButtonClose" ).GetComponent<Button>();
        }

        /// <summary>
        /// Binds all five buttons to their handlers. The ads button is also enabled and disabled
        /// separately by the countdown.
        /// </summary>
        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler( _closeButton, OnCloseButtonClicked );
            this.BindButtonToHandler( _adsButton, OnAdsButtonClicked );
            this.BindButtonToHandler( _restorePurchaseButton, OnRestorePurchaseButtonClicked );

            this.BindButtonToHandler( _crownGuideButton, OnCrownGuideButtonClicked );
            this.BindButtonToHandler( _closeCrownGuidePopupButton, OnCrownGuidePopupCloseButtonClicked );
        }

        /// <summary>
        /// All three subscriptions are disposed with the view. The package filter hides the crown
        /// guide button when either all-in-one id is bought, using the same rule as
        /// SetCrownGuideButtonActive.
        /// </summary>
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<OpenIAPShopCommand>()
                .Subscribe( _ => { OnOpenIAPShop(); } )
                .DisposeWith( this );

            this.OnEvent<IAPHelper.PurchasedStorePackageProductEvent>()
                .Where( a => ( string .Equals( a.storeProductID, "dorvivex.jekyllandhyde.package1" )) || ( string .Equals( a.storeProductID, "dorvivex.jekyllandhyde.package1dc" )))
                .Subscribe( _ => { _crownGuideButton.gameObject.SetActive( false ); } )
                .DisposeWith( this );

            this.OnEvent<SetAdsCountBadgeCommand>()
                .Subscribe( _ =>
                            {
                                // Refreshing the badge also restarts the ad countdown, because
                                // SetRemainingAdsCountText calls StartAdsWaitingTimer.
                                SetRemainingAdsCountText();
                            } )
                .DisposeWith( this );
        }

        /// <summary>
        /// Order matters here. Products are built first, and each one runs Setup and checks
        /// ownership. The totals are summed once. The badge update goes last because it also starts
        /// the countdown.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            IAPShopUI.PopupType = PopupType.NewScreen;

            BuildStoreProductDict();

            SetRewardPrice();

            SetCrownGuideButtonActive();

            InitTotalGoldCrownToBuyStoryAndIllstContents();

            SetRemainingAdsCountText();
        }

        /// <summary>
        /// Keyed by store product id. Dictionary.Add throws on a duplicate key, so
        /// BuildStoreProductDict can run only once per instance.
        /// </summary>
        private Dictionary<string, StoreProduct> _storeProductDict = new Dictionary<string, StoreProduct>();

        private void BuildStoreProductDict()
        {
            // Children of Products are matched to GDE keys by index 0 to 5. Reordering the
            // hierarchy would pair a button with the wrong product data. The package1 key uses the
            // AllinonePackage record.
            Transform products = uiContainer.transform.Find( "PanelShopUI/UIContents/PanelIAP/Products" );

            _storeProductDict.Add( "dorvivex.jekyllandhyde.goldcrown600",  new StoreProductCurrency( products.GetChild( 0 ).gameObject, GameDataEditor.GDEItemKeys.Game_StoreProduct_StoreProduct_GoldCrown600 ) );
            _storeProductDict.Add( "dorvivex.jekyllandhyde.goldcrown1350", new StoreProductCurrency( products.GetChild( 1 ).gameObject, GameDataEditor.GDEItemKeys.Game_StoreProduct_StoreProduct_GoldCrown1350 ) );

            _storeProductDict.Add( "dorvivex.jekyllandhyde.teatimepackage", new StoreProductPackage( products.GetChild( 2 ).gameObject, GameDataEditor.GDEItemKeys.Game_StoreProduct_StoreProduct_TeatimePackage ) );
            _storeProductDict.Add( "dorvivex.jekyllandhyde.storypackage",   new StoreProductPackage( products.GetChild( 3 ).gameObject, GameDataEditor.GDEItemKeys.Game_StoreProduct_StoreProduct_StoryPackage ) );
            _storeProductDict.Add( "dorvivex.jekyllandhyde.illustpackage1", new StoreProductPackage( products.GetChild( 4 ).gameObject, GameDataEditor.GDEItemKeys.Game_StoreProduct_StoreProduct_IllustPackage ) );
            _storeProductDict.Add( "dorvivex.jekyllandhyde.package1",       new StoreProductPackage( products.GetChild( 5 ).gameObject, GameDataEditor.GDEItemKeys.Game_StoreProduct_StoreProduct_AllinonePackage ) );
        }

        /// <summary>
        /// Each activation shows the currency bar, restarts the ad countdown with a fresh waiting
        /// time, re-reads prices, and publishes the SNS reward command.
        /// </summary>
        protected override void OnActive()
        {
            base.OnActive();

            Publish( new ShowCurrencyUICommand() );

            StartAdsWaitingTimer();

            RefreshStoreProductPrice();

            Publish(new ShowSNSRewardCommand());
        }

        /// <summary>
        /// Stops the countdown while the screen is hidden; OnActive restarts it with a freshly read
        /// time span.
        /// </summary>
        protected override void OnInactive()
        {
            base.OnInactive();

            StopAdsWaitingTimer();
        }
        #endregion

        private void RefreshStoreProductPrice()
        {
            foreach( var storeProduct in _storeProductDict )
            {
                storeProduct.Value.SetPriceText();
            }
        }

        private GameDataEditor.GDEGame_RepeatableRewardProductData _gdeRewardAdsData;

        private void SetRewardPrice()
        {
            // The label shows the Silver sprite followed by "+" and rewardSilverCrown. A value of
            // 30 would read as the icon then "+30".
            _gdeRewardAdsData = new GameDataEditor.GDEGame_RepeatableRewardProductData( GameDataEditor.GDEItemKeys.Game_RepeatableRewardProduct_R_Reward_Ads );
            _adsRewardCrownText.text = "<sprite name=\"Silver\"> +" + _gdeRewardAdsData.rewardSilverCrown;
        }

        public void OnRestorePurchaseButtonClicked()
        {
            // The popup opens only after MMHelper's connectivity coroutine takes its success path;
            // the failure callback passed is null.
            StartCoroutine( MMHelper.Instance.ValidateInternetConnect( ShowRestorePurchasesPopup, null ) );
        }

        private void ShowRestorePurchasesPopup()
        {
            var command = new ShowModalPopupCommand();
            command.Header           = ResourceManager.GetLocalizedText( GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_RestorePurchase );
            command.Description      = ResourceManager.GetLocalizedText( GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_RestorePurchase_Description );
            command.Button1Description = ResourceManager.GetLocalizedText( GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_RestorePurchase );
            // Only the first button runs an action (IAPHelper.RestorePurchases). The second button
            // gets a Close label and no callback.
            command.Button1Callback    = IAPHelper.RestorePurchases;
            command.Button2Description = ResourceManager.GetLocalizedText( GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close );

            Publish( command );
        }

        private void OnOpenIAPShop()
        {
            // ExecuteShow runs only after the connectivity check succeeds; the failure path is
            // null.
            StartCoroutine( MMHelper.Instance.ValidateInternetConnect( ExecuteShow, null ) );
        }

        private void OnCrownGuideButtonClicked()
        {
            // Required amounts are recomputed every time the popup opens, because purchases can
            // change between openings.
            SetRequiredCrownForRemainingContents();

            _crownGuidePopup.SetActive(true);
            // Pushes a UI depth level with a callback that closes this popup. The close handler
            // publishes the matching Pop, which keeps pushes and pops paired.
            Publish( new UIDepthChangedEvent( UIDepthChangeType.Push, () => { OnCrownGuidePopupCloseButtonClicked(); } ) );
        }

        private void OnCrownGuidePopupCloseButtonClicked()
        {
            _crownGuidePopup.SetActive( false );
            Publish( new UIDepthChangedEvent( UIDepthChangeType.Pop, null ) );
        }

        private void SetCrownGuideButtonActive()
        {
            // Hidden once either all-in-one id is owned, and shown otherwise. Later purchases are
            // handled by the subscription in SubscribeEvent.
            if( EncryptedStorage.IsStoreProductPurchased( "dorvivex.jekyllandhyde.package1" ) || EncryptedStorage.IsStoreProductPurchased( "dorvivex.jekyllandhyde.package1dc" ) )
            {                           
                _crownGuideButton.gameObject.SetActive( false );
            }
            else
            {
                _crownGuideButton.gameObject.SetActive( true );
            }
        }

        /// <summary>
        /// Sums goldCrownPrice over all non-consumable products. Keys containing "Quest" count as
        /// story and keys containing "Illust" count as illustration; any other key is ignored. A
        /// key containing both words counts only as story, because Quest is tested first.
        /// </summary>
        private void InitTotalGoldCrownToBuyStoryAndIllstContents()
        {
            for( int i = 0; i < EncryptedStorage.ProductList.NCIAPProductInfoDict.Count; i++ )
            {
                var key   = EncryptedStorage.ProductList.NCIAPProductInfoDict.ElementAt( i ).Key;
                var price = EncryptedStorage.ProductList.NCIAPProductInfoDict[key].goldCrownPrice;

                if( key.Contains( "Quest" ) )
                {
                    _totalGoldCrownToBuyAllIAPEvent += price;
                }
                else if( key.Contains( "Illust" ) )
                {
                    _totalGoldCrownToBuyAllIllust += price;
                }
            }

            Debug.LogFormat( "Total Gold for Story : {0}, Total Gold for Illusts : {1}",
                            _totalGoldCrownToBuyAllIAPEvent, _totalGoldCrownToBuyAllIllust );
        }

        private void SetRequiredCrownForRemainingContents()
        {
            // Splits on '/' and drops empty entries, so "a_Quest1/b_Illust2/" yields two ids and
            // an empty string yields none. In that case the full totals are shown.
            string[] splitedPurchasedProductIdString = EncryptedStorage.GetPurchasedNCIAPProductList().Split( new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries );

            var storyCrownForReady  = _totalGoldCrownToBuyAllIAPEvent;
            var illustCrownForReady = _totalGoldCrownToBuyAllIllust;

            GameDataEditor.GDEGame_NonConsumableIAPProductData nciap = null;

            // Each purchased id's price is subtracted from its category total, using the same
            // Quest-before-Illust test on the id. Example: a story total of 1000 minus a purchased
            // Quest item at 300 leaves 700.
            for( int i = 0; i < splitedPurchasedProductIdString.Length; i++ )
            {
                nciap = EncryptedStorage.GetNCIAPProductInfo( splitedPurchasedProductIdString[i]);
                Debug.LogFormat( "Id : {0}, Price : {1}", nciap.productID, nciap.goldCrownPrice );

                if( splitedPurchasedProductIdString[i].Contains( "Quest" ) )
                {
                    storyCrownForReady -= nciap.goldCrownPrice;
                }
                else if( splitedPurchasedProductIdString[i].Contains( "Illust" ) )
                {
                    illustCrownForReady -= nciap.goldCrownPrice;
                }
            }

            _storyPackageRequiredCrownText.text  = storyCrownForReady.ToString();
            _illustPackageRequiredCrownText.text = illustCrownForReady.ToString();

            // The localized format string receives the combined remainder in slot {0}. For
            // example, 700 story plus 500 illust fills in "1200".
            _requiredTotalCrownText.text = string.Format( ResourceManager.GetLocalizedText( GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_RequiredCrown ), (storyCrownForReady + illustCrownForReady).ToString() );
        }


        #region 광고 시청
        private void OnCloseButtonClicked()
        {
            ExecuteClose();
        }

        private void OnAdsButtonClicked()
        {
            // Disabled at once so repeated taps do nothing. The ad popup's fail callback
            // re-enables it. When offline, the failure branch keeps it disabled until the
            // countdown loop or another event enables it.
            _adsButton.interactable = false;

            StartCoroutine( MMHelper.Instance.ValidateInternetConnect( () => { Publish( new ShowAdsPopupCommand { AdsType = AdsType.Shop, CallbackOnFail = () => _adsButton.interactable = true } ); },
                                                                       () => { _adsButton.interactable = false; } ) );
        }

        private void StartAdsWaitingTimer()
        {
            // Stops any earlier run first, so only one coroutine updates the waiting label and the
            // button state.
            if( _adsTimeWaitingCoroutine != null )
            {
                StopCoroutine( _adsTimeWaitingCoroutine );
            }

            _adsTimeWaitingCoroutine = StartCoroutine( UpdateAdsWaitingTimer() );
        }

        /// <summary>
        /// Re-reads the remaining time from AdsService every real-time second instead of counting
        /// down locally, so the label follows the service's own clock. If the span is already zero
        /// or negative, the overlay is shown and hidden before the first yield and the button is
        /// enabled in the same frame.
        /// </summary>
        private IEnumerator UpdateAdsWaitingTimer()
        {
            var timespan = AdsService.GetShopAdsWaitingTimeSpan();
            var sb       = new StringBuilder();

            _adsButton.interactable = false;
            _adsTimeWaiting.gameObject.SetActive( true );

            while( timespan.TotalSeconds > double.Epsilon )
            {
                sb.Clear();
                // Uses the Minutes and Seconds components of the span, so 4 minutes 7 seconds
                // shows "04:07".
                sb.AppendFormat( "{0:D2}:{1:D2}", timespan.Minutes, timespan.Seconds );
                _adsTimeWaitingText.text = sb.ToString();
                // WaitForSecondsRealtime ignores Time.timeScale, so the countdown keeps ticking
                // while gameplay time is paused or scaled.
                yield return new WaitForSecondsRealtime( 1f );
                timespan = AdsService.GetShopAdsWaitingTimeSpan();
            }

            // Reached once the service reports no waiting time left; the ads button becomes usable
            // again.
            _adsTimeWaiting.gameObject.SetActive( false );
            _adsButton.interactable = true;
        }

        private void StopAdsWaitingTimer()
        {
            // Stops the coroutine but keeps the handle. StartAdsWaitingTimer later stops it again
            // before starting a new run.
            if( _adsTimeWaitingCoroutine != null )
            {
                StopCoroutine( _adsTimeWaitingCoroutine );
            }
        }

        private void SetRemainingAdsCountText()
        {
            // The remaining count of shop ads is read from anti-cheat prefs under
            // "Key_RemainingShopAdsCount".
            var remainCount = ObscuredPrefs.GetInt( "Key_RemainingShopAdsCount" );

            _remainingAdsCountText.text = remainCount.ToString();
            // The badge's parent object is hidden when the count is zero or less, and shown with
            // the number otherwise.
            _remainingAdsCountText.transform.parent.gameObject.SetActive( remainCount > 0 );

            // Restarting the countdown here means every badge refresh also re-evaluates the ad
            // waiting time and the ads button state.
            StartAdsWaitingTimer();
        }
        #endregion
    }
}
