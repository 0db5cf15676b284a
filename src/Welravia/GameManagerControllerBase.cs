/*
 * Base controller for game manager view models. It wires two commands and tracks instances in an
 * injected view-model manager. Initialize leads to InitializeGameManager, which assigns the
 * RemoveItemInGameManagerCollection and ResetCollection actions and then registers the view model.
 * Each handler casts the Sender and calls an empty virtual hook. DisposingViewModel unregisters
 * the view model.
 */
using System;

namespace Welravia {
    public class GameManagerControllerBase : uFrame.MVVM.Controller {
        private uFrame.MVVM.ViewModels.IViewModelManager<GameManagerViewModel> _GameManagerViewModelManager;

        private GameManagerViewModel _GameManager;

        private ConversationManagerViewModel _ConversationManager;

        public GameManagerControllerBase() {
        }

        /// <summary>
        /// Uses the same key, "GameManager", as the GameManager view-model property below, but a
        /// different type.
        /// </summary>
        [uFrame.IOC.Inject("GameManager")]
        public uFrame.MVVM.ViewModels.IViewModelManager<GameManagerViewModel> GameManagerViewModelManager {
            get {
                return this._GameManagerViewModelManager;
            }
            set {
                this._GameManagerViewModelManager = value;
            }
        }

        /// <summary>
        /// Shared injected game manager instance, separate from the registry above.
        /// </summary>
        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel GameManager {
            get {
                return this._GameManager;
            }
            set {
                this._GameManager = value;
            }
        }

        [uFrame.IOC.Inject("ConversationManager")]
        public ConversationManagerViewModel ConversationManager {
            get {
                return this._ConversationManager;
            }
            set {
                this._ConversationManager = value;
            }
        }

        /// <summary>
        /// Lists game manager view models that have been initialized and not yet disposed.
        /// </summary>
        public System.Collections.Generic.IEnumerable<GameManagerViewModel> GameManagerViewModels {
            get {
                return this.GameManagerViewModelManager.ViewModels;
            }
        }

        public override void Setup() {
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            // The direct cast throws if the view model is not a GameManagerViewModel.
            this.InitializeGameManager(((GameManagerViewModel)(viewModel)));
        }

        public virtual GameManagerViewModel CreateGameManager() {
            // Each created instance gets a fresh GUID string as its identifier.
            return ((GameManagerViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            // The new view model receives the controller's EventAggregator.
            return new GameManagerViewModel(this.EventAggregator);
        }

        public virtual void InitializeGameManager(GameManagerViewModel viewModel) {
            // Both actions are set before registration.
            viewModel.RemoveItemInGameManagerCollection.Action = this.RemoveItemInGameManagerCollectionHandler;
            viewModel.ResetCollection.Action = this.ResetCollectionHandler;
            this.GameManagerViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Removal keeps GameManagerViewModels from listing disposed instances.
            this.GameManagerViewModelManager.Remove(viewModel);
        }

        public virtual void ResetCollection(GameManagerViewModel viewModel) {
        }

        public virtual void RemoveItemInGameManagerCollectionHandler(RemoveItemInGameManagerCollectionCommand command) {
            // Unlike the other handlers, this one passes the whole command to the hook rather than
            // a separate Argument. Sender becomes null through "as" if it has another type.
            this.RemoveItemInGameManagerCollection(command.Sender as GameManagerViewModel, command);
        }

        public virtual void ResetCollectionHandler(ResetCollectionCommand command) {
            // Casts the Sender in the same way and calls the empty ResetCollection hook.
            this.ResetCollection(command.Sender as GameManagerViewModel);
        }

        /// <summary>
        /// Empty hook that receives the view model and the full command.
        /// </summary>
        public virtual void RemoveItemInGameManagerCollection(GameManagerViewModel viewModel, RemoveItemInGameManagerCollectionCommand arg) {
        }
    }
}
