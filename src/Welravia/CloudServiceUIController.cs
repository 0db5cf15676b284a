namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CodeStage.AntiCheat.ObscuredTypes;
    using GameDataEditor;
    using NewCore;
    using UnityEngine;
    using VoxelBusters.NativePlugins;
    using Debug = UnityEngine.Debug;

    /// <summary>
    /// CloudServiceUI 컨트롤러
    /// </summary>
    public class CloudServiceUIController : CloudServiceUIControllerBase
    {
        public const string KEY_SAVE_TIME = "Key_SaveTime";
        public const string KEY_GAME_VERSION = "Key_GameVersion";
        public const string KEY_CHAPTER = "Key_Chapter";
        public const string KEY_PLAYING_TIME = "Key_PlayingTime";
        public const string KEY_LAST_SAVED_QUEST_MAIN_NAME = "Key_LastSavedQuestMainName";
        public const string KEY_ENDING_COUNT = "Key_EndingCount";
        public const string KEY_PURCHASED_STORE_PRODUCT = "Key_PurchasedStoreProduct";
        public const string KEY_PURCHASED_NC_IAP_PRODUCT = "Key_PurchasedProduct";
        public const string KEY_REWARDED_PRODUCT = "Key_RewardedProduct";
        public const string KEY_GAME_DATA = "Key_GameData";
        public const string KEY_GDE_DATA = "Key_GDEData";



        public override void InitializeCloudServiceUI(CloudServiceUIViewModel viewModel)
        {
            base.InitializeCloudServiceUI(viewModel);

#if UNITY_IOS
#else
            CloudServices.KeyValueStoreDidChangeExternallyEvent += OnDataCollided;
#endif
        }

        private void OnDataCollided(eCloudDataStoreValueChangeReason _reason, string[] _changedKeys)
        {
#if UNITY_IOS
            return;
#else
            Debug.Log("OnDataCollided. reason : " + _reason);

            if (_reason == eCloudDataStoreValueChangeReason.ALL_REMOVED)
            {
                //- 값이 모두 지워졌을 때
                //(기존 게임 데이터가 손상 되거나 로컬에서 접근할 수 없을 경우 리버스 동기화와 함께 전송 됨)
            }
            else if (_reason == eCloudDataStoreValueChangeReason.QUOTA_VIOLATION)
            {
                Publish(new ShowModalPopupCommand
                {
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_CloudService),
                    Description = string.Format("Data Conflict!. reason : {0}, changedKey : {1}", _reason, string.Join(",", _changedKeys)),
                    Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close)
                });
            }
            else if (_reason == eCloudDataStoreValueChangeReason.ACCOUNT_CHANGED)
            {
                //- 현재 계정이 변경 되었을 때 (기존 게임 데이터 손상, 로컬에 접근 불가 또는 서비스가 다른 계정으로 로그인 한 경우)
            }
            else if (_reason == eCloudDataStoreValueChangeReason.SERVER_CHANGE)
            {
            }
            //NOTE : 최신 Cloud 정보가 변경될 때 우리가 구매한 product의 구매 여부를 병합시킨다.
            foreach (var key in _changedKeys)
            {
                if (key.Equals(KEY_PURCHASED_STORE_PRODUCT))
                {
                    string localPurchasedStoreProduct = EncryptedStorage.GetPurchasedStoreProductList();
                    string cloudPurchasedStoreProductData = NPBinding.CloudServices.GetString(KEY_PURCHASED_STORE_PRODUCT);
                    NPBinding.CloudServices.SetString(KEY_PURCHASED_STORE_PRODUCT, Union(localPurchasedStoreProduct, cloudPurchasedStoreProductData));
                }
                else if (key.Equals(KEY_PURCHASED_NC_IAP_PRODUCT))
                {
                    string localPurchasedNCIAPProduct = EncryptedStorage.GetPurchasedNCIAPProductList();
                    string cloudPurchasedNCIAPProduct = NPBinding.CloudServices.GetString(KEY_PURCHASED_NC_IAP_PRODUCT);
                    NPBinding.CloudServices.SetString(KEY_PURCHASED_NC_IAP_PRODUCT, Union(localPurchasedNCIAPProduct, cloudPurchasedNCIAPProduct));
                }
                else if (key.Equals(KEY_REWARDED_PRODUCT))
                {
                    string localRewardedProductData = EncryptedStorage.GetRewardedNRRewardProductList();
                    string cloudRewardedProductData = NPBinding.CloudServices.GetString(KEY_REWARDED_PRODUCT);
                    NPBinding.CloudServices.SetString(KEY_REWARDED_PRODUCT, Union(localRewardedProductData, cloudRewardedProductData));
                }
            }
