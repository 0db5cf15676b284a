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
    /// This is a controller to be used with BaseLanguageUIViewModel
    /// </summary>
    public class BaseLanguageUIControllerBase  : BasePopupUIController {
        /// <summary>
        /// Stays null until the "BaseLanguageUI" injection runs. Every manager access below depends
        /// on that injection.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseLanguageUIViewModel> _BaseLanguageUIViewModelManager;

        public BaseLanguageUIControllerBase() {
        }

        [uFrame.IOC.Inject("BaseLanguageUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseLanguageUIViewModel> BaseLanguageUIViewModelManager {
            get {
                return _BaseLanguageUIViewModelManager;
            }
            set {
                _BaseLanguageUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<BaseLanguageUIViewModel> BaseLanguageUIViewModels {
            get {
                // Reads the manager's collection directly, so it throws if the manager was never
                // injected.
                return BaseLanguageUIViewModelManager.ViewModels;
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
            // Base initialization runs first. The cast throws for a view model of any other type.
            base.Initialize(viewModel);
            InitializeBaseLanguageUI(((BaseLanguageUIViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BaseLanguageUIViewModel
        /// </summary>
        public virtual BaseLanguageUIViewModel CreateBaseLanguageUI() {
            // Each new view model gets a fresh GUID string as its identifier, so two calls never
            // share one.
            return (BaseLanguageUIViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            // The empty view model is built with this controller's event aggregator.
            return new BaseLanguageUIViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BaseLanguageUIViewModel.
        /// This method compiles into a (BaseLanguageUIViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBaseLanguageUI(BaseLanguageUIViewModel viewModel) {
            // Registers the view model so that BaseLanguageUIViewModels includes it.
            BaseLanguageUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            // Base disposal runs first, then the view model leaves the manager. The cast throws
            // for a view model of another type.
            base.DisposingViewModel(viewModel);
            BaseLanguageUIViewModelManager.Remove(((BaseLanguageUIViewModel)(viewModel)));;
        }
    }
}
