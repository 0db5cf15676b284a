/*
 * Binds the SetupMapPiece and CheckAndUnlockLevelGroup commands of each MapUIViewModel to
 * controller handlers and tracks the view model in an injected manager. Initialize casts the view
 * model and calls InitializeMapUI, which wires both commands before the Add. Each handler recovers
 * the sender from command.Sender and calls an empty virtual method. CheckAndUnlockLevelGroup also
 * receives the command's boolean Argument. DisposingViewModel removes the view model after the
 * base step.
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

    public class MapUIControllerBase : BasePopupUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.MapUIViewModel> _MapUIViewModelManager;

        /// <summary>
        /// Container-injected under "MapUI". Initialization, disposal and enumeration all fail with
        /// NullReferenceException while it is null.
        /// </summary>
        [uFrame.IOC.Inject(@"MapUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.MapUIViewModel> MapUIViewModelManager
        {
            get
            {
                return _MapUIViewModelManager;
            }
            set
            {
                _MapUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.MapUIViewModel> MapUIViewModels
        {
            get
            {
                return this.MapUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // Throws InvalidCastException for any view model that is not a MapUIViewModel.
            this.InitializeMapUI(((Welravia.MapUIViewModel)(viewModel)));
        }

        public virtual Welravia.MapUIViewModel CreateMapUI()
        {
            return ((Welravia.MapUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.MapUIViewModel(this.EventAggregator);
        }

        public virtual void InitializeMapUI(Welravia.MapUIViewModel viewModel)
        {
            // Assigning the actions before Add means any view model in the manager already routes
            // both commands here. Any action set earlier on these commands is overwritten.
            viewModel.SetupMapPiece.Action = this.SetupMapPieceHandler;
            viewModel.CheckAndUnlockLevelGroup.Action = this.CheckAndUnlockLevelGroupHandler;
            this.MapUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.MapUIViewModelManager.Remove(viewModel);
        }
        
        public virtual void SetupMapPiece(MapUIViewModel viewModel)
        {
        }
        
        public virtual void SetupMapPieceHandler(SetupMapPieceCommand command)
        {
            // A Sender that is not a MapUIViewModel becomes null here, and that null is what
            // SetupMapPiece receives.
            this.SetupMapPiece((command.Sender as Welravia.MapUIViewModel));
        }
        
        public virtual void CheckAndUnlockLevelGroupHandler(CheckAndUnlockLevelGroupCommand command)
        {
            // Forwards command.Argument as the bool parameter. For example, a command carrying
            // true calls CheckAndUnlockLevelGroup(sender, true).
            this.CheckAndUnlockLevelGroup((command.Sender as Welravia.MapUIViewModel), command.Argument);
        }
        
        /// <summary>
        /// The body is empty; overrides decide what the boolean argument means.
        /// </summary>
        public virtual void CheckAndUnlockLevelGroup(MapUIViewModel viewModel, bool arg)
        {
        }
    }
}
