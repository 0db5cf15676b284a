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
    /// This is a controller to be used with BaseGameMessageUIViewModel
    /// </summary>
    public class BaseGameMessageUIControllerBase  : BaseUIController {
        /// <summary>
        /// Set by injection under the "BaseGameMessageUI" key. Until then it is null, and both the
        /// view model list and registration throw.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseGameMessageUIViewModel> _BaseGameMessageUIViewModelManager;

        public BaseGameMessageUIControllerBase() {
        }

        [uFrame.IOC.Inject("BaseGameMessageUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseGameMessageUIViewModel> BaseGameMessageUIViewModelManager {
            get {
                return _BaseGameMessageUIViewModelManager;
            }
            set {
                _BaseGameMessageUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<BaseGameMessageUIViewModel> BaseGameMessageUIViewModels {
            get {
                return BaseGameMessageUIViewModelManager.ViewModels;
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
            // The cast assumes only BaseGameMessageUIViewModel instances arrive here; any other
            // type throws InvalidCastException.
            InitializeBaseGameMessageUI(((BaseGameMessageUIViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BaseGameMessageUIViewModel
        /// </summary>
        public virtual BaseGameMessageUIViewModel CreateBaseGameMessageUI() {
            // A new GUID string is used as the identifier, so each created view model gets its
            // own.
            return (BaseGameMessageUIViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new BaseGameMessageUIViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BaseGameMessageUIViewModel.
        /// This method compiles into a (BaseGameMessageUIViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBaseGameMessageUI(BaseGameMessageUIViewModel viewModel) {
            // Registration happens only here, so an override that skips the base call leaves the
            // view model out of BaseGameMessageUIViewModels.
            BaseGameMessageUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Pairs with the Add in InitializeBaseGameMessageUI; the cast throws for view models
            // of another type.
            BaseGameMessageUIViewModelManager.Remove(((BaseGameMessageUIViewModel)(viewModel)));;
        }
    }
}
