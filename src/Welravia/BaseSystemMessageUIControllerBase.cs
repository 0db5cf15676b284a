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
    /// This is a controller to be used with BaseSystemMessageUIViewModel
    /// </summary>
    public class BaseSystemMessageUIControllerBase  : BaseUIController {
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseSystemMessageUIViewModel> _BaseSystemMessageUIViewModelManager;

        public BaseSystemMessageUIControllerBase() {
        }

        /// <summary>
        /// Filled by injection under the name "BaseSystemMessageUI". Until then it is null, and the
        /// enumeration, Add and Remove below throw NullReferenceException.
        /// </summary>
        [uFrame.IOC.Inject("BaseSystemMessageUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseSystemMessageUIViewModel> BaseSystemMessageUIViewModelManager {
            get {
                return _BaseSystemMessageUIViewModelManager;
            }
            set {
                _BaseSystemMessageUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<BaseSystemMessageUIViewModel> BaseSystemMessageUIViewModels {
            get {
                return BaseSystemMessageUIViewModelManager.ViewModels;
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
            // Base initialization runs first, then the view model is registered. The cast throws
            // if a view model of another type is passed in.
            InitializeBaseSystemMessageUI(((BaseSystemMessageUIViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BaseSystemMessageUIViewModel
        /// </summary>
        public virtual BaseSystemMessageUIViewModel CreateBaseSystemMessageUI() {
            // A fresh GUID string is used as the identifier, so every call yields a view model
            // with a distinct id.
            return (BaseSystemMessageUIViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            // Builds the instance without registering it. Registration happens only in
            // InitializeBaseSystemMessageUI.
            return new BaseSystemMessageUIViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BaseSystemMessageUIViewModel.
        /// This method compiles into a (BaseSystemMessageUIViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBaseSystemMessageUI(BaseSystemMessageUIViewModel viewModel) {
            // Overrides must keep this call. Without it the view model never appears in
            // BaseSystemMessageUIViewModels, and the Remove on disposal finds nothing.
            BaseSystemMessageUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Counterpart of the Add in InitializeBaseSystemMessageUI; keeps the manager free of
            // disposed view models.
            BaseSystemMessageUIViewModelManager.Remove(((BaseSystemMessageUIViewModel)(viewModel)));;
        }
    }
}
