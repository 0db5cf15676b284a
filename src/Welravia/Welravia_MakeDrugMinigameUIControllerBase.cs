/*
 * Manages MakeDrugMinigameUIViewModel instances through an injected manager.
 * CreateMakeDrugMinigameUI makes one under a fresh GUID identifier, and CreateEmpty constructs it
 * with the EventAggregator. Initialize casts the view model and adds it to the manager through
 * InitializeMakeDrugMinigameUI. DisposingViewModel removes it after calling the base
 * implementation. MakeDrugMinigameUIViewModels reads the manager's collection.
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

    public class MakeDrugMinigameUIControllerBase : BasePopupUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.MakeDrugMinigameUIViewModel> _MakeDrugMinigameUIViewModelManager;

        /// <summary>
        /// The container supplies this under the name "MakeDrugMinigameUI". Every access to the
        /// manager depends on that injection having happened.
        /// </summary>
        [uFrame.IOC.Inject(@"MakeDrugMinigameUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.MakeDrugMinigameUIViewModel> MakeDrugMinigameUIViewModelManager
        {
            get
            {
                return _MakeDrugMinigameUIViewModelManager;
            }
            set
            {
                _MakeDrugMinigameUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.MakeDrugMinigameUIViewModel> MakeDrugMinigameUIViewModels
        {
            get
            {
                return this.MakeDrugMinigameUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // The cast expects a MakeDrugMinigameUIViewModel and throws InvalidCastException
            // otherwise.
            this.InitializeMakeDrugMinigameUI(((Welravia.MakeDrugMinigameUIViewModel)(viewModel)));
        }

        public virtual Welravia.MakeDrugMinigameUIViewModel CreateMakeDrugMinigameUI()
        {
            return ((Welravia.MakeDrugMinigameUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.MakeDrugMinigameUIViewModel(this.EventAggregator);
        }

        public virtual void InitializeMakeDrugMinigameUI(Welravia.MakeDrugMinigameUIViewModel viewModel)
        {
            // An override that does not call this method leaves the view model out of
            // MakeDrugMinigameUIViewModels.
            this.MakeDrugMinigameUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.MakeDrugMinigameUIViewModelManager.Remove(viewModel);
        }
    }
}
