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
    /// This is a controller to be used with BasePopupUIViewModel
    /// </summary>
    public class BasePopupUIControllerBase  : BaseUIController {
        private uFrame.MVVM.ViewModels.IViewModelManager<BasePopupUIViewModel> _BasePopupUIViewModelManager;

        public BasePopupUIControllerBase() {
        }

        /// <summary>
        /// The IOC container injects this under the name "BasePopupUI"; it stays null until then,
        /// and BasePopupUIViewModels dereferences it.
        /// </summary>
        [uFrame.IOC.Inject("BasePopupUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BasePopupUIViewModel> BasePopupUIViewModelManager {
            get {
                return _BasePopupUIViewModelManager;
            }
            set {
                _BasePopupUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<BasePopupUIViewModel> BasePopupUIViewModels {
            get {
                return BasePopupUIViewModelManager.ViewModels;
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
            // Registration in the manager happens here, so overrides must call base to keep each
            // model listed.
            InitializeBasePopupUI(((BasePopupUIViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BasePopupUIViewModel
        /// </summary>
        public virtual BasePopupUIViewModel CreateBasePopupUI() {
            // A new GUID is used as the identifier, so each call produces a distinct model.
            return (BasePopupUIViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            // This only constructs the model; registration happens later in Initialize.
            return new BasePopupUIViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BasePopupUIViewModel.
        /// This method compiles into a (BasePopupUIViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBasePopupUI(BasePopupUIViewModel viewModel) {
            BasePopupUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Removal here pairs with the Add in InitializeBasePopupUI.
            BasePopupUIViewModelManager.Remove(((BasePopupUIViewModel)(viewModel)));;
        }
    }
}
