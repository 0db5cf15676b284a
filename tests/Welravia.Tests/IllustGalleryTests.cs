/*
 * Drives the illustration gallery through its real UI and command bus. Each test boots a level,
 * sets gold, and records the popups the gallery publishes. It then clicks the first illustration's
 * shop-lock button and confirms the modal by calling its first-button callback. Purchase state is
 * read back from encrypted storage and unlock state from the game data. Together the tests cover
 * the buy path, the refusal path and the separate step that turns a purchase into an unlock once
 * the illustration's quest entry is completed.
 */
using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EncryptedStorage;

namespace Welravia.Tests
{
    /// <summary>
    /// The shared Engine collection keeps xUnit from running these tests in parallel with other
    /// tests in that collection, since they all act on the same engine state.
    /// </summary>
    [Collection("Engine")]
    public class IllustGalleryTests
    {
        /// <summary>
        /// Every test buys through this one button, the lock overlay on the first illustration's
        /// thumbnail, so the path must match the gallery's object hierarchy.
        /// </summary>
        private static Button ShopButton(IllustGalleryUIView view)
        {
            return view.transform.Find("UIContainer/IllustList/ButtonIllust1/ImageThumbnail/ButtonShopLock").GetComponent<Button>();
        }

        [Fact]
        public void AnIllustIsBoughtWithGoldAndUnlockedWhenItsQuestIsDone()
        {
            TestKit.BootLevel();
            // Marking entry 1 of Quest_1 as completed is what lets this purchase unlock the
            // illustration at once, unlike the third test.
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            SetCurrency(CurrencyType.GOLD, 8);
            var popups = TestKit.Record<ShowModalPopupCommand>();
            var view = Object.FindObjectOfType<IllustGalleryUIView>();

            TestKit.Publish(new OpenIllustGalleryUICommand());
            Assert.True(view.IllustGalleryUI.IsActive);
            ShopButton(view).onClick.Invoke();
            popups.Single().Button1Callback();

            Assert.True(IsNCIAPProductPurchased("IAP_Illust_1"));
            // Gold goes from 8 to 3, so the first illustration costs 5.
            Assert.Equal(3, GetCurrency(CurrencyType.GOLD));
            Assert.True(new GDEGame_IllustDataData("Illust_1").isUnlocked);
        }

        [Fact]
        public void ABuyIsRefusedWhenGoldIsShort()
        {
            TestKit.BootLevel();
            // 4 gold is one short of the 5 the purchase costs.
            SetCurrency(CurrencyType.GOLD, 4);
            var popups = TestKit.Record<ShowModalPopupCommand>();
            var shortages = TestKit.Record<ShowPredefinedPopupCommand>();
            var view = Object.FindObjectOfType<IllustGalleryUIView>();

            TestKit.Publish(new OpenIllustGalleryUICommand());
            ShopButton(view).onClick.Invoke();
            popups.Single().Button1Callback();

            Assert.Equal(PredefinedPopupType.ShortageOfCurrency, shortages.Single().PredefinedPopupType);
            Assert.False(IsNCIAPProductPurchased("IAP_Illust_1"));
            // The refusal leaves both the purchase flag and the gold untouched.
            Assert.Equal(4, GetCurrency(CurrencyType.GOLD));
        }

        [Fact]
        public void PurchasedIllustsUnlockOnceTheirQuestIsDone()
        {
            TestKit.BootLevel();
            // Exactly the price, so the purchase succeeds and leaves 0 gold.
            SetCurrency(CurrencyType.GOLD, 5);
            var popups = TestKit.Record<ShowModalPopupCommand>();
            var view = Object.FindObjectOfType<IllustGalleryUIView>();
            TestKit.Publish(new OpenIllustGalleryUICommand());
            ShopButton(view).onClick.Invoke();
            popups.Single().Button1Callback();
            Assert.True(IsNCIAPProductPurchased("IAP_Illust_1"));

            TestKit.Publish(new UnlockAllPurchasedIllustsCommand());
            // Bought but not unlocked, because the quest is not yet done and the unlock sweep
            // skips it.
            Assert.False(new GDEGame_IllustDataData("Illust_1").isUnlocked);

            // The gallery is closed before the quest is played, and the sweep is published again
            // afterward.
            view.transform.Find("UIContainer/Buttons/BtnClose").GetComponent<Button>().onClick.Invoke();
            TestKit.PlayFirstQuest();
            TestKit.Publish(new UnlockAllPurchasedIllustsCommand());
            Assert.True(new GDEGame_IllustDataData("Illust_1").isUnlocked);
        }

        [Fact]
        public void TheViewerFadesAnUnlockedIllustInAndItsCloseButtonClosesIt()
        {
            TestKit.BootLevel();
            TestKit.Publish(new UnlockIllustCommand { IllustID = "Illust_1" });
            var view = Object.FindObjectOfType<IllustGalleryUIView>();
            var popup = view.transform.Find("IllustPopup");
            var close = popup.Find("CloseButton").GetComponent<Button>();
            TestKit.Publish(new OpenIllustGalleryUICommand());

            var music = TestKit.Record<SetMusicCommand>();
            // Index 0 is the first illustration, unlocked above.
            view.ShowIllust(0);
            // After 1.5 seconds the popup is shown but its close button is still hidden; another 2
            // seconds, 3.5 in all, reveals the button.
            EngineLoop.RunFor(1.5f);
            Assert.True(popup.gameObject.activeSelf);
            Assert.False(close.gameObject.activeSelf);
            Assert.Equal(SoundLayer.Stone, music.Single().SoundLayer);
            EngineLoop.RunFor(2f);
            Assert.True(close.gameObject.activeSelf);

            close.onClick.Invoke();
            // Closing the viewer hides only the popup, and the gallery stays open.
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(view.IllustGalleryUI.IsActive);
        }
    }
}
