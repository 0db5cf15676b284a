/*
 * Debug panel whose four buttons are wired in Bind. They either publish save, reset and load
 * commands for the game data or call EncryptedStorage directly to reset the currency or the saved
 * product list.
 */
namespace Welravia {
    using UnityEngine;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    using uFrame.IOC;
    using Welravia;
    using uFrame.Kernel;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;
    using uFrame.MVVM.Bindings;
  
    
    public class DataDebugUIView : DataDebugUIViewBase {
        
        public Button btnGameDataSave;
        public Button btnGameDataReset;
        public Button btnCurrencyReset;
        public Button btnAllSavedProductInEncryptedStorageReset;

        public override void Bind() {
            base.Bind();
            
            this.BindButtonToHandler(btnGameDataSave, OnGameDataSaveClicked);
            this.BindButtonToHandler(btnGameDataReset, OnGameDataResetClicked);
            this.BindButtonToHandler(btnCurrencyReset, OnCurrencyResetClicked);
            this.BindButtonToHandler(btnAllSavedProductInEncryptedStorageReset, OnAllSavedProductInEncryptedStorageResetClicked);
        }

        private void OnGameDataSaveClicked() {
	        Publish( new SaveAllDataCommand() );
        }

        /// <summary>
        /// Publishes the reset, with DebugMode set, before a load command, so the load is requested
        /// only after the reset.
        /// </summary>
        private void OnGameDataResetClicked() {
	        Publish( new ResetAllDataCommand() { DebugMode = true } );
	        Publish( new LoadAllDataCommand() );
        }

        /// <summary>
        /// These two handlers skip the command system and act on EncryptedStorage at once.
        /// </summary>
        private void OnCurrencyResetClicked() {
	        EncryptedStorage.ResetCurrency();
        }

        private void OnAllSavedProductInEncryptedStorageResetClicked() {
	        EncryptedStorage.ResetAllSavedProductList();
        }
    }
}
