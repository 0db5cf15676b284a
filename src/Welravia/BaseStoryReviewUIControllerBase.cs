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
    /// This is a controller to be used with BaseStoryReviewUIViewModel
    /// </summary>
    public class BaseStoryReviewUIControllerBase  : BasePopupUIController {
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseStoryReviewUIViewModel> _BaseStoryReviewUIViewModelManager;

        public BaseStoryReviewUIControllerBase() {
        }

        /// <summary>
        /// Injected under the name "BaseStoryReviewUI". The manager must be registered under that
        /// key before any view model is initialized or disposed, because Add and Remove call it
        /// directly.
        /// </summary>
        [uFrame.IOC.Inject("BaseStoryReviewUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseStoryReviewUIViewModel> BaseStoryReviewUIViewModelManager {
            get {
                return _BaseStoryReviewUIViewModelManager;
            }
            set {
                _BaseStoryReviewUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<BaseStoryReviewUIViewModel> BaseStoryReviewUIViewModels {
            get {
                // Returns the manager's sequence itself, not a snapshot.
                return BaseStoryReviewUIViewModelManager.ViewModels;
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
            // The cast assumes this controller only receives BaseStoryReviewUIViewModel instances.
            // Any other type throws InvalidCastException.
            InitializeBaseStoryReviewUI(((BaseStoryReviewUIViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BaseStoryReviewUIViewModel
        /// </summary>
        public virtual BaseStoryReviewUIViewModel CreateBaseStoryReviewUI() {
            // Uses a new GUID string as the identifier, so every call yields a separately
            // identified view model.
            return (BaseStoryReviewUIViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            // Built with this controller's event aggregator. It is not added to the manager here;
            // InitializeBaseStoryReviewUI does that.
            return new BaseStoryReviewUIViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BaseStoryReviewUIViewModel.
        /// This method compiles into a (BaseStoryReviewUIViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBaseStoryReviewUI(BaseStoryReviewUIViewModel viewModel) {
            BaseStoryReviewUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Base disposal runs first, then the model is dropped from the manager.
            BaseStoryReviewUIViewModelManager.Remove(((BaseStoryReviewUIViewModel)(viewModel)));;
        }
    }
}