#endif
        }

        public override void Synchronise(CloudServiceUIViewModel viewModel, SyncMode syncMode)
        {
            base.Synchronise(viewModel, syncMode);

            viewModel.SyncMode = syncMode;
            viewModel.SyncResult = SyncResult.None;

#if UNITY_IOS
#else
            NPBinding.CloudServices.Synchronise();
#endif
        }

        public override void BackupToCloud(CloudServiceUIViewModel viewModel)
        {
            base.BackupToCloud(viewModel);

            Debug.Log("CB BackupToCloud");
#if UNITY_IOS
#else
            NPBinding.CloudServices.SetString(KEY_SAVE_TIME, DateTime.Now.ToString());
            NPBinding.CloudServices.SetString(KEY_GAME_VERSION, MMTools.GetGameVersion());

            int localChapter = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("Chapter").AsInt;
            NPBinding.CloudServices.SetLong(KEY_CHAPTER, localChapter);
            Debug.Log("CB localChapter : " + localChapter);

            float localPlayingTime = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("PlayingTime").AsFloat;
            NPBinding.CloudServices.SetDouble(KEY_PLAYING_TIME, localPlayingTime);
            Debug.Log("CB localPlayingTime : " + localPlayingTime);

            string localLastSavedQuestMainName = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastSavedQuestMainName").AsString;
            NPBinding.CloudServices.SetString(KEY_LAST_SAVED_QUEST_MAIN_NAME, localLastSavedQuestMainName);
            Debug.Log("CB localLastSavedQuestMainName : " + localLastSavedQuestMainName);

            var saveData = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
            int localEndingCount = saveData.endingCount;
            NPBinding.CloudServices.SetLong(KEY_ENDING_COUNT, localEndingCount);
            Debug.Log("CB localEndingCount : " + localEndingCount);

            string localPurchasedStoreProduct = EncryptedStorage.GetPurchasedStoreProductList();
            string cloudPurchasedStoreProductData = NPBinding.CloudServices.GetString(KEY_PURCHASED_STORE_PRODUCT);
            NPBinding.CloudServices.SetString(KEY_PURCHASED_STORE_PRODUCT, Union(localPurchasedStoreProduct, cloudPurchasedStoreProductData));
            Debug.Log("CB cloudPurchasedStoreProduct : " + cloudPurchasedStoreProductData);

            string localPurchasedNCIAPProduct = EncryptedStorage.GetPurchasedNCIAPProductList();
            string cloudPurchasedNCIAPProduct = NPBinding.CloudServices.GetString(KEY_PURCHASED_NC_IAP_PRODUCT);
            NPBinding.CloudServices.SetString(KEY_PURCHASED_NC_IAP_PRODUCT, Union(localPurchasedNCIAPProduct, cloudPurchasedNCIAPProduct));
            Debug.Log("CB cloudPurchasedNCIAPProduct : " + cloudPurchasedNCIAPProduct);

            string localRewardedProductData = EncryptedStorage.GetRewardedNRRewardProductList();
            string cloudRewardedProductData = NPBinding.CloudServices.GetString(KEY_REWARDED_PRODUCT);
            NPBinding.CloudServices.SetString(KEY_REWARDED_PRODUCT, Union(localRewardedProductData, cloudRewardedProductData));
            Debug.Log("CB localRewardedProduct : " + localRewardedProductData);
            Debug.Log("CB cloudRewardedProduct : " + cloudRewardedProductData);
            
            string savedGameData = ObscuredPrefs.GetString("Key_DSData");
            NPBinding.CloudServices.SetString(KEY_GAME_DATA, savedGameData);
            Debug.Log("CB savedGameData : " + savedGameData);

            NPBinding.CloudServices.SetString(KEY_GDE_DATA, MiniJson.Serialize(GDEDataManager.ModifiedData));
#endif
            viewModel.ExecuteSynchronise(SyncMode.Backup);
        }

        public override void RestoreFromCloud(CloudServiceUIViewModel viewModel)
        {
            base.RestoreFromCloud(viewModel);

            Debug.Log("RestoreFromCloud");

#if UNITY_IOS
#else
            string cloudPurchasedStoreProductData = NPBinding.CloudServices.GetString(KEY_PURCHASED_STORE_PRODUCT);
            EncryptedStorage.MergeWithPurchasedStoreProduct(cloudPurchasedStoreProductData);
            Debug.Log("CB cloudPurchasedStoreProductData : " + cloudPurchasedStoreProductData);

            string cloudPurchasedNCIAPProductData = NPBinding.CloudServices.GetString(KEY_PURCHASED_NC_IAP_PRODUCT);
            EncryptedStorage.MergeWithPurchasedNCIAPProduct(cloudPurchasedNCIAPProductData);
            Debug.Log("CB cloudPurchasedNCIAPProductData : " + cloudPurchasedNCIAPProductData);

            string cloudRewardedProductData = NPBinding.CloudServices.GetString(KEY_REWARDED_PRODUCT);
            EncryptedStorage.MergeWithNRRewardedProduct(cloudRewardedProductData);
            Debug.Log("CB cloudRewardedProductData : " + cloudRewardedProductData);

            EncryptedStorage.SetCurrency(EncryptedStorage.CurrencyType.SILVER, 0);
            Publish(new ResetAllDataCommand());

            string cloudGameData = NPBinding.CloudServices.GetString(KEY_GAME_DATA);
            ObscuredPrefs.SetString("Key_DSData", cloudGameData);
            Debug.Log("CB cloudGameData : " + cloudGameData);

            RestoreGDEData();

            Publish(new EncryptedStorage.EncryptedStorageRefreshedEvent());

            Publish(new LoadAllDataCommand());

            EncryptedStorage.PublishAllPurchasedStoreProduct();
#endif
        }

        public override void DeleteInCloud(CloudServiceUIViewModel viewModel)
        {
            base.DeleteInCloud(viewModel);

#if UNITY_IOS
#else
            NPBinding.CloudServices.RemoveKey(KEY_SAVE_TIME);
            NPBinding.CloudServices.RemoveKey(KEY_GAME_VERSION);
            NPBinding.CloudServices.RemoveKey(KEY_CHAPTER);
            NPBinding.CloudServices.RemoveKey(KEY_LAST_SAVED_QUEST_MAIN_NAME);
            NPBinding.CloudServices.RemoveKey(KEY_PLAYING_TIME);
            NPBinding.CloudServices.RemoveKey(KEY_ENDING_COUNT);
            NPBinding.CloudServices.RemoveKey(KEY_PURCHASED_NC_IAP_PRODUCT);
            NPBinding.CloudServices.RemoveKey(KEY_REWARDED_PRODUCT);
            NPBinding.CloudServices.RemoveKey(KEY_GAME_DATA);
            NPBinding.CloudServices.RemoveKey(KEY_GDE_DATA);
#endif
            viewModel.ExecuteSynchronise(SyncMode.None);
            Debug.Log("CB Deleted Cloud data");
        }
        
        private void RestoreGDEData()
        {
            Debug.Log("Start RestoreGDEData");
            var gdeData = MiniJson.Deserialize(NPBinding.CloudServices.GetString(KEY_GDE_DATA)) as Dictionary<string, object>;

            if (gdeData != null)
            foreach (var key in gdeData.Keys)
            {
                GDEDataManager.ModifiedData[key] = gdeData[key] as Dictionary<string, object>;
            }
            
            MMTools.CheckAndUpdateVersion();
            Debug.Log("Finish Restore GDEData");
        }

        //NOTE : call it union *,-( 
        private string Union(string data1, string data2)
        {
            if (string.IsNullOrEmpty(data1))
            {
                return data2;
            }
            if (string.IsNullOrEmpty(data2))
            {
                return data1;
            }

            var data1List = data1.Split('/').ToList();
            var data2List = data2.Split('/').ToList();
            var result = data1List.Union(data2List).ToArray();

            var unionResult = string.Join("/", result);

            return unionResult;
        }
    }
}
