/*
 * Runs at most one promotion at a time, chosen from game-data records, and persists per-promotion
 * flags in ObscuredPrefs. When game data finishes loading, it clears the current promotion,
 * reloads every Game_Promotion record into a dictionary, and starts the first one that qualifies:
 * its Lua condition holds, neither its product nor any compatible product has been bought, and it
 * is not marked over. Buying a matching product marks the current promotion over and moves on to
 * the next. At a chapter end, the current condition is re-checked, or a promotion is started if
 * none is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using static IAPHelper;
using GameDataEditor;
using CodeStage.AntiCheat.ObscuredTypes;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class PromotionService : PromotionServiceBase
    {
        /// <summary>
        /// Null means no promotion is running. The purchase filter and CheckAndRunPromotion both
        /// branch on this field.
        /// </summary>
        private GDEGame_PromotionData _curPromotionGDEData;

        private Dictionary<string, GDEGame_PromotionData> _gdePromotionDict = new Dictionary<string, GDEGame_PromotionData>();

        public PromotionService() { }

        public override void Setup()
        {
            base.Setup();

            OnEvent<LoadGameDataEvent>()
                .Where(a=>a.State == LoadGameDataEventState.Completed)
                .Subscribe(_ => { OnLoadGameDataCompleted(); })
                .DisposeWith(this);

            // Only a purchase matching the running promotion's own product ID, or an ID in its
            // compatibility list, ends it. Other purchases, and any purchase while none is
            // running, are ignored.
            OnEvent<PurchasedStorePackageProductEvent>()
                .Where(_=>!(_curPromotionGDEData == null)) // promotion event가 진행 중일 때만 실행
                .Where(a=>string.Equals(a.storeProductID, _curPromotionGDEData.promotionStoreProductID) || _curPromotionGDEData.compatibilityStoreProductID.Contains(a.storeProductID))
                .Subscribe(_ => { 
                    FinishCurrentPromotion();
                    RunPromotion();
                })
                .DisposeWith(this);

            // 챕터 끝나면 프로모션이 진행중일 때 끝내주기
            OnEvent<ChapterDirectionEndEvent>()
                .Subscribe(_ => { CheckAndRunPromotion(); })
                .DisposeWith(this);
        }

        private void FinishCurrentPromotion() {
            Debug.Log("FinishedCurrentPromotion");

            // IsPromotionPossible reads this flag, and this service never clears a true value, so
            // once set, this promotion is not picked again.
            ObscuredPrefs.SetBool(_curPromotionGDEData.IsPromotionOverOPKey, true);

            _curPromotionGDEData = null;
            Publish(new ClosePromotionHUDCommand());
        }

        private void CheckAndRunPromotion() {
            if (!(_curPromotionGDEData == null)) {
                if (!Lua.IsTrue(_curPromotionGDEData.condition)) {
                    FinishCurrentPromotion();
                    RunPromotion();
                }
            } else {
                RunPromotion();
            }
        }
        
        private void LoadGDEData() {
            Debug.Log("LoadGDEData");

            if (_gdePromotionDict != null) {
                _gdePromotionDict.Clear();
            }
            List<string> keyList;
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_Promotion, out keyList);
            for (int i = 0; i < keyList.Count; i++) {
                Debug.Log("key : " + keyList[i]);
                GDEGame_PromotionData data = new GDEGame_PromotionData(keyList[i]);
                _gdePromotionDict.Add(keyList[i], data);
            }
        }

        private void RunPromotion() {
            // Dictionary enumeration order decides which eligible promotion wins. The break
            // ensures only one promotion starts per call.
            foreach (var gdeKey in _gdePromotionDict.Keys) {
                if (IsPromotionPossible(gdeKey)) {
                    StartPromotion(gdeKey);
                    break;
                }
            }
        }

        private void StartPromotion(string gdePromotionKey) {
            Debug.Log("start promotion : " + gdePromotionKey);
            _curPromotionGDEData = _gdePromotionDict[gdePromotionKey];
            Publish(new ShowPromotionHUDCommand()
            {
                PromotionGDEKey = gdePromotionKey
            });

            // The start date doubles as a first-start marker. Only the first start writes it,
            // resets the over flag and queues the popup action. Later starts only show the HUD.
            if (!ObscuredPrefs.HasKey(_curPromotionGDEData.promotionStartDateOPKey)) {
                ObscuredPrefs.SetBool(_curPromotionGDEData.IsPromotionOverOPKey, false);
                ObscuredPrefs.SetString(_curPromotionGDEData.promotionStartDateOPKey, DateTime.Now.ToString());
                
                NormalStatusActionInfo promotionEventInfo = new NormalStatusActionInfo()
                {
                    NormalStatusActionType = NormalStatusActionType.PromotionPopup,
                    Action = () => 
                    {
                        Publish(new OpenPromotionPopupUICommand()
                        {
                            PromotionGDEKey = gdePromotionKey
                        });
                    }
                };
                Publish(new AddActionToNormalStatusActionCommand()
                {
                    NormalStatusActionInfo = promotionEventInfo
                });
            }
        }

        private bool IsPromotionPossible(string gdeKey) {
            Debug.LogFormat("gdeKey : {0}, condition : {1}", gdeKey, _gdePromotionDict[gdeKey].condition);
            bool isPromotionVaild = Lua.IsTrue(_gdePromotionDict[gdeKey].condition);

            bool isPromotionProductPurchased = EncryptedStorage.IsStoreProductPurchased(_gdePromotionDict[gdeKey].promotionStoreProductID);
            bool isCompatibilityProductPurchased = IsCompatibilityProductPurchased(_gdePromotionDict[gdeKey].compatibilityStoreProductID);
            
            bool isPromotionOver = ObscuredPrefs.GetBool(_gdePromotionDict[gdeKey].IsPromotionOverOPKey);

            // All four checks must pass. For example, a true condition with nothing bought and no
            // over flag gives true, while any purchase or a set over flag gives false.
            bool isPromotionPossible = isPromotionVaild && !isPromotionProductPurchased && !isCompatibilityProductPurchased && !isPromotionOver;

            Debug.LogFormat("isPromotionVaild : {0}, isPromotionProductPurchased : {1}, isCompatibilityProductPurchased : {2}, isPromotionOver : {3}", isPromotionVaild, isPromotionProductPurchased, isCompatibilityProductPurchased, isPromotionOver);

            return isPromotionPossible;
        }

        /// <summary>
        /// Returns true at the first purchased entry. An empty list returns false.
        /// </summary>
        private bool IsCompatibilityProductPurchased(List<string> compatibilityProductLists) {
            for (int i = 0; i < compatibilityProductLists.Count; i++) {
                if (EncryptedStorage.IsStoreProductPurchased(compatibilityProductLists[i]))
                    return true;
            }
            return false;
        }

        // (유저 이벤트) 중간에 안사다가 다시 살 수 있게 initializing 해주는 방식
        private void ResetPromotion() {
            // Deletes the start date only for a promotion that has started and is not over. The
            // next StartPromotion for it then counts as a first start and queues the popup again.
            if (_curPromotionGDEData != null && ObscuredPrefs.HasKey(_curPromotionGDEData.IsPromotionOverOPKey) && !ObscuredPrefs.GetBool(_curPromotionGDEData.IsPromotionOverOPKey) && ObscuredPrefs.HasKey(_curPromotionGDEData.promotionStartDateOPKey)) {
                ObscuredPrefs.DeleteKey(_curPromotionGDEData.promotionStartDateOPKey);
            }
            _curPromotionGDEData = null;
            Publish(new ClosePromotionHUDCommand());
        }

        private void OnLoadGameDataCompleted() {
            // ResetPromotion must run before LoadGDEData, because it works on the current record
            // chosen from the previous data, before the dictionary is rebuilt.
            ResetPromotion();
            LoadGDEData();
            RunPromotion();
        }
    }
}
