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
    /// This is a controller to be used with BaseModalPopupUIViewModel
    /// </summary>
    public class BaseModalPopupUIControllerBase  : BasePopupUIController {
        /// <summary>
        /// Set through the injected BaseModalPopupUIViewModelManager property; it stays null until
        /// the container injects it.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseModalPopupUIViewModel> _BaseModalPopupUIViewModelManager;

        public BaseModalPopupUIControllerBase() {
        }

        /// <summary>
        /// Injected under the "BaseModalPopupUI" key. It must be in place before Initialize or
        /// DisposingViewModel runs, or both throw on null.
        /// </summary>
        [uFrame.IOC.Inject("BaseModalPopupUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseModalPopupUIViewModel> BaseModalPopupUIViewModelManager {
            get {
                return _BaseModalPopupUIViewModelManager;
            }
            set {
                _BaseModalPopupUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<BaseModalPopupUIViewModel> BaseModalPopupUIViewModels {
            get {
                return BaseModalPopupUIViewModelManager.ViewModels;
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
            // The cast assumes the view model came from CreateEmpty. Any other ViewModel type
            // throws InvalidCastException here.
            InitializeBaseModalPopupUI(((BaseModalPopupUIViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BaseModalPopupUIViewModel
        /// </summary>
        public virtual BaseModalPopupUIViewModel CreateBaseModalPopupUI() {
            // A fresh GUID string as identifier, so every call yields a new, distinct view model.
            return (BaseModalPopupUIViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new BaseModalPopupUIViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BaseModalPopupUIViewModel.
        /// This method compiles into a (BaseModalPopupUIViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBaseModalPopupUI(BaseModalPopupUIViewModel viewModel) {
            BaseModalPopupUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Undoes the Add in InitializeBaseModalPopupUI. Without it, disposed view models would
            // stay listed in BaseModalPopupUIViewModels.
            BaseModalPopupUIViewModelManager.Remove(((BaseModalPopupUIViewModel)(viewModel)));;
        }
    }
}
