/*
 * Wires each MapPieceViewModel's SelectMapPiece command to this controller and keeps the view
 * model in an injected manager until it is disposed. CreateMapPiece gets a new instance keyed by a
 * GUID, built by CreateEmpty with the controller's EventAggregator. Initialize casts the view
 * model, binds the command, and registers it. When the command fires, SelectMapPieceHandler
 * recovers the sender and calls the virtual SelectMapPiece, which is empty here. A
 * CloudServiceUIViewModel is injected as well and exposed through CloudServiceUI.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using UniRx;
    using uFrame.MVVM;
    using uFrame.Kernel;
    using uFrame.IOC;
    using Welravia;

    public class MapPieceControllerBase : Controller
    {
        
        /// <summary>
        /// Injected under "MapPiece". It is null until the container sets it, and member access on
        /// it then throws.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.MapPieceViewModel> _MapPieceViewModelManager;
        
        /// <summary>
        /// Receives the container's "CloudServiceUI" view model.
        /// </summary>
        private Welravia.CloudServiceUIViewModel _CloudServiceUI;

        [uFrame.IOC.Inject(@"MapPiece")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.MapPieceViewModel> MapPieceViewModelManager
        {
            get
            {
                return _MapPieceViewModelManager;
            }
            set
            {
                _MapPieceViewModelManager = value;
            }
        }

        [uFrame.IOC.Inject(@"CloudServiceUI")]
        public Welravia.CloudServiceUIViewModel CloudServiceUI
        {
            get
            {
                return _CloudServiceUI;
            }
            set
            {
                _CloudServiceUI = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.MapPieceViewModel> MapPieceViewModels
        {
            get
            {
                return this.MapPieceViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // An InvalidCastException is raised here if the view model is not a MapPieceViewModel.
            this.InitializeMapPiece(((Welravia.MapPieceViewModel)(viewModel)));
        }

        public virtual Welravia.MapPieceViewModel CreateMapPiece()
        {
            return ((Welravia.MapPieceViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.MapPieceViewModel(this.EventAggregator);
        }

        public virtual void InitializeMapPiece(Welravia.MapPieceViewModel viewModel)
        {
            // Binding before the Add call means a registered map piece always has its
            // SelectMapPiece command routed here. Any earlier Action on that command is replaced.
            viewModel.SelectMapPiece.Action = this.SelectMapPieceHandler;
            this.MapPieceViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.MapPieceViewModelManager.Remove(viewModel);
        }
        
        /// <summary>
        /// The body is empty, so selecting a map piece does nothing unless a subclass overrides
        /// this method.
        /// </summary>
        public virtual void SelectMapPiece(MapPieceViewModel viewModel)
        {
        }
        
        public virtual void SelectMapPieceHandler(SelectMapPieceCommand command)
        {
            // The "as" cast returns null for a Sender of another type or a missing Sender, and
            // SelectMapPiece then receives null.
            this.SelectMapPiece((command.Sender as Welravia.MapPieceViewModel));
        }
    }
}
