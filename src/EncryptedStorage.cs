/*
 * Keeps gold and silver balances, ad-watch counters, dates and lists of owned or rewarded products
 * in ObscuredPrefs, and the static constructor seeds defaults for any missing keys. Currency
 * changes go through the Increase, Decrease, Set and Reset methods, and each one that writes
 * publishes a CurrencyChangedEvent on the uFrame kernel. Product ownership is stored as '/'-joined
 * ID strings. The NCIAP and NR reward paths check IDs against ProductList, which lazily builds its
 * dictionaries from GameDataEditor schema data, while store products are tracked without a
 * catalogue. Merge methods fold an external ID string into the local lists, adding only IDs not
 * yet present.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using System;
using System.Collections.Generic;
using UnityEngine;
using uFrame.Kernel;

public static class EncryptedStorage
{
    /// <summary>
    /// Every branch below tests only for GOLD, so any other value is read and written as silver.
    /// </summary>
    public enum CurrencyType
    {
        GOLD,
        SILVER
    }
    /// <summary>
    /// Starting balances, written by the static constructor for missing keys and restored by
    /// ResetCurrency.
    /// </summary>
    private const int _DEFAULT_GOLD_CURRENCY = 0;
    private const int _DEFAULT_SILVER_CURRENCY = 500;

    public const double ADS_TIME_WAITING_MINUTE = 5.0;
    public const double FIELD_ADS_TIME_WAITING_MINUTE = 15.0;
    public const int MAX_SHOP_ADS_WATCHING_COUNT = 6;
    public const int MAX_FIELD_ADS_WATCHING_COUNT = 2;
    /// <summary>
    /// Sentinel stored in Key_CumulatedSilver: while the key holds this value, IncreaseCurrency
    /// leaves the cumulated total alone instead of adding to it.
    /// </summary>
    public const int DONT_CUMULATE_SILVER = -1;

    /// <summary>
    /// Runs once, before EncryptedStorage's own static members are first used, and writes a default
    /// only for keys that are missing, so saved values survive. Purchase and reward lists start as
    /// empty strings. The shop ad date starts at DateTime.MinValue while the field ad date starts
    /// at the current time. Both remaining-ad counters start at their MAX constants.
    /// </summary>
    static EncryptedStorage()
    {
        Debug.Log("EncryptedStorage()");

        if (!ObscuredPrefs.HasKey("Key_CurrencyKey"))
        {
            ObscuredPrefs.SetInt("Key_CurrencyKey", _DEFAULT_GOLD_CURRENCY);
        }

        if (!ObscuredPrefs.HasKey("Key_SilverCurrencyKey"))
        {
            ObscuredPrefs.SetInt("Key_SilverCurrencyKey", _DEFAULT_SILVER_CURRENCY);
        }

        if (!ObscuredPrefs.HasKey("Key_CumulatedSilver"))
        {
            ObscuredPrefs.SetInt("Key_CumulatedSilver", 0);
        }

        if (!ObscuredPrefs.HasKey("Key_PurchasedStoreProduct"))
        {
            ObscuredPrefs.SetString("Key_PurchasedStoreProduct", string.Empty);
        }

        if (!ObscuredPrefs.HasKey("Key_PurchasedProduct"))
        {
            ObscuredPrefs.SetString("Key_PurchasedProduct", string.Empty);
        }

        if (!ObscuredPrefs.HasKey("Key_RewardedProduct"))
        {
            ObscuredPrefs.SetString("Key_RewardedProduct", string.Empty);
        }

        if (!ObscuredPrefs.HasKey("Key_LastWatchAdsDate"))
        {
            ObscuredPrefs.SetString("Key_LastWatchAdsDate", DateTime.MinValue.ToString());
        }

        if (!ObscuredPrefs.HasKey("Key_LastWatchFieldAdsDate"))
        {
            ObscuredPrefs.SetString("Key_LastWatchFieldAdsDate", DateTime.Now.ToString());
        }

        if (!ObscuredPrefs.HasKey("Key_CumulatedShopAdsWatch"))
        {
            ObscuredPrefs.SetInt("Key_CumulatedShopAdsWatch", 0);
        }

        if (!ObscuredPrefs.HasKey("Key_CumulatedFieldAdsWatch"))
        {
            ObscuredPrefs.SetInt("Key_CumulatedFieldAdsWatch", 0);
        }

        if (!ObscuredPrefs.HasKey("Key_CumulatedHintAdsWatch"))
        {
            ObscuredPrefs.SetInt("Key_CumulatedHintAdsWatch", 0);
        }

        if (!ObscuredPrefs.HasKey("Key_CumulatedUsedHint"))
        {
            ObscuredPrefs.SetInt("Key_CumulatedUsedHint", 0);
        }

        if (!ObscuredPrefs.HasKey("Key_RemainingShopAdsCount"))
        {
            ObscuredPrefs.SetInt("Key_RemainingShopAdsCount", MAX_SHOP_ADS_WATCHING_COUNT);
        }

        if (!ObscuredPrefs.HasKey("Key_RemainingFieldAdsCount"))
        {
            ObscuredPrefs.SetInt("Key_RemainingFieldAdsCount", MAX_FIELD_ADS_WATCHING_COUNT);
        }

        // Both reset dates come from an asynchronous UTC time request and are stored in local time
        // only when the request succeeds. Until the callback runs, or after a failure, the key
        // stays absent, so GetDateTime returns DateTime.MinValue for it and the next launch asks
        // again.
        if (!ObscuredPrefs.HasKey("Key_ShopAdsResetDate"))
        {
            Assets.UTime.UTime.GetUtcTimeAsync((success, error, time) =>
            {
                if (success)
                {
                    ObscuredPrefs.SetString("Key_ShopAdsResetDate", time.ToLocalTime().ToString());
                }
            });
        }

        if (!ObscuredPrefs.HasKey("Key_FieldAdsResetDate"))
        {
            Assets.UTime.UTime.GetUtcTimeAsync((success, error, time) =>
            {
                if (success)
                {
                    ObscuredPrefs.SetString("Key_FieldAdsResetDate", time.ToLocalTime().ToString());
                }
            });
        }

        if (!ObscuredPrefs.HasKey("Key_FirstPlayDate"))
        {
            ObscuredPrefs.SetString("Key_FirstPlayDate", DateTime.Now.ToString());
        }

        if (!ObscuredPrefs.HasKey("Key_CaptureSharingOn"))
        {
            ObscuredPrefs.SetBool("Key_CaptureSharingOn", true);
        }
    }

    public static int GetCurrency(CurrencyType currencyType)
    {
        if (currencyType == CurrencyType.GOLD)
        {
            return ObscuredPrefs.GetInt("Key_CurrencyKey");
        }
        else
        {
            return ObscuredPrefs.GetInt("Key_SilverCurrencyKey");
        }
    }

    /// <summary>
    /// Overwrites the balance with no bounds check and publishes the event with isDirectly set to
    /// true. The other currency methods publish it with the default false, which lets listeners
    /// tell an absolute set from an incremental change.
    /// </summary>
    public static void SetCurrency(CurrencyType currencyType, int value)
    {
        if (currencyType == CurrencyType.GOLD)
        {
            ObscuredPrefs.SetInt("Key_CurrencyKey", value);
        }
        else
        {
            ObscuredPrefs.SetInt("Key_SilverCurrencyKey", value);
        }

        uFrameKernelExtensions.Publish(uFrameKernel.Instance, new CurrencyChangedEvent
        {
            isDirectly = true,
        });
    }

    /// <summary>
    /// Compares the stored balance with value without changing anything, and a zero or negative
    /// value always passes. For example, a silver balance of 500 can pay 500 but not 501.
    /// </summary>
    public static bool IsCurrencyPayble(CurrencyType currencyType, int value)
    {
        var currency = 0;

        if (currencyType == CurrencyType.GOLD)
        {
            currency = ObscuredPrefs.GetInt("Key_CurrencyKey");
        }
        else
        {
            currency = ObscuredPrefs.GetInt("Key_SilverCurrencyKey");
        }

        return currency >= value;
    }

    /// <summary>
    /// Rejects negative amounts with false, and treats zero as a successful no-op that publishes
    /// nothing. For silver, the amount is also added to the cumulated total unless that total is
    /// DONT_CUMULATE_SILVER. With balance 500, cumulated 0 and value 30, the balance becomes 530
    /// and cumulated becomes 30; if cumulated is -1 it stays -1.
    /// </summary>
    public static bool IncreaseCurrency(CurrencyType currencyType, int value)
    {
        if (value < 0)
        {
            Debug.LogError("value < 0");
            return false;
        }
        else if (value == 0)  // value = 0
        {
            return true;
        }

        var currency = 0;

        if (currencyType == CurrencyType.GOLD)
        {
            currency = ObscuredPrefs.GetInt("Key_CurrencyKey") + value;
            ObscuredPrefs.SetInt("Key_CurrencyKey", currency);
        }
        else
        {
            currency = ObscuredPrefs.GetInt("Key_SilverCurrencyKey") + value;
            ObscuredPrefs.SetInt("Key_SilverCurrencyKey", currency);

            int cumulatedSilver = ObscuredPrefs.GetInt("Key_CumulatedSilver");
            if (cumulatedSilver != DONT_CUMULATE_SILVER)
            {
                cumulatedSilver += value;
                ObscuredPrefs.SetInt("Key_CumulatedSilver", cumulatedSilver);
            }
        }

        // Published only after the values are written, so listeners that read ObscuredPrefs see
        // the new balance.
        uFrameKernelExtensions.Publish(uFrameKernel.Instance, new CurrencyChangedEvent());

        Debug.LogFormat("increase {0} currency : {1}", currencyType, currency);
        return true;
    }

    /// <summary>
    /// Fails without writing or publishing when value is negative or exceeds the balance, so this
    /// path never takes a balance below zero; zero succeeds silently. With gold 10 and value 3, the
    /// stored balance becomes 7.
    /// </summary>
    public static bool DecreaseCurrency(CurrencyType currencyType, int value)
    {
        if (value < 0)
        {
            Debug.LogError("value < 0");
            return false;
        }
        else if (value == 0)  // value = 0
        {
            return true;
        }

        var currency = 0;

        if (currencyType == CurrencyType.GOLD)
        {
            currency = ObscuredPrefs.GetInt("Key_CurrencyKey");

            if (currency < value)
            {
                Debug.LogError("currency < value");
                return false;
            }

            ObscuredPrefs.SetInt("Key_CurrencyKey", currency - value);
        }
        else
        {
            currency = ObscuredPrefs.GetInt("Key_SilverCurrencyKey");

            if (currency < value)
            {
                Debug.LogError("currency < value");
                return false;
            }

            ObscuredPrefs.SetInt("Key_SilverCurrencyKey", currency - value);
        }

        uFrameKernelExtensions.Publish(uFrameKernel.Instance, new CurrencyChangedEvent());

        // currency still holds the balance read before the deduction, so in the example above the
        // log shows 10, not 7.
        Debug.LogFormat("decrease {0} currency : {1}", currencyType, currency);
        return true;
    }

    /// <summary>
    /// Restores only the two balances; cumulated silver, ad counters and product lists are left as
    /// they are.
    /// </summary>
    public static void ResetCurrency()
    {
        ObscuredPrefs.SetInt("Key_CurrencyKey", _DEFAULT_GOLD_CURRENCY);
        ObscuredPrefs.SetInt("Key_SilverCurrencyKey", _DEFAULT_SILVER_CURRENCY);

        uFrameKernelExtensions.Publish(uFrameKernel.Instance, new CurrencyChangedEvent());
    }

    /// <summary>
    /// isDirectly is true only when SetCurrency raised the event.
    /// </summary>
    public struct CurrencyChangedEvent
    {
        public bool isDirectly;
    }


    #region IAP

    /// <summary>
    /// Lazily built catalogue keyed by productID. Either property calls InitProductList when its
    /// own dictionary is null, and that call rebuilds both dictionaries.
    /// </summary>
    public static class ProductList
    {
        private static Dictionary<string, GDEGame_NonConsumableIAPProductData> _nciapProductInfoDict;
        private static Dictionary<string, GDEGame_NonRepeatableRewardProductData> _nrRewardProductInfoDict;

        public static Dictionary<string, GDEGame_NonConsumableIAPProductData> NCIAPProductInfoDict
        {
            get
            {
                if (_nciapProductInfoDict == null)
                {
                    InitProductList();
                }

                return _nciapProductInfoDict;
            }
        }

        public static Dictionary<string, GDEGame_NonRepeatableRewardProductData> NRRewardProductInfoDict
        {
            get
            {
                if (_nrRewardProductInfoDict == null)
                {
                    InitProductList();
                }

                return _nrRewardProductInfoDict;
            }
        }

        /// <summary>
        /// Loads every entry of the two GameDataEditor schemas and skips entries whose productID is
        /// null or empty. A duplicate productID makes Dictionary.Add throw. If the non-consumable
        /// key lookup fails, the method returns before it creates the reward dictionary, so that
        /// dictionary stays null and the next NRRewardProductInfoDict access runs this method
        /// again.
        /// </summary>
        public static void InitProductList()
        {
            Debug.Log("InitProductList");

            _nciapProductInfoDict = new Dictionary<string, GDEGame_NonConsumableIAPProductData>();
            List<string> keys;

            if (!GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_NonConsumableIAPProduct, out keys))
            {
                Debug.LogError($"Failed get all data keys by schema. schema : {GDESchemaKeys.Game_NonConsumableIAPProduct}");
                return;
            }

            for (int i = 0; i < keys.Count; i++)
            {
                var gdeData = new GDEGame_NonConsumableIAPProductData(keys[i]);

                if (string.IsNullOrEmpty(gdeData.productID))
                {
                    Debug.LogErrorFormat("this gdeData is wrongData. please check whether already deleted data. key : {0}, productID : {1}",
                        keys[i], gdeData.productID);
                    continue;
                }

                _nciapProductInfoDict.Add(gdeData.productID, gdeData);
            }

            _nrRewardProductInfoDict = new Dictionary<string, GDEGame_NonRepeatableRewardProductData>();

            if (!GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_NonRepeatableRewardProduct, out keys))
            {
                Debug.LogError($"Failed get all data keys by schema. schema : {GDESchemaKeys.Game_NonRepeatableRewardProduct}");
                return;
            }

            for (int i = 0; i < keys.Count; i++)
            {
                GDEGame_NonRepeatableRewardProductData gdeData = new GDEGame_NonRepeatableRewardProductData(keys[i]);

                if (string.IsNullOrEmpty(gdeData.productID))
                {
                    Debug.LogError($"this gdeData is wrongData. please check whether already deleted data. key : {keys[i]}");
                    continue;
                }

                _nrRewardProductInfoDict.Add(gdeData.productID, gdeData);
            }
        }
    }

    #region NCIAP

    /// <summary>
    /// Records ownership first and only then deducts the gold or silver price taken from the
    /// catalogue entry. A false result means the ID is unknown or already owned, and nothing is
    /// charged. With a silver price of 100 and a balance of 500, the balance becomes 400.
    /// </summary>
    public static bool PurchaseNCIAPProduct(CurrencyType currencyType, string productID)
    {
        if (AddProductToPurchasedNCIAPProductList(productID))
        {
            int cost = 0;

            if (currencyType == CurrencyType.GOLD)
            {
                cost = ProductList.NCIAPProductInfoDict[productID].goldCrownPrice;
            }
            else
            {
                cost = ProductList.NCIAPProductInfoDict[productID].silverCrownPrice;
            }

            DecreaseCurrency(currencyType, cost);
        }
        else
        {
            return false;
        }

        Debug.Log($"Success purchasing product : {productID}");
        return true;
    }

    /// <summary>
    /// The stored list has the form '/id1/id2', built by appending '/' plus an ID. An empty list
    /// returns false before the Contains overload that takes the '/' separator is called.
    /// </summary>
    public static bool IsNCIAPProductPurchased(string productID)
    {
        var productIDList = ObscuredPrefs.GetString("Key_PurchasedProduct");
        var exist = !string.IsNullOrEmpty(productIDList) &&
            productIDList.Contains(new[] { '/' }, productID);
        return exist;
    }

    public static bool DoesNCIAPProductExists(string productID)
    {
        if (!ProductList.NCIAPProductInfoDict.ContainsKey(productID))
        {
            Debug.Log($"NCIAPProductInfoDict doesn't contain this product. productID : {productID}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Appends only catalogue IDs not already in the list, using the entry's own productID, which
    /// equals the key because InitProductList keys entries by productID. Starting from an empty
    /// string, adding a and then b gives '/a/b'.
    /// </summary>
    public static bool AddProductToPurchasedNCIAPProductList(string productID)
    {
        if (!DoesNCIAPProductExists(productID) || IsNCIAPProductPurchased(productID))
        {
            return false;
        }

        var productIDList = ObscuredPrefs.GetString("Key_PurchasedProduct");
        productIDList = productIDList + '/' + ProductList.NCIAPProductInfoDict[productID].productID;

        ObscuredPrefs.SetString("Key_PurchasedProduct", productIDList);

        Debug.Log($"Added Product To NCIAPProductInfoDict : {productID}");

        return true;
    }

    /// <summary>
    /// After confirming the ID is in the catalogue and currently owned, removes every occurrence of
    /// '/' followed by the ID from the stored string. For example, '/a/b' without a becomes '/b'.
    /// </summary>
    public static bool RemoveProductFromPurchasedNCIAPProductList(string productID)
    {
        if (!DoesNCIAPProductExists(productID) || !IsNCIAPProductPurchased(productID))
        {
            return false;
        }

        var productIDList = ObscuredPrefs.GetString("Key_PurchasedProduct");
        productIDList = productIDList.Replace("/" + productID, string.Empty);

        ObscuredPrefs.SetString("Key_PurchasedProduct", productIDList);
        return true;
    }

    /// <summary>
    /// Returns null rather than throwing for an unknown ID.
    /// </summary>
    public static GDEGame_NonConsumableIAPProductData GetNCIAPProductInfo(string productID)
    {
        if (ProductList.NCIAPProductInfoDict.ContainsKey(productID))
        {
            return ProductList.NCIAPProductInfoDict[productID];
        }

        return null;
    }

    public static string GetPurchasedNCIAPProductList()
    {
        return ObscuredPrefs.GetString("Key_PurchasedProduct");
    }

    /// <summary>
    /// Splits the incoming '/'-joined string and drops empty pieces, such as the one before a
    /// leading '/'. It then adds each catalogue ID not already owned and skips unknown IDs. Nothing
    /// is removed, so the result is the union of both lists, limited to known products.
    /// </summary>
    public static void MergeWithPurchasedNCIAPProduct(string targetProductIDList)
    {
        if (string.IsNullOrEmpty(targetProductIDList))
        {
            Debug.Log("targetProductIDList is null or empty");
            return;
        }

        string[] targetProductIDListSplits = targetProductIDList.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var targetProductIDListSplit in targetProductIDListSplits)
        {
            if (!DoesNCIAPProductExists(targetProductIDListSplit))
            {
                continue;
            }

            if (IsNCIAPProductPurchased(targetProductIDListSplit))
            {
                Debug.LogFormat("{0} exists already", targetProductIDListSplit);
            }
            else
            {
                Debug.LogFormat("{0} is Merged. : ", targetProductIDListSplit);
                AddProductToPurchasedNCIAPProductList(targetProductIDListSplit);
            }
        }
    }
    #endregion

    #region StoreProduct
    /// <summary>
    /// Uses the same '/'-joined format as the NCIAP list, but under its own key and never checked
    /// against a catalogue.
    /// </summary>
    public static bool IsStoreProductPurchased(string productID)
    {
        var productIDList = ObscuredPrefs.GetString("Key_PurchasedStoreProduct");
        var exist = !string.IsNullOrEmpty(productIDList) &&
            productIDList.Contains(new[] { '/' }, productID);
        return exist;
    }

    /// <summary>
    /// Accepts any ID not yet present, including IDs outside ProductList, since store products have
    /// no catalogue here.
    /// </summary>
    public static bool AddProductToPurchasedStoreProductList(string productID)
    {
        if (IsStoreProductPurchased(productID))
        {
            return false;
        }

        var productIDList = ObscuredPrefs.GetString("Key_PurchasedStoreProduct");
        productIDList = productIDList + '/' + productID;

        ObscuredPrefs.SetString("Key_PurchasedStoreProduct", productIDList);

        Debug.Log("Added Product To StoreProductInfoDict : " + productID);

        return true;
    }

    public static string GetPurchasedStoreProductList()
    {
        return ObscuredPrefs.GetString("Key_PurchasedStoreProduct");
    }

    /// <summary>
    /// Unions the incoming IDs into the store list. The IsStoreProductPurchased check only chooses
    /// the log message, because AddProductToPurchasedStoreProductList repeats it.
    /// </summary>
    public static void MergeWithPurchasedStoreProduct(string targetProductIDList)
    {
        if (string.IsNullOrEmpty(targetProductIDList))
        {
            Debug.Log("targetProductIDList is null or empty");
            return;
        }

        string[] targetProductIDListSplits = targetProductIDList.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var targetProductIDListSplit in targetProductIDListSplits)
        {
            if (IsStoreProductPurchased(targetProductIDListSplit))
            {
                Debug.LogFormat("{0} exists already", targetProductIDListSplit);
            }
            else if(AddProductToPurchasedStoreProductList(targetProductIDListSplit))
            {
                Debug.LogFormat("{0} is Merged. : ", targetProductIDListSplit);
            }
        }
    }

    /// <summary>
    /// Raises one PurchasedStorePackageProductEvent on the kernel for each ID in the stored list,
    /// in stored order.
    /// </summary>
    public static void PublishAllPurchasedStoreProduct()
    {
        var storeProductList = ObscuredPrefs.GetString("Key_PurchasedStoreProduct");
        if (string.IsNullOrEmpty(storeProductList))
        {
            Debug.Log("storeProductList is null or empty");
            return;
        }

        string[] storeProducts = storeProductList.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var sp in storeProducts)
        {
            if(IsStoreProductPurchased(sp))
            {
                var e = new IAPHelper.PurchasedStorePackageProductEvent { storeProductID = sp };

                uFrameKernelExtensions.Publish(uFrameKernel.Instance, e);
            }
        }
    }

    #endregion

    #region NRRewardProduct
    /// <summary>
    /// Adds the product's rewardSilverCrown amount to the given currency only when the ID is known
    /// and newly recorded, so calling again for the same ID grants nothing.
    /// </summary>
    public static void ReceiveNonRepeatableProductReward(CurrencyType currencyType, string productID)
    {
        if (AddProductToNRRewardedProductList(productID))
        {
            IncreaseCurrency(currencyType, ProductList.NRRewardProductInfoDict[productID].rewardSilverCrown);
        }
    }

    /// <summary>
    /// Logs a warning whenever the ID is found, so callers that use this as a pre-check, such as
    /// the add and merge methods, emit it for already-rewarded IDs.
    /// </summary>
    public static bool DidReceiveNRRewardProduct(string productID)
    {
        Debug.Log("productId : " + productID);
        var rewaredeProductList = ObscuredPrefs.GetString("Key_RewardedProduct");
        var didReceive = !string.IsNullOrEmpty(rewaredeProductList) &&
            rewaredeProductList.Contains(new[] { '/' }, productID);

        if (didReceive)
        {
            Debug.LogWarning("The reward has already been received. productID : " + productID);
        }

        return didReceive;
    }

    /// <summary>
    /// Logs an error for unknown IDs, whereas the NCIAP check logs them at info level.
    /// </summary>
    public static bool DoesNRRewardProductExists(string productID)
    {
        if (!ProductList.NRRewardProductInfoDict.ContainsKey(productID))
        {
            Debug.LogError("NRRewardProductDict doesn't contain GDEProductKey ; " + productID);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the same append scheme as the NCIAP list: '/' plus the catalogue entry's productID,
    /// only for known IDs not yet rewarded.
    /// </summary>
    public static bool AddProductToNRRewardedProductList(string productID)
    {
        if (!DoesNRRewardProductExists(productID) || DidReceiveNRRewardProduct(productID))
        {
            return false;
        }

        var rewaredeProductList = ObscuredPrefs.GetString("Key_RewardedProduct");
        rewaredeProductList = rewaredeProductList + '/' + ProductList.NRRewardProductInfoDict[productID].productID;

        ObscuredPrefs.SetString("Key_RewardedProduct", rewaredeProductList);

        Debug.Log("Added Product To NRRewardedProductList : " + productID);

        return true;
    }

    public static GDEGame_NonRepeatableRewardProductData GetNRRewardProductInfo(string productID)
    {
        if (ProductList.NRRewardProductInfoDict.ContainsKey(productID))
        {
            return ProductList.NRRewardProductInfoDict[productID];
        }

        return null;
    }

    public static string GetRewardedNRRewardProductList()
    {
        return ObscuredPrefs.GetString("Key_RewardedProduct");
    }

    /// <summary>
    /// Unions incoming reward IDs into the local list. Merged IDs are marked as received without
    /// calling IncreaseCurrency, so no currency is granted for them here.
    /// </summary>
    public static void MergeWithNRRewardedProduct(string targetProductIDList)
    {
        if (string.IsNullOrEmpty(targetProductIDList))
        {
            Debug.Log("loadedCloudData is null or empty");
            return;
        }

        string[] targetProductIDListSplits = targetProductIDList.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var targetProductIDListSplit in targetProductIDListSplits)
        {
            if (!DoesNRRewardProductExists(targetProductIDListSplit))
            {
                continue;
            }

            if (DidReceiveNRRewardProduct(targetProductIDListSplit))  // 받았음 -> 패스
            {
                Debug.LogFormat("{0} exists already", targetProductIDListSplit);
            }
            else
            {
                Debug.LogFormat("{0} is Merged. : ", targetProductIDListSplit);
                AddProductToNRRewardedProductList(targetProductIDListSplit);
            }
        }
    }
    #endregion

    #endregion

    #region DateTime
    /// <summary>
    /// Parses with Convert.ToDateTime, which uses the current culture, as does SetDateTime's
    /// DateTime.ToString(). A missing key yields DateTime.MinValue, the same value the shop ad date
    /// is seeded with.
    /// </summary>
    public static DateTime GetDateTime(string key)
    {
        if (ObscuredPrefs.HasKey(key))
        {
            return Convert.ToDateTime(ObscuredPrefs.GetString(key));
        }

        return DateTime.MinValue;
    }

    public static void SetDateTime(string key, DateTime dateTime)
    {
        ObscuredPrefs.SetString(key, dateTime.ToString());
    }

    #endregion

    /// <summary>
    /// Clears the NCIAP and NR reward lists and sets the first-play date to DateTime.MinValue, then
    /// publishes EncryptedStorageResetedEvent. Balances, ad counters and the store product list are
    /// left as they are.
    /// </summary>
    public static void ResetAllSavedProductList()
    {
        ObscuredPrefs.SetString("Key_PurchasedProduct", string.Empty);
        ObscuredPrefs.SetString("Key_RewardedProduct", string.Empty);
        ObscuredPrefs.SetString("Key_FirstPlayDate", DateTime.MinValue.ToString());

        uFrameKernelExtensions.Publish(uFrameKernel.Instance, new EncryptedStorageResetedEvent());
    }

    public struct EncryptedStorageResetedEvent { }

    public struct EncryptedStorageRefreshedEvent { }
}
