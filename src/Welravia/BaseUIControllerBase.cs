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
    /// This is a controller to be used with BaseUIViewModel
    /// </summary>
    public class BaseUIControllerBase  : uFrame.MVVM.Controller {
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseUIViewModel> _BaseUIViewModelManager;

        public BaseUIControllerBase() {
        }

        /// <summary>
        /// Filled by the IOC container with the manager registered as "BaseUI". It must be set
        /// before Initialize or DisposingViewModel runs, since both use it.
        /// </summary>
        [uFrame.IOC.Inject("BaseUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseUIViewModel> BaseUIViewModelManager {
            get {
                return _BaseUIViewModelManager;
            }
            set {
                _BaseUIViewModelManager = value;
            }
        }

        /// <summary>
        /// A live view of the manager's list. Reading it before injection throws a
        /// NullReferenceException.
        /// </summary>
        public System.Collections.Generic.IEnumerable<BaseUIViewModel> BaseUIViewModels {
            get {
                return BaseUIViewModelManager.ViewModels;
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
            // The cast throws InvalidCastException if any view model other than a BaseUIViewModel
            // is passed.
            InitializeBaseUI(((BaseUIViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BaseUIViewModel
        /// </summary>
        public virtual BaseUIViewModel CreateBaseUI() {
            // A new GUID is the identifier, so every call yields a distinct view model.
            return (BaseUIViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new BaseUIViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BaseUIViewModel.
        /// This method compiles into a (BaseUIViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBaseUI(BaseUIViewModel viewModel) {
            // Each command is wired before the view model is registered. The handlers forward to
            // the virtual Hide, Show, Hidden and Close, which are empty here, so any behaviour
            // comes from overrides.
            viewModel.Hide.Action = HideHandler;
            viewModel.Show.Action = ShowHandler;
            viewModel.Hidden.Action = HiddenHandler;
            viewModel.Close.Action = CloseHandler;
            BaseUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Mirrors the Add in InitializeBaseUI, so the manager lists only view models not yet
            // disposed.
            BaseUIViewModelManager.Remove(((BaseUIViewModel)(viewModel)));;
        }

        public virtual void Hide(BaseUIViewModel viewModel) {
        }

        public virtual void Show(BaseUIViewModel viewModel) {
        }

        public virtual void Hidden(BaseUIViewModel viewModel) {
        }

        public virtual void Close(BaseUIViewModel viewModel) {
        }

        /// <summary>
        /// This method handles the processing of the command {@link HideCommand}. It can be overriden in a partial class.
        /// </summary>
        public virtual void HideHandler(HideCommand command) {
            // The sender is cast with "as", so a sender of another type arrives here as null. The
            // same holds for the other three handlers.
            Hide(command.Sender as BaseUIViewModel);
        }

        /// <summary>
        /// This method handles the processing of the command {@link ShowCommand}. It can be overriden in a partial class.
        /// </summary>
        public virtual void ShowHandler(ShowCommand command) {
            Show(command.Sender as BaseUIViewModel);
        }

        /// <summary>
        /// This method handles the processing of the command {@link HiddenCommand}. It can be overriden in a partial class.
        /// </summary>
        public virtual void HiddenHandler(HiddenCommand command) {
            Hidden(command.Sender as BaseUIViewModel);
        }

        /// <summary>
        /// This method handles the processing of the command {@link CloseCommand}. It can be overriden in a partial class.
        /// </summary>
        public virtual void CloseHandler(CloseCommand command) {
            Close(command.Sender as BaseUIViewModel);
        }
    }
}
