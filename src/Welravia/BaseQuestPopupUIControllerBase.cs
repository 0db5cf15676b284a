using Welravia;
namespace Welravia {
    using System;
    using UniRx;
    using UnityEngine;
    using uFrame.Kernel;
    using uFrame.IOC;
    using uFrame.MVVM;
    using System.Collections.Generic;
    using uFrame.MVVM.ViewModels;
    using Welravia;
    using System.Collections;

    /// <summary>
    /// This is a controller to be used with BaseQuestPopupUIViewModel
    /// </summary>
    public class BaseQuestPopupUIControllerBase  : BasePopupUIController {
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseQuestPopupUIViewModel> _BaseQuestPopupUIViewModelManager;

        public BaseQuestPopupUIControllerBase() {
        }

        /// <summary>
        /// Injected under the name "BaseQuestPopupUI". The manager must be registered under that
        /// key before any view model is initialized or disposed, because Add and Remove call it
        /// directly.
        /// </summary>
        [uFrame.IOC.Inject("BaseQuestPopupUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseQuestPopupUIViewModel> BaseQuestPopupUIViewModelManager {
            get {
                return _BaseQuestPopupUIViewModelManager;
            }
            set {
                _BaseQuestPopupUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<BaseQuestPopupUIViewModel> BaseQuestPopupUIViewModels {
            get {
                // Returns the manager's sequence itself, not a snapshot.
                return BaseQuestPopupUIViewModelManager.ViewModels;
            }
        }

        /// <summary>
        /// Override in partial class to perform setup for the controller.
        /// </summary>
        public override void Setup() {
            base.Setup();
        }

        /// <summary>
        /// Override in partial class to supply initialization for view model.
        /// </summary>
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            // The cast assumes this controller only receives BaseQuestPopupUIViewModel instances.
            // Any other type throws InvalidCastException.
            InitializeBaseQuestPopupUI(((BaseQuestPopupUIViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BaseQuestPopupUIViewModel
        /// </summary>
        public virtual BaseQuestPopupUIViewModel CreateBaseQuestPopupUI() {
            // Uses a new GUID string as the identifier, so every call yields a separately
            // identified view model.
            return (BaseQuestPopupUIViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            // Built with this controller's event aggregator. It is not added to the manager here;
            // InitializeBaseQuestPopupUI does that.
            return new BaseQuestPopupUIViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BaseQuestPopupUIViewModel.
        /// This method compiles into a (BaseQuestPopupUIViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBaseQuestPopupUI(BaseQuestPopupUIViewModel viewModel) {
            BaseQuestPopupUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Base disposal runs first, then the model is dropped from the manager.
            BaseQuestPopupUIViewModelManager.Remove(((BaseQuestPopupUIViewModel)(viewModel)));;
        }
    }
}
