/*
 * Runs one-time save-data migrations when an update is detected. On each ExecutePatchCommand it
 * reads the user-info record from Game Data Editor storage. If that record's shouldPatch flag is
 * set, it runs every version-keyed patch whose threshold is above the stored prevVersion, oldest
 * first. The patches edit Dialogue System quest states, quest fields and Lua variables, encrypted
 * purchase lists, ObscuredPrefs keys and language settings, and they publish commands and events;
 * because the order is fixed, each patch sees what earlier ones wrote. Patches that change
 * Dialogue System data raise the shared _shouldSaveGameData flag, so one serialized save is
 * written after the whole pass, once the user record has been saved with shouldPatch cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using static IAPHelper;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// All work happens inside the ExecutePatchCommand handler that Setup registers. The only state
    /// kept between patch methods is the save flag below.
    /// </summary>
    public class PatchService : PatchServiceBase
    {
        /// <summary>
        /// Shared by every patch method during one pass. Any patch that changes Dialogue System
        /// data sets it to true. OnExecutePatchCommand writes the save data once if it is set, then
        /// resets it, so the next pass starts from false.
        /// </summary>
        private bool _shouldSaveGameData = false;
        
        public PatchService()
        {
            
        }

        public override void Setup()
        {
            base.Setup();

            // DisposeWith ties the subscription's lifetime to this service. A second
            // ExecutePatchCommand after a finished pass does nothing, because shouldPatch was
            // already cleared and saved.
            this.OnEvent<ExecutePatchCommand>().Subscribe(_ => { OnExecutePatchCommand();}).DisposeWith(this);
        }

        /// <summary>
        /// Each version threshold below is tested on its own rather than as an else-chain. A save
        /// several versions behind therefore runs every later patch in turn, in the order written.
        /// </summary>
        private void OnExecutePatchCommand()
        {
            var gdeUserInfoData = new GDEUser_InfoData(GDEItemKeys.User_Info_User);
            Debug.LogFormat("prevVersion : {0} version : {1}, shouldPatch : {2}", gdeUserInfoData.prevVersion, gdeUserInfoData.version, gdeUserInfoData.shouldPatch);
            // When shouldPatch is false, the method does nothing: no patch runs and neither the
            // GDE data nor the Dialogue System data is saved.
            if (gdeUserInfoData.shouldPatch)
            {
                // A negative CompareVersion result marks prevVersion as below the threshold. For
                // example, prevVersion "2.4.3" fails every check up to "2.4.2" and passes those
                // for "2.4.4", "2.4.9", "2.5.0" and "2.6.1", so those four patches run in that
                // order.
                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "1.0.0.4") < 0)
                {
                    ExecutePatch1004();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "1.0.0.14") < 0)
                {
                    ExecutePatch10014();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "1.1.0") < 0)
                {
                    ExecutePatch110();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "1.1.2") < 0)
                {
                    ExecutePatch112();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "1.2.8") < 0)
                {
                    ExecutePatch128();
                }

                // This check alone uses == 0, so ExecutePatch131 runs only when prevVersion
                // compares equal to "1.3.0". It never runs for older or newer saves.
                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "1.3.0") == 0)
                {
                    ExecutePatch131();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "1.3.3") < 0)
                {
                    ExecutePatch133();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.0.0") < 0)
                {
                    // ExecutePatch200 writes the Dialogue System data to "Key_DSData" itself.
                    // Changes made by later patches in this pass reach that key only through the
                    // final save at the end of this method.
                    ExecutePatch200();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.1.0") < 0)
                {
                    ExecutePatch210();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.1.2") < 0)
                {
                    ExecutePatch212();    
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.3.1") < 0)
                {
                    ExecutePatch231();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.3.10") < 0)
                {
                    ExecutePatch2310();
                }
                
                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.4.1") < 0)
                {
                    ExecutePatch241();
                }
                
                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.4.2") < 0)
                {
                    ExecutePatch242();
                }

                // ExecutePatch244 must stay after ExecutePatch242. Its Cavendish Square check asks
                // whether LevelChange_532 is still unassigned, and ExecutePatch242 may have just
                // set that event to Success.
                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.4.4") < 0)
                {
                    ExecutePatch244();
                }
                
                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.4.9") < 0)
                {
                    ExecutePatch249();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.5.0") < 0)
                {
                    ExecutePatch250();
                }

                if (MMTools.CompareVersion(gdeUserInfoData.prevVersion, "2.6.1") < 0)
                {
                    ExecutePatch261();
                }
                
                // The flag is cleared before GDEDataManager.Save, so the saved record no longer
                // asks for a patch. The same save also writes GDE field changes made by the
                // patches, such as Language in ExecutePatch133 and ExecutePatch210.
                gdeUserInfoData.shouldPatch = false;
                
                GDEDataManager.Save();
                if (_shouldSaveGameData)
                {
                    // The Dialogue System state is serialized once, after every patch has run, so
                    // the copy under "Key_DSData" holds all changes from this pass.
                    ObscuredPrefs.SetString("Key_DSData", PersistentDataManager.GetSaveData());
                    _shouldSaveGameData = false;
                }
            }
        }

        /// <summary>
        /// Copies the IAP quest-event bookkeeping variables into their additional-quest-event
        /// counterparts. This happens only when an IAP quest event name is recorded and the
        /// additional-quest-event name is not; a Lua value of the string "nil" counts as unset. If
        /// both hold a name, or the IAP one is "nil", nothing changes. The nine IAP values read
        /// here keep their contents after the copy.
        /// </summary>
        private void ExecutePatch261()
        {
            Debug.Log("ExecutePatch260");
            string curAdditionalQuestEventMainName = DialogueLua.GetVariable("CurAdditionalQuestEventMainName").AsString;
            string curIAPQuestEventMainName = DialogueLua.GetVariable("CurIAPQuestEventMainName").AsString;
            if (!string.Equals(curIAPQuestEventMainName, "nil") && string.Equals(curAdditionalQuestEventMainName, "nil"))
            {
                string sceneNameJustBeforeIAPQuestEvent = DialogueLua.GetVariable("SceneNameJustBeforeIAPQuestEvent").AsString;
                string lastQuestDateJustBeforeIAPQuestEvent =
                    DialogueLua.GetVariable("lastQuestDateJustBeforeIAPQuestEvent").AsString;
                string playerCharacterTypeJustBeforeIAPQuestEvent =
                    DialogueLua.GetVariable("PlayerCharacterTypeJustBeforeIAPQuestEvent").AsString;
                string playerPositionJustBeforeIAPQuestEvent =
                    DialogueLua.GetVariable("PlayerPositionJustBeforeIAPQuestEvent").AsString;
                string lastQuestMainNameJustBeforeIAPQuestEvent =
                    DialogueLua.GetVariable("LastQuestMainNameJustBeforeIAPQuestEvent").AsString;
                string lastQuestFullNameJustBeforeIAPQuestEvent =
                    DialogueLua.GetVariable("LastQuestFullNameJustBeforeIAPQuestEvent").AsString;
                string lastQuestMainNameExceptExperimentJournalJustBeforeIAPQuestEvent = DialogueLua.GetVariable("LastQuestMainNameExceptExperimentJournalJustBeforeIAPQuestEvent").AsString;
                string lastQuestFullNameExceptExperimentJournalJustBeforeIAPQuestEvent = DialogueLua.GetVariable("LastQuestFullNameExceptExperimentJournalJustBeforeIAPQuestEvent").AsString;
                
                DialogueLua.SetVariable("CurAdditionalQuestEventMainName", curIAPQuestEventMainName);
                DialogueLua.SetVariable("SceneNameJustBeforeAdditionalQuestEvent", sceneNameJustBeforeIAPQuestEvent);
                DialogueLua.SetVariable("LastQuestDateJustBeforeAdditionalQuestEvent", lastQuestDateJustBeforeIAPQuestEvent);
                DialogueLua.SetVariable("PlayerCharacterTypeJustBeforeAdditionalQuestEvent", playerCharacterTypeJustBeforeIAPQuestEvent);
                DialogueLua.SetVariable("PlayerPositionJustBeforeAdditionalQuestEvent", playerPositionJustBeforeIAPQuestEvent);
                DialogueLua.SetVariable("LastQuestMainNameJustBeforeAdditionalQuestEvent", lastQuestMainNameJustBeforeIAPQuestEvent);
                DialogueLua.SetVariable("LastQuestFullNameJustBeforeAdditionalQuestEvent", lastQuestFullNameJustBeforeIAPQuestEvent);
                DialogueLua.SetVariable("LastQuestMainNameExceptExperimentJournalJustBeforeAdditionalQuestEvent", lastQuestMainNameExceptExperimentJournalJustBeforeIAPQuestEvent);
                DialogueLua.SetVariable("LastQuestFullNameExceptExperimentJournalJustBeforeAdditionalQuestEvent", lastQuestFullNameExceptExperimentJournalJustBeforeIAPQuestEvent);
                
                _shouldSaveGameData = true;
            }
        }
        
        /// <summary>
        /// Adds seventeen quest products to the encrypted NCIAP purchase list: IAP_Quest_3 through
        /// IAP_Quest_17, plus IAP_Quest_30 and IAP_Quest_31. This is done for every save that
        /// reaches this patch. Unlike ExecutePatch212, it does not first ask whether each product
        /// is already listed.
        /// </summary>
        private void ExecutePatch250()
        {
            Debug.Log("ExecutePatch250");
            
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_3");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_4");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_5");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_6");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_7");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_8");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_9");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_10");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_11");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_12");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_13");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_14");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_15");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_16");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_17");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_30");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_31");
        }

        private void ExecutePatch249()
        {
            Debug.Log("ExecutePatch249");
            
            // Only entry 2 of Quest_0 is checked. When it is in Success, both LevelChange_533 and
            // its first entry are marked Success. Otherwise nothing changes and the save flag
            // keeps its value.
            if (QuestLog.GetQuestEntryState("Quest_0", 2) == QuestState.Success)
            {
                QuestLog.SetQuestState("LevelChange_533", QuestState.Success);
                QuestLog.SetQuestEntryState("LevelChange_533", 1, QuestState.Success);
                
                _shouldSaveGameData = true;
            }
        }

        private void ExecutePatch244()
        {
            Debug.Log("ExecutePatch244");
            
            // The current level name, read from Lua, selects which per-level helper runs. A value
            // that MMTools.IsNullOrEmptyOrNil accepts skips the patch entirely. Level names not
            // listed in the switch fall through with no change.
            var curLevelName = DialogueLua.GetVariable("CurLevelName").AsString;
            if (MMTools.IsNullOrEmptyOrNil(curLevelName) == false)
            {
                // Each helper writes LastSavedEventFullNameJustCompleted only when one of its Lua
                // conditions holds. At most one value is written per pass, and only then is the
                // save flag raised.
                switch (MMTools.ConvertStringToEnum<LevelName>(curLevelName))
                {
                    case LevelName.UttersonsMansion:
                        SetLastSavedEventFullNameJustCompletedAtUttersonsMansion();
                        break;
                    case LevelName.Pub:
                        SetLastSavedEventFullNameJustCompletedAtPub();
                        break;
                    case LevelName.HydesHouse:
                        SetLastSavedEventFullNameJustCompletedAtHydesHouse();
                        break;
                    case LevelName.JekyllsLab:
                        SetLastSavedEventFullNameJustCompletedAtJekyllsLab();
                        break;
                    case LevelName.JekyllsMansion:
                        SetLastSavedEventFullNameJustCompletedAtJekyllsMansion();
                        break;
                    case LevelName.BoltonStreet:
                        SetLastSavedEventFullNameJustCompletedAtBoltonStreet();
                        break;
                    case LevelName.LanyonsFuneral:
                        SetLastSavedEventFullNameJustCompletedAtLanyonsFuneral();
                        break;
                    case LevelName.LanyonsMansion:
                        SetLastSavedEventFullNameJustCompletedAtLanyonsMansion();
                        break;
                    case LevelName.ByStreetInABusyQuarterNight:
                        SetLastSavedEventFullNameJustCompletedAtByStreetNight();
                        break;
                    case LevelName.ByStreetInABusyQuarterDay:
                        SetLastSavedEventFullNameJustCompletedAtByStreetDay();
                        break;
                    case LevelName.CavendishSquare:
                        SetLastSavedEventFullNameJustCompletedAtCavendishSquare();
                        break;
                }
            }
        }

        private void ExecutePatch242()
        {
            Debug.Log("ExecutePatch242");

            // Same pattern as ExecutePatch2310 and ExecutePatch249: once a quest has succeeded,
            // its LevelChange event and that event's entry 1 are also marked Success. Here the
            // trigger is the whole of Quest_10, tested with IsQuestSuccessful.
            if (QuestLog.IsQuestSuccessful("Quest_10"))
            {
                QuestLog.SetQuestState("LevelChange_532", QuestState.Success);
                QuestLog.SetQuestEntryState("LevelChange_532", 1, QuestState.Success);
                
                _shouldSaveGameData = true;
            }
        }

        private void ExecutePatch241()
        {
            Debug.Log("ExecutePatch241");
            
            var lastMinigameCategory = DialogueLua.GetVariable("LastMinigameCategory").AsString;
            var lastMinigameNumber = DialogueLua.GetVariable("LastMinigameNumber").AsInt;
            var lastMinigameGoal = DialogueLua.GetVariable("LastMinigameGoal").AsString;
            
            // All three values must match: category "FindPassword", minigame number 1 and goal
            // string "0119". Only then is the stored goal replaced. Any other minigame state is
            // left alone and the save flag is not touched.
            if (string.Equals(lastMinigameCategory, "FindPassword") && lastMinigameNumber == 1 &&
                string.Equals(lastMinigameGoal, "0119"))
            {
                DialogueLua.SetVariable("LastMinigameGoal", "3964");
                
                _shouldSaveGameData = true;
            }
        }

        private void ExecutePatch2310()
        {
            Debug.Log("ExecutePatch2310");
            
            // The whole state of Quest_1 is tested, not one of its entries, before LevelChange_531
            // and its entry 1 are marked Success.
            if (QuestLog.GetQuestState("Quest_1") == QuestState.Success)
            {
                QuestLog.SetQuestState("LevelChange_531",QuestState.Success);
                QuestLog.SetQuestEntryState("LevelChange_531", 1, QuestState.Success);
                
                _shouldSaveGameData = true;
            }
        }

        private void ExecutePatch231()
        {
            Debug.Log("ExecutePatch231");

            // Each of the three package blocks moves one purchase from the NCIAP list to the store
            // product list under its store ID. It then removes the old NCIAP entry, so running
            // again finds nothing to move. Finally it publishes PurchasedStorePackageProductEvent
            // carrying that store ID.
            if (EncryptedStorage.IsNCIAPProductPurchased("IAP_Package_1_DC"))
            {
                EncryptedStorage.AddProductToPurchasedStoreProductList("dorvivex.jekyllandhyde.package1dc");
                EncryptedStorage.RemoveProductFromPurchasedNCIAPProductList("IAP_Package_1_DC");
                this.Publish(new PurchasedStorePackageProductEvent()
                {
                    storeProductID = "dorvivex.jekyllandhyde.package1dc",
                });
            }

            if (EncryptedStorage.IsNCIAPProductPurchased("IAP_Package_1"))
            {
                EncryptedStorage.AddProductToPurchasedStoreProductList("dorvivex.jekyllandhyde.package1");
                EncryptedStorage.RemoveProductFromPurchasedNCIAPProductList("IAP_Package_1");
                this.Publish(new PurchasedStorePackageProductEvent()
                {
                    storeProductID = "dorvivex.jekyllandhyde.package1",
                });
            }

            if (EncryptedStorage.IsNCIAPProductPurchased("IAP_Package_Story"))
            {
                EncryptedStorage.AddProductToPurchasedStoreProductList("dorvivex.jekyllandhyde.storypackage");
                EncryptedStorage.RemoveProductFromPurchasedNCIAPProductList("IAP_Package_Story");
                this.Publish(new PurchasedStorePackageProductEvent()
                {
                    storeProductID = "dorvivex.jekyllandhyde.storypackage",
                });
            }

            // This pref is written every time the patch runs, whether or not any package was
            // migrated above.
            ObscuredPrefs.SetInt("Key_CumulatedSilver", -1);
        }

        private void ExecutePatch212()
        {
            Debug.Log("ExecutePatch212");
            
            // Owning either package is enough. Each quest product is added only if it is missing,
            // so running this twice adds nothing new.
            if (EncryptedStorage.IsNCIAPProductPurchased("IAP_Package_1") ||
                EncryptedStorage.IsNCIAPProductPurchased("IAP_Package_Story"))
            {
                if (EncryptedStorage.IsNCIAPProductPurchased("IAP_Quest_28") == false)
                {
                    EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_28");
                }

                if (EncryptedStorage.IsNCIAPProductPurchased("IAP_Quest_29") == false)
                {
                    EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_29");
                }
            }
        }

        /// <summary>
        /// Empties the stored language in the GDE user record whenever it holds a value. A null or
        /// empty value is left unchanged.
        /// </summary>
        private void ExecutePatch210()
        {
            Debug.Log("ExecutePatch210");
            
            var gdeUserInfoData = new GDEUser_InfoData(GDEItemKeys.User_Info_User);
            if (string.IsNullOrEmpty(gdeUserInfoData.Language) == false)
            {
                // ExecutePatch133 runs earlier in the same pass for saves older than 1.3.3, so a
                // Language it just set to "ko" is emptied here. The "Key_Language" pref and the
                // Dialogue System language that ExecutePatch133 wrote keep the value they were
                // given.
                gdeUserInfoData.Language = string.Empty;
            }
        }

        private void ExecutePatch200()
        {
            Debug.Log("ExecutePatch200");
            
            // The order of these calls matters. Patch200_ChangeSaveDataType serializes the
            // Dialogue System data immediately, so the event edits and the DialogueTimeScale
            // variable must already be in place when it runs.
            Patch200_ModifyEvent();
            Patch200_AddDialogueTimeScaleVariable();
            Patch200_ChangeSaveDataType();
        }

        private void ExecutePatch133()
        {
            Debug.Log("ExecutePatch133");
            
            var gdeUserInfoData = new GDEUser_InfoData(GDEItemKeys.User_Info_User);
            // Only the exact code "kr" is rewritten. The new code then goes, in order, to the GDE
            // record, the Dialogue System localization settings, Localization.Language, the
            // "Key_Language" pref and a LanguageChangedEvent, each copying the value set just
            // before it.
            if (string.Equals(gdeUserInfoData.Language, "kr"))
            {
                gdeUserInfoData.Language = "ko";
                DialogueManager.Instance.displaySettings.localizationSettings.language = gdeUserInfoData.Language;
                Localization.Language = DialogueManager.Instance.displaySettings.localizationSettings.language;
                ObscuredPrefs.SetString("Key_Language", gdeUserInfoData.Language);
                this.Publish(new LanguageChangedEvent()
                {
                    Language = gdeUserInfoData.Language,
                });
            }
        }
        
        private void ExecutePatch131()
        {
            Debug.Log("ExecutePatch131");

            // A balance of exactly 30000 already triggers ResetCurrency; 29999 does not. This
            // patch runs only for saves whose prevVersion equals 1.3.0.
            var cumulatedGold = EncryptedStorage.GetCurrency(EncryptedStorage.CurrencyType.GOLD);
            if (cumulatedGold >= 30000)
            {
                EncryptedStorage.ResetCurrency();
            }
        }
        
        private void ExecutePatch128()
        {
            Debug.Log("ExecutePatch128");
            
            ResolveProblem128_1();
        }

        private void ExecutePatch112()
        {
            Debug.Log("ExecutePatch112");
            
            // Quest_29 is read only after Quest_28 is found completed at least once. Both must be
            // true before the HiddenStories unlock is published. No Dialogue System data changes
            // here, so the save flag is not set.
            var isQuest28CompletedAtLeastOnce = DialogueLua.GetQuestField("Quest_28", "IsCompletedAtLeastOnce");
            if (isQuest28CompletedAtLeastOnce.AsBool)
            {
                var isQuest29CompletedAtLeastOnce = DialogueLua.GetQuestField("Quest_29", "IsCompletedAtLeastOnce");
                if (isQuest29CompletedAtLeastOnce.AsBool)
                {
                    this.Publish(new UnlockWelraviaAchievementCommand()
                    {
                        AchievementName = "HiddenStories",
                    });
                }
            }
        }
        
        private void ExecutePatch110()
        {
            Debug.Log("ExecutePatch110");
            
            // The journal-excluding pointers are first derived from the saved quest pointers.
            // ChangeQuest28AndQuest29ToAdditionalEvent then overwrites them when it resets an
            // active Quest_28 or moves the save away from Quest_29, so its values win. The journal
            // restore command is published only after these local edits.
            SetLastSavedQuestExceptExperimentJournalVariable();
            ChangeQuest28AndQuest29ToAdditionalEvent();
            AllApplyEntryCompletedAtLeastOnceList();
            this.Publish(new RestoreCharacterJournalCommand());

            _shouldSaveGameData = true;
        }

        private void ExecutePatch10014()
        {
            Debug.Log("ExecutePatch10014");
            
            // Only publishes three restore commands and changes no local state, so the save flag
            // keeps its value.
            this.Publish(new UnlockAllPurchasedIllustsCommand());
            this.Publish(new RestoreLondonJournalItemCommand());
            this.Publish(new RestoreAchievementItemCommand());
        }

        // 버그 Fix
        private void ExecutePatch1004()
        {
            // Adds IAP_Direction_410 to a save that owns IAP_Package_1 but does not have it yet.
            // The second condition stops the entry from being added twice.
            Debug.Log("ExecutePatch1004");
            
            if (EncryptedStorage.IsNCIAPProductPurchased("IAP_Package_1") &&
                EncryptedStorage.IsNCIAPProductPurchased("IAP_Direction_410") == false)
            {
                EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Direction_410");
            }
        }

        private void SetLastSavedQuestExceptExperimentJournalVariable()
        {
            // When the last saved quest counts as an experiment journal, the journal-excluding
            // pointers are rebuilt from an earlier quest order found by DSHelper. Otherwise both
            // saved names are copied across unchanged.
            var lastSavedQuestMainName = DialogueLua.GetVariable("LastSavedQuestMainName").AsString;
            var lastSavedQuestFullName = DialogueLua.GetVariable("LastSavedQuestFullName").AsString;
            Debug.Log("lastSavedQuestMainName : " + lastSavedQuestMainName);
            if (JHTools.IsExperimentJournal(lastSavedQuestMainName))
            {
                var questGameOrder = DialogueLua.GetQuestField(lastSavedQuestMainName, "QuestGameOrder").AsInt;
                Debug.Log("questGameOrder : " + questGameOrder);
                var prevQuestGameOrder = DSHelper.GetPrevQuestGameOrderExceptAdditionalQuestAndExperimentJournal(questGameOrder);
                // A previous order of 0 sets both pointers to empty strings, and no item lookup is
                // made.
                if (prevQuestGameOrder == 0)
                {
                    DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", string.Empty);
                    DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", string.Empty);
                }
                else
                {
                    var itemExceptExperimentJournal = DSHelper.GetItemByQuestGameOrder(prevQuestGameOrder).Name;
                    DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", itemExceptExperimentJournal);
                    // The full name joins the item name with its entry count. For example, an item
                    // "Quest_5" with 6 entries gives "Quest_5_6".
                    DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal",
                        itemExceptExperimentJournal + "_" +
                        QuestLog.GetQuestEntryCount(itemExceptExperimentJournal));
                }
            }
            else
            {
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", lastSavedQuestMainName);
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", lastSavedQuestFullName);
            }
        }

        private void ChangeQuest28AndQuest29ToAdditionalEvent()
        {
            // IsEventUnlocked for Quest_28 and Quest_29 mirrors whether Quest_3 and Quest_14 were
            // completed at least once. This works in both directions, so an earlier true value can
            // become false again.
            var isQuest3CompletedAtLeastOnce = DialogueLua.GetQuestField("Quest_3", "IsCompletedAtLeastOnce");
            if (isQuest3CompletedAtLeastOnce.AsBool)
            {
                DialogueLua.SetQuestField("Quest_28", "IsEventUnlocked", true);
            }
            else
            {
                DialogueLua.SetQuestField("Quest_28", "IsEventUnlocked", false);
            }
            
            var isQuest14CompletedAtLeastOnce = DialogueLua.GetQuestField("Quest_14", "IsCompletedAtLeastOnce");
            if (isQuest14CompletedAtLeastOnce.AsBool)
            {
                DialogueLua.SetQuestField("Quest_29", "IsEventUnlocked", true);
            }
            else
            {
                DialogueLua.SetQuestField("Quest_29", "IsEventUnlocked", false);
            }

            // An active Quest_28 is reset to Unassigned. Every saved pointer, including the scene,
            // then moves to Quest_3_9 at "Level_UttersonsMansion", and the player position is
            // cleared.
            if (QuestLog.IsQuestActive("Quest_28"))
            {
                var eventDetailInfo = new EventDetailInfo("Quest_28");
                eventDetailInfo.SetEventState(QuestState.Unassigned, true);
                DialogueLua.SetVariable("LastSavedSceneName", "Level_UttersonsMansion");
                DialogueLua.SetVariable("LastSavedPlayerPosition", string.Empty);
                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_3");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_3_9");
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_3");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_3_9");
            }
            else
            {
                // With no active Quest_28, a save is rewritten only if its main pointer names
                // Quest_29; it then points at Quest_14_5. The state of Quest_29 itself is not
                // changed here.
                var lastSavedQuestMainName = DialogueLua.GetVariable("LastSavedQuestMainName").AsString;
                if (string.Equals(lastSavedQuestMainName, "Quest_29"))
                {
                    DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_14");
                    DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_14_5");
                    DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_14");
                    DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_14_5");
                }
            }
        }
        
        /// <summary>
        /// Rebuilds EntryCompletedAtLeastOnceList for each database item whose name contains
        /// "Quest" or "Direction" as a substring. FindAll visits each item once, so a name
        /// containing both words is still handled only once.
        /// </summary>
        private void AllApplyEntryCompletedAtLeastOnceList()
        {
            // 대상은 Quest, Direction 만 (Item으로 등록된 거 중에 GetQuestState가 4를 반환하는 것도 포함되어 있음. 거기엔 Zone도 포함되어 있었음. 그래서 String.Contains로 걸름)
            List<Item> itemList = new List<Item>();
            itemList = DialogueManager.MasterDatabase.items.FindAll(delegate(Item Item) { return Item.Name.Contains("Quest") || Item.Name.Contains("Direction"); });

            for (int i = 0; i < itemList.Count; i++)
            {
                EventDetailInfo eventDetailInfo = new EventDetailInfo(itemList[i].Name);
                var isCompletedAtLeastOnce = DialogueLua.GetQuestField(eventDetailInfo.MainName, "IsCompletedAtLeastOnce")
                    .AsBool;
                // A quest completed at least once gets every entry listed. For example, an
                // EntrySize of 4 gives "1,2,3,4"; with EntrySize 0 the loop never runs and an
                // empty string is written.
                if (isCompletedAtLeastOnce)
                {
                    string entryCompletedAtLeastOnceList = string.Empty;

                    for (int j = 1; j <= eventDetailInfo.EntrySize; j++)
                    {
                        // The empty check decides whether a comma goes first, so the list never
                        // begins with a separator.
                        if (string.IsNullOrEmpty(entryCompletedAtLeastOnceList))
                        {
                            entryCompletedAtLeastOnceList += j;
                        }
                        else
                        {
                            entryCompletedAtLeastOnceList += "," + j;
                        }
                    }
                    
                    DialogueLua.SetQuestField(eventDetailInfo.MainName, "EntryCompletedAtLeastOnceList",
                        entryCompletedAtLeastOnceList);
                }
                else
                {
                    // 버그 Fix용 - Quest_10에서 에피소드1을 끝내면 Quest_10_Entry_8에만 " "가 들어가는 현상을 고침
                    // 일반적으로 1.0.0.3 버전에서는 Quest State가 Active 가 아닐 경우 EntryCompleteAtLeastOnceList에 아무 것도 안 들어감
                    if (eventDetailInfo.GetEventState() == QuestState.Active)
                    {
                        // A quest that is active but never completed lists only the entries now in
                        // Success. For example, if entries 1 and 3 of 4 succeeded, the list is
                        // "1,3". A quest that is neither completed nor active keeps whatever list
                        // it already had.
                        string entryCompletedAtLeastOnceList = string.Empty;
                        for (int j = 1; j <= eventDetailInfo.EntrySize; j++)
                        {
                            if (eventDetailInfo.GetEventEntryState(j) == QuestState.Success)
                            {
                                if (string.IsNullOrEmpty(entryCompletedAtLeastOnceList))
                                {
                                    entryCompletedAtLeastOnceList += j;
                                }
                                else
                                {
                                    entryCompletedAtLeastOnceList += "," + j;
                                }
                            }
                        }
                        
                        DialogueLua.SetQuestField(eventDetailInfo.MainName, "EntryCompletedAtLeastOnceList",
                            entryCompletedAtLeastOnceList);
                    }
                }
            }
        }

        /// <summary>
        /// Steps Chapter back by one when Quest_2, Quest_6, Quest_11 or Quest_16 has succeeded
        /// while the paired Quest_101 to Quest_104 is still Unassigned. Because &amp;&amp; binds
        /// tighter than ||, each pair is tested together with its own chapter number. For example,
        /// with Chapter 3, Quest_11 in Success and Quest_103 Unassigned, Chapter becomes 2.
        /// </summary>
        private void ChangeChapterIfJustAfterLastEventInEachChapter()
        {
            var chapter = DialogueLua.GetVariable("Chapter").AsInt;
            if ((QuestLog.GetQuestState("Quest_2") == QuestState.Success &&
                QuestLog.GetQuestState("Quest_101") == QuestState.Unassigned) && chapter == 1 ||
                (QuestLog.GetQuestState("Quest_6") == QuestState.Success &&
                QuestLog.GetQuestState("Quest_102") == QuestState.Unassigned) && chapter == 2 ||
                (QuestLog.GetQuestState("Quest_11") == QuestState.Success &&
                QuestLog.GetQuestState("Quest_103") == QuestState.Unassigned) && chapter == 3 ||
                (QuestLog.GetQuestState("Quest_16") == QuestState.Success &&
                QuestLog.GetQuestState("Quest_104") == QuestState.Unassigned) && chapter == 4)
            {
                DialogueLua.SetVariable("Chapter", chapter - 1);
            }
        }

        /// <summary>
        /// Repairs a save in which Quest_102, Quest_103 or Quest_104 has succeeded while the quest
        /// numbered one lower is still Unassigned. The branches are tested in order and at most one
        /// runs. The Dialogue System save flag is not set by this method.
        /// </summary>
        private void ResolveProblem128_1()
        {
            // Chapter is read once here, and only the last branch uses it.
            var chapter = DialogueLua.GetVariable("Chapter").AsInt;

            // First branch: Quest_102 succeeded, Quest_101 did not, and Quest_3 has not started.
            // It swaps the two: Quest_101 is completed with list "1", and Quest_102 is rolled back
            // with an empty list. It then sets Chapter to 1, points the save at Quest_101_1 and
            // Quest_2_3, unlocks ChapterTwo and locks ChapterThree.
            if (QuestLog.GetQuestState("Quest_101") == QuestState.Unassigned &&
                QuestLog.GetQuestState("Quest_102") == QuestState
                    .Success && QuestLog.GetQuestState("Quest_3") == QuestState.Unassigned)
            {
                QuestLog.SetQuestState("Quest_101", QuestState.Success);
                QuestLog.SetQuestEntryState("Quest_101", 1, QuestState.Success);
                DialogueLua.SetQuestField("Quest_101", "IsCompletedAtLeastOnce", true);
                DialogueLua.SetQuestField("Quest_101", "EntryCompletedAtLeastOnceList", "1");
                QuestLog.SetQuestState("Quest_102", QuestState.Unassigned);
                QuestLog.SetQuestEntryState("Quest_102", 1, QuestState.Unassigned);
                DialogueLua.SetQuestField("Quest_102", "IsCompletedAtLeastOnce", false);
                DialogueLua.SetQuestField("Quest_102", "EntryCompletedAtLeastOnceList", string.Empty);
                DialogueLua.SetVariable("Chapter", 1);
                DialogueLua.SetVariable("LastSavedPlayerPosition", string.Empty);
                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_101");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_101_1");
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_2");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_2_3");
                
                this.Publish(new UnlockWelraviaAchievementCommand()
                {
                    AchievementName = "ChapterTwo",
                });

                var lockWelraviaAchievementCommand = new LockWelraviaAchievementCommand();
                lockWelraviaAchievementCommand.AchievementName = "ChapterThree";
                this.Publish(lockWelraviaAchievementCommand);
            }
            else if (QuestLog.GetQuestState("Quest_102") == QuestState.Unassigned &&
                     QuestLog.GetQuestState("Quest_103") ==
                     QuestState.Success && QuestLog.GetQuestState("Quest_7") == QuestState.Unassigned)
            {
                // Second branch, same pattern one step later: Quest_102 and Quest_103 are swapped,
                // with Quest_7 as the not-yet-started check. Chapter becomes 2, the pointers move
                // to Quest_102_1 and Quest_6_6, ChapterThree is unlocked and ChapterFour locked.
                QuestLog.SetQuestState("Quest_102", QuestState.Success);
                QuestLog.SetQuestEntryState("Quest_102", 1, QuestState.Success);
                DialogueLua.SetQuestField("Quest_102", "IsCompletedAtLeastOnce", true);
                DialogueLua.SetQuestField("Quest_102", "EntryCompletedAtLeastOnceList", "1");
                QuestLog.SetQuestState("Quest_103", QuestState.Unassigned);
                QuestLog.SetQuestEntryState("Quest_103", 1, QuestState.Unassigned);
                DialogueLua.SetQuestField("Quest_103", "IsCompletedAtLeastOnce", false);
                DialogueLua.SetQuestField("Quest_103", "EntryCompletedAtLeastOnceList", string.Empty);
                DialogueLua.SetVariable("Chapter", 2);
                DialogueLua.SetVariable("LastSavedPlayerPosition", string.Empty);
                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_102");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_102_1");
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_6");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_6_6");
                
                this.Publish(new UnlockWelraviaAchievementCommand()
                {
                    AchievementName = "ChapterThree",
                });

                var lockWelraviaAchievementCommand = new LockWelraviaAchievementCommand();
                lockWelraviaAchievementCommand.AchievementName = "ChapterFour";
                this.Publish(lockWelraviaAchievementCommand);
            }
            else if (QuestLog.GetQuestState("Quest_103") == QuestState.Unassigned &&
                     QuestLog.GetQuestState("Quest_104") == QuestState.Success &&
                     QuestLog.GetQuestState("Quest_12") == QuestState.Unassigned)
            {
                // Third branch: Quest_103 and Quest_104 are swapped, with Quest_12 as the
                // not-yet-started check. Chapter becomes 3, the pointers move to Quest_103_1 and
                // Quest_11_4, ChapterFour is unlocked and ChapterFive locked.
                QuestLog.SetQuestState("Quest_103", QuestState.Success);
                QuestLog.SetQuestEntryState("Quest_103", 1, QuestState.Success);
                DialogueLua.SetQuestField("Quest_103", "IsCompletedAtLeastOnce", true);
                DialogueLua.SetQuestField("Quest_103", "EntryCompletedAtLeastOnceList", "1");
                QuestLog.SetQuestState("Quest_104", QuestState.Unassigned);
                QuestLog.SetQuestEntryState("Quest_104", 1, QuestState.Unassigned);
                DialogueLua.SetQuestField("Quest_104", "IsCompletedAtLeastOnce", false);
                DialogueLua.SetQuestField("Quest_104", "EntryCompletedAtLeastOnceList", string.Empty);
                DialogueLua.SetVariable("Chapter", 3);
                DialogueLua.SetVariable("LastSavedPlayerPosition", string.Empty);
                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_103");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_103_1");
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_11");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_11_4");
                
                this.Publish(new UnlockWelraviaAchievementCommand()
                {
                    AchievementName = "ChapterFour",
                });

                var lockWelraviaAchievementCommand = new LockWelraviaAchievementCommand();
                lockWelraviaAchievementCommand.AchievementName = "ChapterFive";
                this.Publish(lockWelraviaAchievementCommand);
            }
            else if (QuestLog.GetQuestState("Quest_104") == QuestState.Unassigned &&
                     QuestLog.GetQuestState("Quest_30") == QuestState.Unassigned &&
                     chapter == 5)
            {
                // The last branch needs Chapter 5 and an unassigned Quest_30 instead of a later
                // quest in Success. It rolls nothing back and locks no achievement. For example,
                // with Chapter 5 and both Quest_104 and Quest_30 Unassigned, Quest_104 is
                // completed and Chapter becomes 4.
                QuestLog.SetQuestState("Quest_104", QuestState.Success);
                QuestLog.SetQuestEntryState("Quest_104", 1, QuestState.Success);
                DialogueLua.SetQuestField("Quest_104", "IsCompletedAtLeastOnce", true);
                DialogueLua.SetQuestField("Quest_104", "EntryCompletedAtLeastOnceList", "1");
                DialogueLua.SetVariable("Chapter", 4);
                DialogueLua.SetVariable("LastSavedPlayerPosition", string.Empty);
                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_104");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_104_1");
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_16");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_16_8");
                
                this.Publish(new UnlockWelraviaAchievementCommand()
                {
                    AchievementName = "ChapterFive",
                });
            }
        }
        
        /// <summary>
        /// The per-quest patches run in this fixed order, and several of them can rewrite the same
        /// LastSaved pointers. When more than one fires, the one called later decides the final
        /// values; an active Quest_10 would override the pointers set for an active Quest_9.
        /// </summary>
        private void Patch200_ModifyEvent()
        {
            Patch200_Quest_0();
            Patch200_Quest_2();
            Patch200_Quest_3();
            Patch200_Quest_5();
            Patch200_Quest_9();
            Patch200_Quest_10();
            Patch200_Quest_14();
            
            _shouldSaveGameData = true;
        }

        private void Patch200_Quest_0()
        {
            // The location group is locked first. It is unlocked again only by the Direction_454
            // branch, or when Quest_1 is in any state other than Unassigned; every other save ends
            // with it locked.
            DialogueLua.SetLocationField("LevelGroup_ByStreetInABusyQuarter", "IsUnlocked", false);
            
            var eventDetailInfoQuest_0 = new EventDetailInfo("Quest_0");

            var eventDetailInfoQuest_1 = new EventDetailInfo("Quest_1");
            // Once Quest_1 has been completed at least once, Quest_0 is recorded as completed with
            // all four entries listed.
            if (eventDetailInfoQuest_1.IsEventCompletedAtLeastOnce())
            {
                eventDetailInfoQuest_0.SetField("IsCompletedAtLeastOnce", true);
                eventDetailInfoQuest_0.SetField("EntryCompletedAtLeastOnceList", "1,2,3,4");
            }

            // The four Direction checks run in order and each one overwrites the pointers, so the
            // last one in Success wins. For example, with Direction_453 and Direction_455 in
            // Success, entries 1 and 3 are marked and the save points at Quest_0_3.
            if (QuestLog.GetQuestState("Quest_1") == QuestState.Unassigned)
            {
                if (QuestLog.GetQuestState("Direction_453") == QuestState.Success)
                {
                    eventDetailInfoQuest_0.SetEventEntryState(1, QuestState.Success, true);
                    DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_0");
                    DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_0_1");
                    DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_0");
                    DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_0_1");
                }

                if (QuestLog.GetQuestState("Direction_454") == QuestState.Success)
                {
                    eventDetailInfoQuest_0.SetEventEntryState(2, QuestState.Success, true);
                    DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_0");
                    DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_0_2");
                    DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_0");
                    DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_0_2");
                    DialogueLua.SetLocationField("LevelGroup_ByStreetInABusyQuarter", "IsUnlocked", true);
                }

                if (QuestLog.GetQuestState("Direction_455") == QuestState.Success)
                {
                    eventDetailInfoQuest_0.SetEventEntryState(3, QuestState.Success, true);
                    DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_0");
                    DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_0_3");
                    DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_0");
                    DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_0_3");
                }

                if (QuestLog.GetQuestState("Direction_462") == QuestState.Success)
                {
                    eventDetailInfoQuest_0.SetEventEntryState(4, QuestState.Success, true);
                    DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_0");
                    DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_0_4");
                    DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_0");
                    DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_0_4");
                }
            }
            else
            {
                // Once Quest_1 has left Unassigned, Quest_0 is marked Success as a whole and the
                // location group is unlocked again.
                eventDetailInfoQuest_0.SetEventState(QuestState.Success, true);
                DialogueLua.SetLocationField("LevelGroup_ByStreetInABusyQuarter", "IsUnlocked", true);
            }
        }

        private void Patch200_Quest_2()
        {
            var eventDetailInfoQuest_2 = new EventDetailInfo("Quest_2");
            if (eventDetailInfoQuest_2.IsEventCompletedAtLeastOnce())
            {
                eventDetailInfoQuest_2.SetField("EntryCompletedAtLeastOnceList", "1,2");
            }

            // Entry 2 done but entry 3 not: Quest_19 is unlocked, IsChapterChanged is set and
            // Quest_2 is marked Success. Entry 3 done with Quest_3 not started: the pointers go to
            // Quest_2_2, and the main pointer goes to Quest_101_1 instead if Quest_101 has
            // succeeded. That second branch needs Quest_3 Unassigned, so it never collides with
            // the active-Quest_3 branch of Patch200_Quest_3.
            if (QuestLog.GetQuestEntryState("Quest_2", 2) == QuestState.Success &&
                QuestLog.GetQuestEntryState("Quest_2", 3) == QuestState.Unassigned)
            {
                DialogueLua.SetQuestField("Quest_19", "IsEventUnlocked", true);
                DialogueLua.SetVariable("IsChapterChanged", true);
                eventDetailInfoQuest_2.SetEventState(QuestState.Success, false);
            }
            else if (QuestLog.GetQuestEntryState("Quest_2", 3) == QuestState.Success &&
                     QuestLog.GetQuestState("Quest_3") == QuestState.Unassigned)
            {
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_2");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_2_2");
                
                if (QuestLog.GetQuestState("Quest_101") == QuestState.Success)
                {
                    DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_101");
                    DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_101_1");
                }
                else
                {
                    DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_2");
                    DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_2_2");
                }
            }
        }

        private void Patch200_Quest_3()
        {                
            var eventDetailInfoQuest_3 = new EventDetailInfo("Quest_3");
            // A completed Quest_3 gets all nine entries listed. A Quest_3 never completed has its
            // list emptied, even if it is active.
            if (eventDetailInfoQuest_3.IsEventCompletedAtLeastOnce())
            {
                eventDetailInfoQuest_3.SetField("EntryCompletedAtLeastOnceList", "1,2,3,4,5,6,7,8,9");
            }
            else
            {
                DialogueLua.SetQuestField("Quest_3", "EntryCompletedAtLeastOnceList", string.Empty);
            }

            // An active Quest_3 is restarted. The scene becomes "Level_UttersonsMansion" at
            // Vector3.zero, three location groups are locked, every event of Quest_3 is reset, and
            // the pointers go to Quest_101_1 and Quest_2_2.
            if (QuestLog.GetQuestState("Quest_3") == QuestState.Active)
            {
                DialogueLua.SetVariable("LastSavedSceneName", "Level_UttersonsMansion");
                DialogueLua.SetVariable("LastSavedPlayerPosition", Vector3.zero);

                DialogueLua.SetLocationField("LevelGroup_StreetNearRiver", "IsUnlocked", false);
                DialogueLua.SetLocationField("LevelGroup_CavendishSquare", "IsUnlocked", false);
                DialogueLua.SetLocationField("LevelGroup_SohoSuburb", "IsUnlocked", false);

                DSHelper.ResetAllEventsInQuest("Quest_3");

                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_101");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_101_1");

                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_2");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_2_2");
            }
        }

        private void Patch200_Quest_5()
        {
            var eventDetailInfoQuest_5 = new EventDetailInfo("Quest_5");
            if (eventDetailInfoQuest_5.IsEventCompletedAtLeastOnce())
            {
                eventDetailInfoQuest_5.SetField("EntryCompletedAtLeastOnceList", "1,2,3,4,5,6");
            }

            // Entry 6 done but entry 7 not: only the whole quest is marked Success. Entry 7 done
            // with Quest_6 not started: only the four pointers are set to Quest_5_6.
            if (QuestLog.GetQuestEntryState("Quest_5", 6) == QuestState.Success &&
                QuestLog.GetQuestEntryState("Quest_5", 7) == QuestState.Unassigned)
            {
                eventDetailInfoQuest_5.SetEventState(QuestState.Success, false);
            }
            else if (QuestLog.GetQuestEntryState("Quest_5", 7) == QuestState.Success &&
                     QuestLog.GetQuestState("Quest_6") == QuestState.Unassigned)
            {
                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_5");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_5_6");
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_5");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_5_6");
            }
        }

        private void Patch200_Quest_9()
        {
            var eventDetailInfoQuest_9 = new EventDetailInfo("Quest_9");
            if (eventDetailInfoQuest_9.IsEventCompletedAtLeastOnce())
            {
                eventDetailInfoQuest_9.SetField("EntryCompletedAtLeastOnceList", "1,2,3,4,5,6,7,8,9");
            }
            else
            {
                eventDetailInfoQuest_9.SetField("EntryCompletedAtLeastOnceList", string.Empty);
            }

            // An active Quest_9 has its events reset, the scene set to "Level_UttersonsMansion" at
            // Vector3.zero, and every pointer set to Quest_8_7. The list written just above stays
            // in place.
            if (QuestLog.GetQuestState("Quest_9") == QuestState.Active)
            {
                DSHelper.ResetAllEventsInQuest("Quest_9");
                DialogueLua.SetVariable("LastSavedSceneName", "Level_UttersonsMansion");
                DialogueLua.SetVariable("LastSavedPlayerPosition", Vector3.zero);

                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_8");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_8_7");
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_8");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_8_7");
            }
        }
        
        private void Patch200_Quest_10()
        {
            var eventDetailInfoQuest_10 = new EventDetailInfo("Quest_10");
            if (QuestLog.GetQuestState("Quest_10") == QuestState.Active)
            {
                DialogueLua.SetVariable("LastSavedSceneName", "Level_UttersonsMansion");
                DialogueLua.SetVariable("LastSavedPlayerPosition", Vector3.zero);
                DSHelper.ResetAllEventsInQuest("Quest_10");

                // This completion check runs after ResetAllEventsInQuest. The list is emptied only
                // for a Quest_10 never completed; otherwise it is left as it was.
                if (eventDetailInfoQuest_10.IsEventCompletedAtLeastOnce() == false)
                {
                    DialogueLua.SetQuestField("Quest_10", "EntryCompletedAtLeastOnceList",
                        string.Empty);
                }
                
                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_9");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_9_9");
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_9");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_9_9");
            }
        }
        
        // 2.0.0 버전으로 업데이트하고, 최초로 게임을 실행했을 경우 Quest_14_5부터 플레이 가능
        // Quest_29을 실행한 이후 게임을 플레이하지 않은 케이스를 대비한 패치 로직
        private void Patch200_Quest_14()
        {
            // Entry 4 done but entry 5 not: entry 4 goes back to Unassigned and the save points at
            // Quest_14_3 in "Level_LanyonsFuneral". In that case a never-completed quest's list is
            // cut to "1,2,3", while a completed one keeps "1,2,3,4" from just above. Entry 5 done
            // with Quest_15 not started: only the pointers move, to Quest_14_4.
            var eventDetailInfoQuest_14 = new EventDetailInfo("Quest_14");
            if (eventDetailInfoQuest_14.IsEventCompletedAtLeastOnce())
            {
                eventDetailInfoQuest_14.SetField("EntryCompletedAtLeastOnceList", "1,2,3,4");
            }

            if (QuestLog.GetQuestEntryState("Quest_14", 4) == QuestState.Success &&
                QuestLog.GetQuestEntryState("Quest_14", 5) == QuestState.Unassigned)
            {
                DialogueLua.SetVariable("LastSavedSceneName", "Level_LanyonsFuneral");
                DialogueLua.SetVariable("LastSavedPlayerPosition", Vector3.zero);
                eventDetailInfoQuest_14.SetEventEntryState(4, QuestState.Unassigned, false);

                if (eventDetailInfoQuest_14.IsEventCompletedAtLeastOnce() == false)
                {
                    eventDetailInfoQuest_14.SetField("EntryCompletedAtLeastOnceList", "1,2,3");
                }

                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_14");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_14_3");
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_14");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_14_3");
            }
            else if (QuestLog.GetQuestEntryState("Quest_14", 5) == QuestState.Success &&
                     QuestLog.GetQuestState("Quest_15") == QuestState.Unassigned)
            {
                DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_14");
                DialogueLua.SetVariable("LastSavedQuestFullName", "Quest_14_4");
                DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_14");
                DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", "Quest_14_4");
            }
        }

        private void Patch200_AddDialogueTimeScaleVariable()
        {
            Debug.Log("Patch200_AddDialogueTimeScaleVariable");
            
            // Any existing DialogueTimeScale is overwritten with 1.0 every time this patch runs.
            DialogueLua.SetVariable("DialogueTimeScale", 1.0f);
            
            _shouldSaveGameData = true;
        }

        /// <summary>
        /// 2.0.0부터 JSON으로 저장하는 데이터 타입 변경(josn.net -> newtonsoft.json)
        /// </summary>
        private void Patch200_ChangeSaveDataType()
        {
            // Writes the current Dialogue System save into the "Key_DSData" pref before the old
            // files are removed. Both earlier ExecutePatch200 steps set _shouldSaveGameData, so
            // OnExecutePatchCommand writes the same key again after the remaining patches. An
            // exception from File.Delete would leave OnExecutePatchCommand before shouldPatch is
            // cleared and saved.
            Debug.Log("Patch200_ChangeSaveDataType");
            
            // PP -> String
            ObscuredPrefs.SetString("Key_DSData", PersistentDataManager.GetSaveData());
            
            // SaveData.txt 파일 삭제
            var saveDataPath = MMTools.GetPathForDocumentsFile("/Resources/Data/SaveData.txt");
            // Each delete is guarded by File.Exists, so a missing file is simply skipped.
            if (File.Exists(saveDataPath))
            {
                File.Delete(saveDataPath);
            }
            
            // GDE의 세이브 데이터 제거(2.0.0부터 PP 사용하지 않음)
            GDEDataManager.Save();
            
            // ModifiedData.json 파일 삭제
            if (File.Exists(GDEDataManager.modifiedDataPath))
            {
                File.Delete(GDEDataManager.modifiedDataPath);
            }
        }
        
        // ************************** For ExecutePatch244 **************************
        private void SetLastSavedEventFullNameJustCompletedAtUttersonsMansion()
        {
            // Conditions are Lua expressions using IsLastEvent and IsEventUnassigned, evaluated by
            // Lua.IsTrue. The first true one picks the value; if none is true, nothing is written
            // and the save flag is not touched. Every per-level helper below follows this rule.
            if (Lua.IsTrue("IsLastEvent(\"Quest_17\",2) and IsEventUnassigned(\"Quest_105\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_17_2");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_105\",1)"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_105_1");
            }
        }

        private void SetLastSavedEventFullNameJustCompletedAtPub()
        {
            // Only one candidate exists for this level, so the helper either records Quest_19_2 or
            // does nothing.
            if (Lua.IsTrue("IsLastEvent(\"Quest_19\",2) and IsEventUnassigned(\"LevelChanged_520\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_19_2");
            }
        }
        
        private void SetLastSavedEventFullNameJustCompletedAtHydesHouse()
        {
            // If both conditions held, the earlier pair would win and Quest_8_7 would be recorded
            // rather than Quest_21_8.
            if (Lua.IsTrue("IsLastEvent(\"Quest_8\",7) and IsEventUnassigned(\"LevelChanged_513\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_8_7");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_21\",8) and IsEventUnassigned(\"LevelChanged_522\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_21_8");
            }
        }
        
        private void SetLastSavedEventFullNameJustCompletedAtJekyllsLab()
        {
            // Five candidate pairs are checked in the order written; the first true one ends the
            // chain.
            if (Lua.IsTrue("IsLastEvent(\"Quest_16\",8) and IsEventUnassigned(\"LevelChange_504\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_16_8");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_22\",2) and IsEventUnassigned(\"LevelChange_523\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_22_2");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_25\",5) and IsEventUnassigned(\"LevelChange_526\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_25_5");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_26\",4) and IsEventUnassigned(\"LevelChange_527\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_26_4");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_27\",7) and IsEventUnassigned(\"LevelChange_528\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_27_7");
            }
        }
        
        private void SetLastSavedEventFullNameJustCompletedAtJekyllsMansion()
        {
            if (Lua.IsTrue("IsLastEvent(\"Quest_6\",6) and IsEventUnassigned(\"LevelChange_500\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_6_6");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_5\",2) and IsEventUnassigned(\"LevelChange_514\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_5_2");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_9\",7) and IsEventUnassigned(\"LevelChange_515\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_9_7");
            }
        }
        
        private void SetLastSavedEventFullNameJustCompletedAtBoltonStreet()
        {
            // Quest_12 is tested at entry 4 before entry 2, so a save matching both conditions
            // records Quest_12_4.
            if (Lua.IsTrue("IsLastEvent(\"Quest_11\",4) and IsEventUnassigned(\"LevelChange_501\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_11_4");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_12\",4) and IsEventUnassigned(\"LevelChange_505\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_12_4");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_12\",2) and IsEventUnassigned(\"LevelChange_507\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_12_2");
            }
        }
        
        private void SetLastSavedEventFullNameJustCompletedAtLanyonsFuneral()
        {
            if (Lua.IsTrue("IsLastEvent(\"Quest_14\",4) and IsEventUnassigned(\"LevelChange_503\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_14_4");
            }
        }
        
        private void SetLastSavedEventFullNameJustCompletedAtLanyonsMansion()
        {
            // Four candidates are checked in order, ending with Quest_28_3; at most one value is
            // written.
            if (Lua.IsTrue("IsLastEvent(\"Quest_13\",3) and IsEventUnassigned(\"LevelChange_508\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_13_3");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_23\",8) and IsEventUnassigned(\"LevelChange_524\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_23_8");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_24\",8) and IsEventUnassigned(\"LevelChange_525\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_24_8");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_28\",3) and IsEventUnassigned(\"LevelChange_529\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_28_3");
            }
        }
        
        private void SetLastSavedEventFullNameJustCompletedAtByStreetNight()
        {
            // Three candidates are checked in order; if none holds, the save flag is not touched.
            if (Lua.IsTrue("IsLastEvent(\"Quest_4\",3) and IsEventUnassigned(\"LevelChange_510\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_4_3");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_18\",8) and IsEventUnassigned(\"LevelChange_519\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_18_8");
            }
            else if (Lua.IsTrue("IsLastEvent(\"Quest_20\",4) and IsEventUnassigned(\"LevelChange_521\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_20_4");
            }
        }
        
        private void SetLastSavedEventFullNameJustCompletedAtCavendishSquare()
        {
            // This condition reads LevelChange_532, which ExecutePatch242 sets to Success earlier
            // in the same pass once Quest_10 has succeeded. Its state here already includes that
            // change.
            if (Lua.IsTrue("IsLastEvent(\"Quest_10\",6) and IsEventUnassigned(\"LevelChange_532\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_10_6");
            }
        }
        
        private void SetLastSavedEventFullNameJustCompletedAtByStreetDay()
        {
            // Only one candidate exists here, pairing Quest_29 entry 1 with LevelChange_530.
            if (Lua.IsTrue("IsLastEvent(\"Quest_29\",1) and IsEventUnassigned(\"LevelChange_530\")"))
            {
                SetLastSavedEventFullNameJustCompleted("Quest_29_1");
            }
        }

        /// <summary>
        /// The only place that writes LastSavedEventFullNameJustCompleted for the per-level
        /// helpers. It always raises the save flag, so the value reaches "Key_DSData" when the pass
        /// ends.
        /// </summary>
        private void SetLastSavedEventFullNameJustCompleted(string questFullName)
        {
            DialogueLua.SetVariable("LastSavedEventFullNameJustCompleted", questFullName);

            _shouldSaveGameData = true;
        }
    }
}
