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
    /// This is a controller to be used with BaseGameMessagePieceViewModel
    /// </summary>
    public class BaseGameMessagePieceControllerBase  : uFrame.MVVM.Controller {
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseGameMessagePieceViewModel> _BaseGameMessagePieceViewModelManager;

        public BaseGameMessagePieceControllerBase() {
        }

        [uFrame.IOC.Inject("BaseGameMessagePiece")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseGameMessagePieceViewModel> BaseGameMessagePieceViewModelManager {
            get {
                return _BaseGameMessagePieceViewModelManager;
            }
            set {
                _BaseGameMessagePieceViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<BaseGameMessagePieceViewModel> BaseGameMessagePieceViewModels {
            get {
                return BaseGameMessagePieceViewModelManager.ViewModels;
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
            // The cast assumes only BaseGameMessagePieceViewModel instances arrive here; any other
            // type throws InvalidCastException.
            InitializeBaseGameMessagePiece(((BaseGameMessagePieceViewModel)(viewModel)));
        }

        /// <summary>
        /// Create a new view model in to the default view model manager for BaseGameMessagePieceViewModel
        /// </summary>
        public virtual BaseGameMessagePieceViewModel CreateBaseGameMessagePiece() {
            // A new GUID string is used as the identifier, so each created piece gets its own.
            return (BaseGameMessagePieceViewModel)this.Create(System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Create an empty view model in a special manager
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new BaseGameMessagePieceViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Override in partial class to initialize new viewModels for BaseGameMessagePieceViewModel.
        /// This method compiles into a (BaseGameMessagePieceViewModel)(ViewModel) constructor.
        /// </summary>
        public virtual void InitializeBaseGameMessagePiece(BaseGameMessagePieceViewModel viewModel) {
            // The reset signal is wired to this controller before the view model is registered, so
            // a reset sent once it is listed is already handled.
            viewModel.ResetGameMessagePiece.Action = ResetGameMessagePieceHandler;
            BaseGameMessagePieceViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Pairs with the Add in InitializeBaseGameMessagePiece; the cast throws for view
            // models of another type.
            BaseGameMessagePieceViewModelManager.Remove(((BaseGameMessagePieceViewModel)(viewModel)));;
        }

        /// <summary>
        /// Empty hook; BaseGameMessagePieceController overrides it to clear and deactivate the
        /// piece.
        /// </summary>
        public virtual void ResetGameMessagePiece(BaseGameMessagePieceViewModel viewModel) {
        }

        /// <summary>
        /// This method handles the processing of the command {@link ResetGameMessagePieceCommand}. It can be overriden in a partial class.
        /// </summary>
        public virtual void ResetGameMessagePieceHandler(ResetGameMessagePieceCommand command) {
            // Sender is converted with "as", so a Sender of another type reaches
            // ResetGameMessagePiece as null.
            ResetGameMessagePiece(command.Sender as BaseGameMessagePieceViewModel);
        }
    }
}
