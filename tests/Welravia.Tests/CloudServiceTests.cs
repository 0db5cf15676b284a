/*
 * Exercises the cloud save window. Backing up copies local save data and purchased product IDs
 * into the cloud store, and restoring copies them back and triggers a data reload and purchase
 * events. Deleting clears the stored game keys. A server-side change to the purchase list is
 * merged with local purchases. Buttons are clicked through the view's hierarchy, and the store is
 * read through NPBinding.CloudServices to check what was written.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Welravia.Example;
using Xunit;
using static EncryptedStorage;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class CloudServiceTests
    {
        /// <summary>
        /// Boots and opens the window on each call; after the second call in the first test, local
        /// purchases are cleared while the cloud store keeps its values, which is what the restore
        /// step needs.
        /// </summary>
        private static CloudServiceUIView OpenCloud()
        {
            Program.Boot();
            EngineLoop.Step();
            var cloud = Object.FindObjectOfType<CloudServiceUIView>();
            TestKit.Publish(new OpenCloudServiceUICommand());
            return cloud;
        }

        /// <summary>
        /// Buttons are found by name under UIContainer/Panel and pressed through onClick.
        /// </summary>
        private static void Click(CloudServiceUIView cloud, string button)
        {
            cloud.transform.Find("UIContainer/Panel/" + button).GetComponent<Button>().onClick.Invoke();
        }

        [Fact]
        public void BackupRestoreAndDeleteGoThroughTheCloudStore()
        {
            var cloud = OpenCloud();
            Assert.True(cloud.CloudServiceUI.IsActive);
            Assert.Equal(SyncMode.None, cloud.CloudServiceUI.SyncMode);
            // Local save data lives under Key_DSData but is checked in the store under
            // Key_GameData, so the backup's key mapping is tested too.
            ObscuredPrefs.SetString("Key_DSData", "saved game");
            DialogueLua.SetVariable("Chapter", 3);
            AddProductToPurchasedStoreProductList("dorvivex.jekyllandhyde.storypackage");

            Click(cloud, "ButtonBackup");
            var store = NPBinding.CloudServices;
            Assert.Equal(SyncMode.Backup, cloud.CloudServiceUI.SyncMode);
            Assert.Equal("saved game", store.GetString("Key_GameData"));
            Assert.Contains("dorvivex.jekyllandhyde.storypackage", store.GetString("Key_PurchasedStoreProduct"));

            cloud = OpenCloud();
            Assert.False(IsStoreProductPurchased("dorvivex.jekyllandhyde.storypackage"));
            // The recorders are made after the reopen, so only the restore's load command and
            // purchase events are counted; Assert.Single requires exactly one load.
            var loads = TestKit.Record<LoadAllDataCommand>();
            var purchases = TestKit.Record<IAPHelper.PurchasedStorePackageProductEvent>();
            Click(cloud, "ButtonRestore");
            Assert.Equal("saved game", ObscuredPrefs.GetString("Key_DSData"));
            Assert.True(IsStoreProductPurchased("dorvivex.jekyllandhyde.storypackage"));
            Assert.Single(loads);
            Assert.Contains(purchases, p => p.storeProductID == "dorvivex.jekyllandhyde.storypackage");

            // Delete removes the game keys from the store, after which GetString gives null, and
            // resets the sync mode to None.
            Click(cloud, "ButtonDelete");
            Assert.Null(store.GetString("Key_GameData"));
            Assert.Null(store.GetString("Key_GDEData"));
            Assert.Equal(SyncMode.None, cloud.CloudServiceUI.SyncMode);

            Click(cloud, "ButtonClose");
            Assert.False(cloud.CloudServiceUI.IsActive);
        }

        [Fact]
        public void PurchasesChangedOnAnotherDeviceAreMergedNotLost()
        {
            OpenCloud();
            var store = NPBinding.CloudServices;
            // The lists now differ: the teatime package is purchased only locally, illustpackage1
            // only in the cloud.
            AddProductToPurchasedStoreProductList("dorvivex.jekyllandhyde.teatimepackage");
            store.SetString("Key_PurchasedStoreProduct", "dorvivex.jekyllandhyde.illustpackage1");

            // After this change notice for the key, the stored list must hold both products, so
            // the handler merges the lists rather than letting either side overwrite the other.
            store.RaiseChangedExternally(eCloudDataStoreValueChangeReason.SERVER_CHANGE, "Key_PurchasedStoreProduct");
            var merged = store.GetString("Key_PurchasedStoreProduct");
            Assert.Contains("dorvivex.jekyllandhyde.illustpackage1", merged);
            Assert.Contains("dorvivex.jekyllandhyde.teatimepackage", merged);
        }
    }
}
