using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EncryptedStorage;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class IllustGalleryTests
    {
        private static Button ShopButton(IllustGalleryUIView view)
        {
            return view.transform.Find("UIContainer/IllustList/ButtonIllust1/ImageThumbnail/ButtonShopLock").GetComponent<Button>();
        }

        [Fact]
        public void AnIllustIsBoughtWithGoldAndUnlockedWhenItsQuestIsDone()
        {
            JournalKit.BootLevel();
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            TestKit.Publish(new LoadAllDataCommand());
            SetCurrency(CurrencyType.GOLD, 8);
            var popups = TestKit.Record<ShowModalPopupCommand>();
            var view = Object.FindObjectOfType<IllustGalleryUIView>();

            TestKit.Publish(new OpenIllustGalleryUICommand());
            Assert.True(view.IllustGalleryUI.IsActive);
            ShopButton(view).onClick.Invoke();
            popups.Single().Button1Callback();

            Assert.True(IsNCIAPProductPurchased("IAP_Illust_1"));
            Assert.Equal(3, GetCurrency(CurrencyType.GOLD));
            Assert.True(new GDEGame_IllustDataData("Illust_1").isUnlocked);
        }

        [Fact]
        public void ABuyIsRefusedWhenGoldIsShort()
        {
            JournalKit.BootLevel();
            TestKit.Publish(new LoadAllDataCommand());
            SetCurrency(CurrencyType.GOLD, 4);
            var popups = TestKit.Record<ShowModalPopupCommand>();
            var shortages = TestKit.Record<ShowPredefinedPopupCommand>();
            var view = Object.FindObjectOfType<IllustGalleryUIView>();

            TestKit.Publish(new OpenIllustGalleryUICommand());
            ShopButton(view).onClick.Invoke();
            popups.Single().Button1Callback();

            Assert.Equal(PredefinedPopupType.ShortageOfCurrency, shortages.Single().PredefinedPopupType);
            Assert.False(IsNCIAPProductPurchased("IAP_Illust_1"));
            Assert.Equal(4, GetCurrency(CurrencyType.GOLD));
        }
    }
}
