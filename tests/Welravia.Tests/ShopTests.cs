/*
 * Exercises the in-app shop: buying currency and packages, restoring purchases, offline behaviour
 * and social-link rewards. Boot loads a level and returns the shop view, and Open publishes
 * OpenIAPShopCommand and lets 0.1 s pass so the shop can react. Inside a LoopbackInternet scope
 * the shop sees a connection; without one, opening fails with the connection popup. A purchase
 * takes effect only after ConfirmPurchase reports the store's confirmation. Balances and ownership
 * are read through EncryptedStorage's static helpers.
 */
using System.Linq;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Welravia.Example;
using Xunit;
using static EncryptedStorage;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class ShopTests
    {
        /// <summary>
        /// Store product id of the package bought in the shop test.
        /// </summary>
        private const string Package1 = "dorvivex.jekyllandhyde.package1";

        /// <summary>
        /// Every test loads a level scene, the mansion unless another is given.
        /// </summary>
        private static IAPShopUIView Boot(string scene = "Level_UttersonsMansion")
        {
            Program.Boot(scene);
            EngineLoop.Step();
            return Object.FindObjectOfType<IAPShopUIView>();
        }

        private static void Open()
        {
            TestKit.Publish(new OpenIAPShopCommand());
            EngineLoop.RunFor(0.1f);
        }

        /// <summary>
        /// Products are picked by child index under the Products panel, so reordering that panel
        /// changes which product each index means.
        /// </summary>
        private static Button Product(IAPShopUIView shop, int index)
        {
            return shop.transform.Find("UIContainer/PanelShopUI/UIContents/PanelIAP/Products").GetChild(index).GetComponent<Button>();
        }

        [Fact]
        public void ShopBuysCrownsAndPackagesOnlyWhenTheStoreConfirms()
        {
            var shop = Boot();
            var game = TestKit.GameManager;
            var status = game.GameStatus;
            // Disposing the scope at the end of the block returns the shop to having no
            // connection.
            using (new LoopbackInternet())
            {
                Open();
                var purchases = TestKit.Record<IAPHelper.PurchasedStorePackageProductEvent>();
                Assert.True(shop.IAPShopUI.IsActive);
                Assert.Equal(GameStatus.Popup, game.GameStatus);

                int gold = GetCurrency(CurrencyType.GOLD);
                Product(shop, 0).onClick.Invoke();
                // Clicking a product alone changes nothing: gold rises by 600 only once the store
                // confirms the product.
                Assert.Equal(gold, GetCurrency(CurrencyType.GOLD));
                Assert.True(PurchasingStandIn.ConfirmPurchase("dorvivex.jekyllandhyde.goldcrown600"));
                Assert.Equal(gold + 600, GetCurrency(CurrencyType.GOLD));

                // Product 5 opens the all-in-one package popup instead of buying directly.
                Product(shop, 5).onClick.Invoke();
                var root = Object.FindObjectOfType<PackagePopupRootView>();
                var popup = root.packagePopupViews.Single(v => v.storeProductGDEKey == "StoreProduct_AllinonePackage");
                Assert.True(popup.gameObject.activeSelf);
                EngineLoop.RunFor(0.1f);
                var buy = popup.transform.Find("UIContainer/Bottom/PurchaseButton").GetComponent<Button>();
                buy.onClick.Invoke();
                // Until the store confirms, the package is neither owned nor announced.
                Assert.False(IsStoreProductPurchased(Package1));
                Assert.Empty(purchases);

                Assert.True(PurchasingStandIn.ConfirmPurchase(Package1));
                Assert.True(IsStoreProductPurchased(Package1));
                Assert.Equal(Package1, purchases.Single().storeProductID);
                // Once owned, its buy button and the shop entries at indices 5 and 3 become
                // non-interactable.
                Assert.False(buy.interactable);
                Assert.False(Product(shop, 5).interactable);
                Assert.False(Product(shop, 3).interactable);

                popup.transform.Find("UIContainer/CloseButton").GetComponent<Button>().onClick.Invoke();
                Assert.False(popup.gameObject.activeSelf);
                shop.transform.Find("UIContainer/PanelShopUI/Header/ButtonClose").GetComponent<Button>().onClick.Invoke();
                Assert.False(shop.IAPShopUI.IsActive);
                Assert.Equal(status, game.GameStatus);
            }
        }
    

        [Fact]
        public void RestoreBringsBackWhatThePlayerPaidForAfterAReinstall()
        {
            const string teatime = "dorvivex.jekyllandhyde.teatimepackage";
            Boot();
            IAPHelper.BuyProduct(teatime);
            Assert.True(PurchasingStandIn.ConfirmPurchase(teatime));
            Assert.True(IsStoreProductPurchased(teatime));

            // Booting again stands for a reinstall, after which local ownership is gone.
            var shop = Boot();
            Assert.False(IsStoreProductPurchased(teatime));
            var popups = TestKit.Record<ShowModalPopupCommand>();
            using (new LoopbackInternet())
            {
                Open();
                shop.transform.Find("UIContainer/PanelShopUI/Header/ButtonRestoreIAP").GetComponent<Button>().onClick.Invoke();
                EngineLoop.RunFor(0.1f);
            }
            // The restore result is confirmed by calling the last modal popup's first-button
            // callback directly.
            popups.Last().Button1Callback();
            Assert.True(IsStoreProductPurchased(teatime));
            // Only what was bought comes back.
            Assert.False(IsStoreProductPurchased("dorvivex.jekyllandhyde.storypackage"));
        }

        [Fact]
        public void OfflineTheShopStaysShutAndSaysSo()
        {
            var shop = Boot();
            var popups = TestKit.Record<ShowModalPopupCommand>();
            Open();
            // Without a connection the shop does not open, and the modal reports the connection
            // failure instead.
            Assert.False(shop.IAPShopUI.IsActive);
            Assert.Equal("Local_InternetConnectionFailed", popups.Last().Description);

            using (new LoopbackInternet()) Open();
            var ads = shop.transform.Find("UIContainer/PanelShopUI/UIContents/PanelFreeCrown/ButtonAds").GetComponent<Button>();
            EngineLoop.RunFor(0.1f);
            // The ads button starts enabled. After a click it disables and the connection failure
            // is reported again, because by then the scope has closed.
            Assert.True(ads.interactable);
            ads.onClick.Invoke();
            EngineLoop.RunFor(0.1f);
            Assert.False(ads.interactable);
            Assert.Equal("Local_InternetConnectionFailed", popups.Last().Description);
        }

        [Fact]
        public void EachSocialLinkGrantsItsRewardOnce()
        {
            var shop = Boot();
            using (new LoopbackInternet()) Open();
            var sns = Object.FindObjectOfType<SNSRewardUIView>();
            var facebook = sns.transform.Find("UIContainer/ButtonFacebook");
            Assert.True(sns.BaseUI.IsActive);
            Assert.True(facebook.Find("ImageRewardTag").gameObject.activeSelf);
            int silver = GetCurrency(CurrencyType.SILVER);
            int opened = Application.OpenedURLs.Count;

            // A second click still opens the link but pays nothing, so silver rises by 100 once
            // and the reward tag hides.
            facebook.GetComponent<Button>().onClick.Invoke();
            facebook.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(silver + 100, GetCurrency(CurrencyType.SILVER));
            Assert.False(facebook.Find("ImageRewardTag").gameObject.activeSelf);
            Assert.Equal(opened + 2, Application.OpenedURLs.Count);

            sns.transform.Find("UIContainer/ButtonYoutube").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(silver + 200, GetCurrency(CurrencyType.SILVER));
            // Each link pays its own reward: the second one adds another 100 silver and marks its
            // reward product received.
            Assert.True(DidReceiveNRRewardProduct("Reward_YoutubeSubscription"));
        }
    }
}
