/*
 * Base controller for field camera view models. It creates, initializes and tracks them in an
 * injected view-model manager and wires no commands. Initialize casts the view model and passes it
 * to InitializeFieldCamControl, which only registers it. DisposingViewModel removes it again. The
 * GameManager and ConversationManager properties expose shared injected instances.
 */
using System;

namespace Welravia {
    public class FieldCamControlControllerBase : uFrame.MVVM.Controller {
        private uFrame.MVVM.ViewModels.IViewModelManager<FieldCamControlViewModel> _FieldCamControlViewModelManager;

        private GameManagerViewModel _GameManager;

        private ConversationManagerViewModel _ConversationManager;

        public FieldCamControlControllerBase() {
        }

        /// <summary>
        /// Key "FieldCamControl" supplies the registry of live camera view models.
        /// </summary>
        [uFrame.IOC.Inject("FieldCamControl")]
        public uFrame.MVVM.ViewModels.IViewModelManager<FieldCamControlViewModel> FieldCamControlViewModelManager {
            get {
                return this._FieldCamControlViewModelManager;
            }
            set {
                this._FieldCamControlViewModelManager = value;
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
        /// Lists registered camera view models that have not been disposed.
        /// </summary>
        public System.Collections.Generic.IEnumerable<FieldCamControlViewModel> FieldCamControlViewModels {
            get {
                return this.FieldCamControlViewModelManager.ViewModels;
            }
        }

        public override void Setup() {
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            // The direct cast throws if the view model is not a FieldCamControlViewModel.
            this.InitializeFieldCamControl(((FieldCamControlViewModel)(viewModel)));
        }

        public virtual FieldCamControlViewModel CreateFieldCamControl() {
            // A new GUID string is used as the identifier for every created instance.
            return ((FieldCamControlViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            // The new view model gets the controller's EventAggregator.
            return new FieldCamControlViewModel(this.EventAggregator);
        }

        public virtual void InitializeFieldCamControl(FieldCamControlViewModel viewModel) {
            // Registration is the only setup step, because this view model has no commands to
            // bind.
            this.FieldCamControlViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Unregisters the view model so FieldCamControlViewModels no longer returns it.
            this.FieldCamControlViewModelManager.Remove(viewModel);
        }
    }
}
