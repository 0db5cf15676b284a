/*
 * Base controller that creates conversation manager view models, binds their commands to handlers
 * and keeps live instances in an injected view-model manager. A view model goes through Initialize
 * and then InitializeConversationManager, which assigns each command's Action and registers the
 * instance. DisposingViewModel unregisters it. Each handler casts the command's Sender and calls
 * an empty virtual hook, which ConversationManagerController overrides. The GameManager and
 * ConversationManager properties hold shared injected instances.
 */
using System;

namespace Welravia {
    public class ConversationManagerControllerBase : uFrame.MVVM.Controller {
        private uFrame.MVVM.ViewModels.IViewModelManager<ConversationManagerViewModel> _ConversationManagerViewModelManager;

        private GameManagerViewModel _GameManager;

        private ConversationManagerViewModel _ConversationManager;

        public ConversationManagerControllerBase() {
        }

        /// <summary>
        /// Uses the same injection key, "ConversationManager", as the view-model property below,
        /// but the two properties have different types.
        /// </summary>
        [uFrame.IOC.Inject("ConversationManager")]
        public uFrame.MVVM.ViewModels.IViewModelManager<ConversationManagerViewModel> ConversationManagerViewModelManager {
            get {
                return this._ConversationManagerViewModelManager;
            }
            set {
                this._ConversationManagerViewModelManager = value;
            }
        }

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
        /// Lists the view models added in InitializeConversationManager that DisposingViewModel has
        /// not yet removed.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ConversationManagerViewModel> ConversationManagerViewModels {
            get {
                return this.ConversationManagerViewModelManager.ViewModels;
            }
        }

        public override void Setup() {
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            // The direct cast throws InvalidCastException if the view model is not a
            // ConversationManagerViewModel.
            this.InitializeConversationManager(((ConversationManagerViewModel)(viewModel)));
        }

        public virtual ConversationManagerViewModel CreateConversationManager() {
            // A new GUID string is used as the identifier, so each call passes a distinct one to
            // Create.
            return ((ConversationManagerViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            // The controller's EventAggregator is handed to every new view model.
            return new ConversationManagerViewModel(this.EventAggregator);
        }

        public virtual void InitializeConversationManager(ConversationManagerViewModel viewModel) {
            // Each command is wired to its handler before the view model is registered. Only these
            // three commands are wired here.
            viewModel.SetupConversationData.Action = this.SetupConversationDataHandler;
            viewModel.ResetAllConversationData.Action = this.ResetAllConversationDataHandler;
            viewModel.ResetConversationData.Action = this.ResetConversationDataHandler;
            this.ConversationManagerViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Unregistering keeps ConversationManagerViewModels from listing disposed instances.
            this.ConversationManagerViewModelManager.Remove(viewModel);
        }

        /// <summary>
        /// Empty hooks that ConversationManagerController overrides with the real reset logic.
        /// </summary>
        public virtual void ResetAllConversationData(ConversationManagerViewModel viewModel) {
        }

        public virtual void ResetConversationData(ConversationManagerViewModel viewModel) {
        }

        public virtual void SetupConversationDataHandler(SetupConversationDataCommand command) {
            // Because of "as", a Sender of another type reaches the hook as null instead of
            // throwing. command.Argument carries the ConversationInfo.
            this.SetupConversationData(command.Sender as ConversationManagerViewModel, command.Argument);
        }

        public virtual void ResetAllConversationDataHandler(ResetAllConversationDataCommand command) {
            this.ResetAllConversationData(command.Sender as ConversationManagerViewModel);
        }

        public virtual void ResetConversationDataHandler(ResetConversationDataCommand command) {
            this.ResetConversationData(command.Sender as ConversationManagerViewModel);
        }

        public virtual void SetupConversationData(ConversationManagerViewModel viewModel, ConversationInfo arg) {
        }
    }
}
