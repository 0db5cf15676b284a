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
    /// This is a controller to be used with BaseIllustItemViewModel
    /// </summary>
    public class BaseIllustItemControllerBase  : uFrame.MVVM.Controller {
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseIllustItemViewModel> _BaseIllustItemViewModelManager;

        public BaseIllustItemControllerBase() {
        }

        /// <summary>
        /// Injected under the name "BaseIllustItem". It must be set before any item view model is
        /// initialized or disposed, since both dereference it.
        /// </summary>
        [uFrame.IOC.Inject("BaseIllustItem")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseIllustItemViewModel> BaseIllustItemViewModelManager {
            get {
                return _BaseIllustItemViewModelManager;
            }
            set {
                _BaseIllustItemViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<BaseIllustItemViewModel> BaseIllustItemViewModels {
            get {
                return BaseIllustItemViewModelManager.ViewModels;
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
            // The cast assumes only BaseIllustItemViewModel instances reach this controller.
            // Anything else throws InvalidCastException.
            InitializeBaseIllustItem(((BaseIllustItemViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BaseIllustItemViewModel
        /// </summary>
        public virtual BaseIllustItemViewModel CreateBaseIllustItem() {
            // A new GUID string per call gives each created item its own identifier.
            return (BaseIllustItemViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new BaseIllustItemViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BaseIllustItemViewModel.
        /// This method compiles into a (BaseIllustItemViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBaseIllustItem(BaseIllustItemViewModel viewModel) {
            // No command wiring is needed because item view models declare no signals.
            // Registration pairs with the Remove in DisposingViewModel.
            BaseIllustItemViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            BaseIllustItemViewModelManager.Remove(((BaseIllustItemViewModel)(viewModel)));;
        }
    }
}
