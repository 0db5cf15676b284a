/*
 * Checks EncryptedStorage, called through a static import: currency balances, gold purchases of
 * in-game products, store-product records and one-time rewards. BootAndWatchCurrency boots the
 * program and subscribes a list to CurrencyChangedEvent on the kernel's event aggregator, so a
 * test can count the change events that its calls publish.
 */
using System.Collections.Generic;
using uFrame.Kernel;
using UniRx;
using Welravia.Example;
using Xunit;
using static EncryptedStorage;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class EncryptedStorageTests
    {
        private static List<CurrencyChangedEvent> BootAndWatchCurrency()
        {
            Program.Boot();
            var changes = new List<CurrencyChangedEvent>();
            uFrameKernel.EventAggregator.GetEvent<CurrencyChangedEvent>().Subscribe(changes.Add);
            return changes;
        }

        [Fact]
        public void CurrencyIsKeptAndProductsAreBoughtWithGoldOnce()
        {
            var changes = BootAndWatchCurrency();
            SetCurrency(CurrencyType.GOLD, 15);
            Assert.True(IncreaseCurrency(CurrencyType.SILVER, 40));
            // Silver is read after the increase, since its starting balance isn't set by the test.
            int silver = GetCurrency(CurrencyType.SILVER);
            Assert.True(DecreaseCurrency(CurrencyType.SILVER, 40));
            Assert.Equal(silver - 40, GetCurrency(CurrencyType.SILVER));

            // Gold goes from 15 to 5, so this product costs 10 gold.
            Assert.True(PurchaseNCIAPProduct(CurrencyType.GOLD, "IAP_Quest_3"));
            Assert.Equal(5, GetCurrency(CurrencyType.GOLD));
            Assert.True(IsNCIAPProductPurchased("IAP_Quest_3"));
            // A second purchase of the same product is refused and takes no gold.
            Assert.False(PurchaseNCIAPProduct(CurrencyType.GOLD, "IAP_Quest_3"));
            Assert.Equal(5, GetCurrency(CurrencyType.GOLD));
            // Four successful balance-changing calls came before this: set, increase, decrease and
            // the first purchase.
            Assert.Equal(4, changes.Count);
        }

        [Fact]
        public void WhatIsNotPaidOrKnownIsNeverGranted()
        {
            var changes = BootAndWatchCurrency();
            SetCurrency(CurrencyType.GOLD, 5);
            // 6 exceeds the balance of 5, so the check fails, the decrease is refused and the
            // balance stays 5.
            Assert.False(IsCurrencyPayble(CurrencyType.GOLD, 6));
            Assert.False(DecreaseCurrency(CurrencyType.GOLD, 6));
            Assert.Equal(5, GetCurrency(CurrencyType.GOLD));

            Assert.True(PurchaseNCIAPProduct(CurrencyType.GOLD, "IAP_Quest_3"));
            // An unknown product is refused, even though gold remains.
            Assert.False(PurchaseNCIAPProduct(CurrencyType.GOLD, "IAP_Unknown"));
            Assert.False(IsNCIAPProductPurchased("IAP_Unknown"));

            Assert.False(IsStoreProductPurchased("gseeds.jekyllandhyde.package1"));
            Assert.True(AddProductToPurchasedStoreProductList("gseeds.jekyllandhyde.package1"));
            Assert.True(IsStoreProductPurchased("gseeds.jekyllandhyde.package1"));
            Assert.False(IsStoreProductPurchased("gseeds.jekyllandhyde.storypackage"));

            int silver = GetCurrency(CurrencyType.SILVER);
            // The same reward is claimed twice but paid once: silver rises by 100, not 200.
            ReceiveNonRepeatableProductReward(CurrencyType.SILVER, "Reward_FacebookLike");
            ReceiveNonRepeatableProductReward(CurrencyType.SILVER, "Reward_FacebookLike");
            Assert.Equal(silver + 100, GetCurrency(CurrencyType.SILVER));
            Assert.True(DidReceiveNRRewardProduct("Reward_FacebookLike"));
            Assert.False(DidReceiveNRRewardProduct("Reward_Unknown"));
        }
    }
}
