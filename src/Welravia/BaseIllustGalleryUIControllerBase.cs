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
    /// This is a controller to be used with BaseIllustGalleryUIViewModel
    /// </summary>
    public class BaseIllustGalleryUIControllerBase  : BasePopupUIController {
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseIllustGalleryUIViewModel> _BaseIllustGalleryUIViewModelManager;

        public BaseIllustGalleryUIControllerBase() {
        }

        /// <summary>
        /// Filled by the IOC container under the name "BaseIllustGalleryUI". It must be set before
        /// any gallery view model is initialized, disposed or enumerated, because all three
        /// dereference it.
        /// </summary>
        [uFrame.IOC.Inject("BaseIllustGalleryUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseIllustGalleryUIViewModel> BaseIllustGalleryUIViewModelManager {
            get {
                return _BaseIllustGalleryUIViewModelManager;
            }
            set {
                _BaseIllustGalleryUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<BaseIllustGalleryUIViewModel> BaseIllustGalleryUIViewModels {
            get {
                return BaseIllustGalleryUIViewModelManager.ViewModels;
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
            // The cast assumes only gallery view models reach this controller. Any other type
            // throws InvalidCastException.
            InitializeBaseIllustGalleryUI(((BaseIllustGalleryUIViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BaseIllustGalleryUIViewModel
        /// </summary>
        public virtual BaseIllustGalleryUIViewModel CreateBaseIllustGalleryUI() {
            // Each call passes a new GUID string as the identifier, so no two created models share
            // one.
            return (BaseIllustGalleryUIViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new BaseIllustGalleryUIViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BaseIllustGalleryUIViewModel.
        /// This method compiles into a (BaseIllustGalleryUIViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBaseIllustGalleryUI(BaseIllustGalleryUIViewModel viewModel) {
            // Each signal is wired to its handler before the model is registered. After that,
            // executing a command reaches the overridable methods below.
            viewModel.LoadIllustItems.Action = LoadIllustItemsHandler;
            viewModel.ResetIllustItems.Action = ResetIllustItemsHandler;
            viewModel.UnlockIllust.Action = UnlockIllustHandler;
            viewModel.UnlockAllPurchasedIllusts.Action = UnlockAllPurchasedIllustsHandler;
            // Pairs with the Remove in DisposingViewModel. Together they keep
            // BaseIllustGalleryUIViewModels matching the live models.
            BaseIllustGalleryUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            BaseIllustGalleryUIViewModelManager.Remove(((BaseIllustGalleryUIViewModel)(viewModel)));;
        }

        /// <summary>
        /// Empty hooks. Without an override, the matching command has no effect.
        /// </summary>
        public virtual void LoadIllustItems(BaseIllustGalleryUIViewModel viewModel) {
        }

        public virtual void ResetIllustItems(BaseIllustGalleryUIViewModel viewModel) {
        }

        public virtual void UnlockAllPurchasedIllusts(BaseIllustGalleryUIViewModel viewModel) {
        }

        /// <summary>
        /// This method handles the processing of the command {@link LoadIllustItemsCommand}. It can be overriden in a partial class.
        /// </summary>
        public virtual void LoadIllustItemsHandler(LoadIllustItemsCommand command) {
            // "as" yields null when the sender is not a gallery view model, and that null is
            // passed on to the override unchecked.
            LoadIllustItems(command.Sender as BaseIllustGalleryUIViewModel);
        }

        /// <summary>
        /// This method handles the processing of the command {@link ResetIllustItemsCommand}. It can be overriden in a partial class.
        /// </summary>
        public virtual void ResetIllustItemsHandler(ResetIllustItemsCommand command) {
            ResetIllustItems(command.Sender as BaseIllustGalleryUIViewModel);
        }

        /// <summary>
        /// This method handles the processing of the command {@link UnlockIllustCommand}. It can be overriden in a partial class.
        /// </summary>
        public virtual void UnlockIllustHandler(UnlockIllustCommand command) {
            // Unlike the other handlers, this one also forwards the command so the override can
            // read its payload.
            UnlockIllust(command.Sender as BaseIllustGalleryUIViewModel, command);
        }

        /// <summary>
        /// This method handles the processing of the command {@link UnlockAllPurchasedIllustsCommand}. It can be overriden in a partial class.
        /// </summary>
        public virtual void UnlockAllPurchasedIllustsHandler(UnlockAllPurchasedIllustsCommand command) {
            UnlockAllPurchasedIllusts(command.Sender as BaseIllustGalleryUIViewModel);
        }

        public virtual void UnlockIllust(BaseIllustGalleryUIViewModel viewModel, UnlockIllustCommand arg) {
        }
    }
}
