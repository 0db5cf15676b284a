/*
 * Sets up Unity IAP lazily, the first time any public method reads Listener, registering one
 * product for each GDE store-product entry and a further non-consumable for any origin ID that
 * entry names. Until the store calls OnInitialized, controller and extensions stay null: lookups
 * return null or empty text, purchases are logged as unknown and restores do nothing. When the
 * store reports a purchase, ProcessPurchase either credits gold crowns for a consumable or records
 * and publishes the product ID, and then marks the purchase complete.
 */
using System.Collections.Generic;
using GameDataEditor;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's wrapper around Unity IAP: the store products of GDE Game_StoreProduct, their prices, purchases and
/// restores. A purchase the store confirms is recorded in EncryptedStorage and published; a currency product (one
/// with a GDE crownAmount, consumable) adds its gold crowns instead.
/// </summary>
public static class IAPHelper
{
    private static StoreListener _listener;

    /// <summary>Gold crowns a currency product gives (GDE crownAmount); such products are consumable.</summary>
    private static readonly Dictionary<string, int> _crownAmounts = new Dictionary<string, int>();

    public struct PurchasedStorePackageProductEvent
    {
        public string storeProductID;
    }

    /// <summary>
    /// Setup runs once: after the first read, _listener is already set, so later reads return the
    /// same listener even if initialisation failed.
    /// </summary>
    private static StoreListener Listener
    {
        get
        {
            if (_listener == null)
            {
                _listener = new StoreListener();
                var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                List<string> keys;
                if (GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_StoreProduct, out keys))
                {
                    foreach (var key in keys)
                    {
                        var data = new GDEGame_StoreProductData(key);
                        _crownAmounts[data.storeProductID] = data.crownAmount;
                        // A positive crownAmount makes the product consumable, and that type is
                        // what sends its purchases into the crown branch of ProcessPurchase.
                        builder.AddProduct(data.storeProductID, data.crownAmount > 0 ? ProductType.Consumable : ProductType.NonConsumable);
                        if (!string.IsNullOrEmpty(data.originStoreProductID))
                        {
                            // Origin IDs get no _crownAmounts entry; because they are
                            // non-consumable, their purchases never reach the crown lookup.
                            builder.AddProduct(data.originStoreProductID, ProductType.NonConsumable);
                        }
                    }
                }
                UnityPurchasing.Initialize(_listener, builder);
            }
            return _listener;
        }
    }

    public static Product GetProduct(string storeProductID)
    {
        var controller = Listener.controller;
        return controller == null ? null : controller.products.WithID(storeProductID);
    }

    public static string GetPriceText(string storeProductID)
    {
        var product = GetProduct(storeProductID);
        return product == null ? string.Empty : product.metadata.localizedPriceString;
    }

    public static void BuyProduct(string storeProductID)
    {
        // This check also covers a store that is not yet initialised, where GetProduct returns
        // null.
        if (GetProduct(storeProductID) == null)
        {
            Debug.LogError("Unknown store product : " + storeProductID);
            return;
        }
        Listener.controller.InitiatePurchase(storeProductID);
    }

    public static void RestorePurchases()
    {
        if (Listener.extensions == null)
        {
            return;
        }
        // The restore result is only logged; restored non-consumables are delivered again through
        // ProcessPurchase.
        Listener.extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("RestorePurchases : " + result));
    }

    private sealed class StoreListener : IStoreListener
    {
        public IStoreController controller;
        public IExtensionProvider extensions;

        public void OnInitialized(IStoreController storeController, IExtensionProvider extensionProvider)
        {
            controller = storeController;
            extensions = extensionProvider;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError("IAP initialize failed : " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var storeProductID = e.purchasedProduct.definition.id;
            if (e.purchasedProduct.definition.type == ProductType.Consumable)
            {
                // The amount was captured when the product was registered; consumables are neither
                // added to the purchased list nor announced.
                EncryptedStorage.IncreaseCurrency(EncryptedStorage.CurrencyType.GOLD, _crownAmounts[storeProductID]);
                return PurchaseProcessingResult.Complete;
            }
            EncryptedStorage.AddProductToPurchasedStoreProductList(storeProductID);
            uFrameKernel.EventAggregator.Publish(new PurchasedStorePackageProductEvent { storeProductID = storeProductID });
            // Complete tells the store that the purchase has been handled, so it is not delivered
            // again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.LogWarning("IAP purchase failed : " + (product == null ? "" : product.definition.id) + ", " + reason);
        }
    }
}
