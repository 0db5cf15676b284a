/*
 * Shows a promotional package popup for one store product and lets the player buy it. The root
 * view stores the product key from OpenPackagePopupUICommand, and when shown it activates only the
 * child PackagePopupView whose key matches. It also hides the currency UI and pushes a UI depth
 * entry that closes it, then reverses both on hide. Each child reads its product data from the
 * game-data key in Awake and shows the original and special prices with a rounded-up discount
 * rate. It starts a purchase from its button and disables that button when a matching purchase
 * event arrives.
 */
using System;
using GameDataEditor;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Welravia
{
    public class PackagePopupRootView : PackagePopupRootViewBase
    {
        public PackagePopupView[] packagePopupViews;

        /// <summary>
        /// Set by the open command before ExecuteShow, so OnActive can pick the matching child
        /// popup.
        /// </summary>
        private string _curPackageStoreProductGDEKey;

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<OpenPackagePopupUICommand>().Subscribe(a =>
            {
                _curPackageStoreProductGDEKey = a.StoreProductGDEKey;
                ExecuteShow();
            }).DisposeWith(this);

            this.OnEvent<ClosePackagePopupUICommand>().Subscribe(_ => { ExecuteClose(); }).DisposeWith(this);
        }

        protected override void OnActive()
        {
            base.OnActive();

            for (int i = 0; i < packagePopupViews.Length; i++)
            {
                // Children whose key does not match are deactivated, so at most one package shows
                // unless two children share a key.
                if (string.Equals(_curPackageStoreProductGDEKey, packagePopupViews[i].storeProductGDEKey))
                    packagePopupViews[i].gameObject.SetActive(true);
                else
                    packagePopupViews[i].gameObject.SetActive(false);
            }

            this.Publish(default(HideCurrencyUICommand));
            // The close callback lets the UI depth stack dismiss this popup; OnInactive pops the
            // entry again.
            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, () => { ExecuteClose(); }));
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            for (int i = 0; i < packagePopupViews.Length; i++)
            {
                // Only the first matching child is hidden; the others were already deactivated in
                // OnActive.
                if (string.Equals(_curPackageStoreProductGDEKey, packagePopupViews[i].storeProductGDEKey))
                {
                    packagePopupViews[i].gameObject.SetActive(false);
                    break;
                }
            }

            this.Publish(default(ShowCurrencyUICommand));
            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
        }
    }

    public class PackagePopupView : PackagePopupViewBase
    {
        /// <summary>
        /// Set in the inspector; read once in Awake to build _storeProductGDEData, so changing it
        /// later has no effect.
        /// </summary>
        public string storeProductGDEKey;

        private Button _purchaseButton = null;
        private Button _closeButton = null;

        private Transform _purchasedImage = null;

        private Text _originPriceText = null;
        private Text _specialPriceText = null;
        private TextMeshProUGUI _discountRateText = null;

        private GDEGame_StoreProductData _storeProductGDEData;

        protected override void Awake()
        {
            base.Awake();

            _purchaseButton = uiContainer.transform.Find("Bottom/PurchaseButton").GetComponent<Button>();
            _purchasedImage = _purchaseButton.transform.Find("ImagePurchased");
            _closeButton = uiContainer.transform.Find("CloseButton").GetComponent<Button>();

            _originPriceText = uiContainer.transform.Find("Top/Price/StorePrice/Price/Text").GetComponent<Text>();
            _specialPriceText = uiContainer.transform.Find("Top/Price/SpecialPrice/Price/Text").GetComponent<Text>();
            _discountRateText = uiContainer.transform.Find("Top/Price/DiscountRate/Text").GetComponent<TextMeshProUGUI>();

            _storeProductGDEData = new GDEGame_StoreProductData(storeProductGDEKey);
        }

        public override void Bind()
        {
            base.Bind();

            _purchaseButton.BindButtonToHandler(OnPurchaseButtonClicked);

            _closeButton.BindButtonToHandler(() =>
            {
                // Closing goes through the event bus, so the root view closes the whole popup.
                this.Publish(default(ClosePackagePopupUICommand));
            });
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Only purchases of this popup's special product ID mark it as bought.
            this.OnEvent<IAPHelper.PurchasedStorePackageProductEvent>().Where(a =>
            {
                return string.Equals(a.storeProductID, _storeProductGDEData.storeProductID);
            }).Subscribe(_ =>
            {
                OnPurchasedPromotionProduct();
            }).DisposeWith(this);

            // Only the discount text is rebuilt on language change; the price texts keep their
            // earlier values.
            this.OnEvent<LanguageChangedEvent>().Subscribe(_ => { LocalizeText(); }).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();

            Setup();
        }

        private void Setup()
        {
            SetPrice();
            SetDiscountRateText();
        }

        private void LocalizeText()
        {
            SetDiscountRateText();
        }

        /// <summary>
        /// Compares the store prices of the original and special products. For example 9.99 and
        /// 4.99 give (1 - 0.4995) * 100 = 50.05, which rounds up to 51. The result is inserted into
        /// the localized discount format.
        /// </summary>
        private void SetDiscountRateText()
        {
            Product product = IAPHelper.GetProduct(_storeProductGDEData.originStoreProductID);
            Product specialProduct = IAPHelper.GetProduct(_storeProductGDEData.storeProductID);

            int discountRate = 0;

            float originPrice = 0;
            float specialPrice = 0;

            // 아이템을 특정하지 못하면 (할인율 텍스트에 0을 표시한다.)
            if (product != null && specialProduct != null)
            {
                originPrice = (float) product.metadata.localizedPrice;
                specialPrice = (float) specialProduct.metadata.localizedPrice;

                discountRate = Mathf.CeilToInt((1.0f - specialPrice / originPrice) * 100);
            }

            _discountRateText.text = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Promotion_AdditionalDiscount), discountRate);
        }

        private void SetPrice()
        {
            _originPriceText.text = IAPHelper.GetPriceText(_storeProductGDEData.originStoreProductID);
            _specialPriceText.text = IAPHelper.GetPriceText(_storeProductGDEData.storeProductID);
        }

        private void OnPurchaseButtonClicked()
        {
            IAPHelper.BuyProduct(_storeProductGDEData.storeProductID);
        }

        private void OnPurchasedPromotionProduct()
        {
            Debug.Log("OnPurchasedPromotionProduc");
            // The button is disabled and the "purchased" overlay shown; nothing here re-enables
            // it.
            SetPurchaseButtonInteractable(false);
        }

        private void SetPurchaseButtonInteractable(bool active)
        {
            _purchaseButton.interactable = active;
            _purchasedImage.gameObject.SetActive(!active);
        }
    }
}
