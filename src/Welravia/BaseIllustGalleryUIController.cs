/*
 * Fills and maintains the illustration gallery's item collection from game data records.
 * LoadIllustItems clears the collection, then builds one item per key of the illustration schema,
 * creating it through the injected item controller. It derives each item's acquisition type,
 * purchase flag and price from the record and EncryptedStorage. ResetIllustItems and
 * UnlockAllPurchasedIllusts walk that same collection, so they act only on items from the most
 * recent load.
 */
using GameDataEditor;
using UnityEngine.UI;
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
    public class BaseIllustGalleryUIController : BaseIllustGalleryUIControllerBase
    {
        /// <summary>
        /// Set by the IOC container; LoadIllustItems uses it for every item, so loading needs it
        /// injected first.
        /// </summary>
        [uFrame.IOC.Inject]
        public BaseIllustItemController baseIllustItemController;

		public override void LoadIllustItems(BaseIllustGalleryUIViewModel baseIllustUI)
		{
			base.LoadIllustItems(baseIllustUI);

            System.Collections.Generic.List<string> keys;

            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_IllustData, out keys);

            // Clearing first makes each load replace the items rather than append duplicates.
            baseIllustUI.IllustItemCollection.Clear();

            for (int i = 0; i < keys.Count; i++)
            {
                GDEGame_IllustDataData illustData = new GDEGame_IllustDataData(keys[i]);

                if (illustData == null)
                {
                    continue;
                }

                BaseIllustItemViewModel baseIllustItem = baseIllustItemController.CreateBaseIllustItem();
                baseIllustItemController.InitializeBaseIllustItem(baseIllustItem);
                baseIllustItem.GDEIllustData = illustData;
                baseIllustItem.AcquisitionType = MMTools.ConvertStringToEnum<AcquisitionType>(illustData.acquisitionType);
                // Product IDs prefix the illustration ID, so illustID "A1" maps to "IAP_A1" for
                // both the purchase check and the price lookup.
                baseIllustItem.IAPProductID = "IAP_" + baseIllustItem.GDEIllustData.illustID;
                // Only Gold items are checked in storage; every other acquisition type is left
                // unpurchased.
                baseIllustItem.IsPurchased = baseIllustItem.AcquisitionType == AcquisitionType.Gold && EncryptedStorage.IsNCIAPProductPurchased(baseIllustItem.IAPProductID);
                // Non-Gold items get a fixed price of 9999; Gold items take the gold crown price
                // stored for their product ID.
                baseIllustItem.Price = baseIllustItem.AcquisitionType != AcquisitionType.Gold ? 9999 : EncryptedStorage.GetNCIAPProductInfo(baseIllustItem.IAPProductID).goldCrownPrice;

                UnityEngine.Debug.LogFormat("Added Item {0}, isUnlocked : {1}, isPurchased : {2})", baseIllustItem.GDEIllustData.illustID, baseIllustItem.GDEIllustData.isUnlocked, baseIllustItem.IsPurchased);

                baseIllustUI.IllustItemCollection.Add(baseIllustItem);
            }
		}

		public override void ResetIllustItems(BaseIllustGalleryUIViewModel baseIllustUI)
		{
			base.ResetIllustItems(baseIllustUI);
            for (int i = 0; i < baseIllustUI.IllustItemCollection.Count; i++)
            {
                baseIllustUI.IllustItemCollection[i].GDEIllustData.ResetAll();
            }
		}

        public override void UnlockAllPurchasedIllusts(BaseIllustGalleryUIViewModel baseIllustUI)
        {
            base.UnlockAllPurchasedIllusts(baseIllustUI);
            for (int i = 0; i < baseIllustUI.IllustItemCollection.Count; i++)
            {
                BaseIllustItemViewModel itemViewModel = baseIllustUI.IllustItemCollection[i];
                if (itemViewModel.AcquisitionType != AcquisitionType.Gold)
                    continue;
                EventDetailInfo eventDetailInfo = new EventDetailInfo(itemViewModel.GDEIllustData.openConditionEventFullName);
                // A Gold item is unlocked only when it is purchased, still locked and its
                // opening-condition event entry has been completed at least once; the unlock goes
                // out as an UnlockIllustCommand on the gallery view model.
                if (eventDetailInfo.IsEntryCompletedAtLeastOnce(eventDetailInfo.EntryNum) && itemViewModel.IsPurchased && !itemViewModel.GDEIllustData.isUnlocked)
                {
                    baseIllustUI.Execute(new UnlockIllustCommand() { IllustID = itemViewModel.GDEIllustData.illustID});
                }
            }
        }

        public override void UnlockIllust(BaseIllustGalleryUIViewModel baseIllustUI, UnlockIllustCommand cmd)
        {

        }
    }
}
