/*
 * Base controller for direction manager view models. It wires four commands to handlers and
 * registers each instance in an injected view-model manager. Initialize leads to
 * InitializeDirectionManager, which sets the Setup, Complete, Reset and Refresh command actions
 * and then adds the view model. Every handler casts the Sender and calls an empty virtual hook.
 * Setup and Refresh also pass the command's EventDetailInfo argument.
 * ConversationManagerController creates instances through CreateDirectionManager and drives them
 * with the setup and reset commands.
 */
using System;

namespace Welravia {
    public class DirectionManagerControllerBase : uFrame.MVVM.Controller {
        private uFrame.MVVM.ViewModels.IViewModelManager<DirectionManagerViewModel> _DirectionManagerViewModelManager;

        private GameManagerViewModel _GameManager;

        private ConversationManagerViewModel _ConversationManager;

        public DirectionManagerControllerBase() {
        }

        /// <summary>
        /// Key "DirectionManager" supplies the registry of live direction view models.
        /// </summary>
        [uFrame.IOC.Inject("DirectionManager")]
        public uFrame.MVVM.ViewModels.IViewModelManager<DirectionManagerViewModel> DirectionManagerViewModelManager {
            get {
                return this._DirectionManagerViewModelManager;
            }
            set {
                this._DirectionManagerViewModelManager = value;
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

        /// <summary>
        /// Shared injected conversation view model under the same key the conversation controller
        /// uses.
        /// </summary>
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
        /// Lists only view models that have been initialized and not yet disposed.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DirectionManagerViewModel> DirectionManagerViewModels {
            get {
                return this.DirectionManagerViewModelManager.ViewModels;
            }
        }

        public override void Setup() {
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            // The direct cast throws if the view model is of another type.
            this.InitializeDirectionManager(((DirectionManagerViewModel)(viewModel)));
        }

        public virtual DirectionManagerViewModel CreateDirectionManager() {
            // A fresh GUID string gives every created direction manager a distinct identifier.
            return ((DirectionManagerViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            // Passes the controller's EventAggregator to the new view model.
            return new DirectionManagerViewModel(this.EventAggregator);
        }

        public virtual void InitializeDirectionManager(DirectionManagerViewModel viewModel) {
            // All four command actions are assigned before the view model is added to the manager.
            viewModel.SetupDirection.Action = this.SetupDirectionHandler;
            viewModel.CompleteDirection.Action = this.CompleteDirectionHandler;
            viewModel.ResetDirection.Action = this.ResetDirectionHandler;
            viewModel.RefreshDirection.Action = this.RefreshDirectionHandler;
            this.DirectionManagerViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Keeps DirectionManagerViewModels in step with disposal.
            this.DirectionManagerViewModelManager.Remove(viewModel);
        }

        /// <summary>
        /// Empty hooks. Complete and Reset take no argument.
        /// </summary>
        public virtual void CompleteDirection(DirectionManagerViewModel viewModel) {
        }

        public virtual void ResetDirection(DirectionManagerViewModel viewModel) {
        }

        public virtual void SetupDirectionHandler(SetupDirectionCommand command) {
            // A Sender that is not a DirectionManagerViewModel becomes null through "as". Argument
            // is the EventDetailInfo forwarded from SetupConversationData.
            this.SetupDirection(command.Sender as DirectionManagerViewModel, command.Argument);
        }

        public virtual void CompleteDirectionHandler(CompleteDirectionCommand command) {
            this.CompleteDirection(command.Sender as DirectionManagerViewModel);
        }

        public virtual void ResetDirectionHandler(ResetDirectionCommand command) {
            this.ResetDirection(command.Sender as DirectionManagerViewModel);
        }

        public virtual void RefreshDirectionHandler(RefreshDirectionCommand command) {
            // Refresh passes its EventDetailInfo in the same way as Setup.
            this.RefreshDirection(command.Sender as DirectionManagerViewModel, command.Argument);
        }

        /// <summary>
        /// Empty hooks that receive the view model and its event details.
        /// </summary>
        public virtual void SetupDirection(DirectionManagerViewModel viewModel, EventDetailInfo arg) {
        }

        public virtual void RefreshDirection(DirectionManagerViewModel viewModel, EventDetailInfo arg) {
        }
    }
}
