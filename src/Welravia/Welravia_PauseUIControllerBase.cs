/*
 * Tracks PauseUIViewModel instances in an injected manager. CreatePauseUI yields a new one keyed
 * by a GUID string, and CreateEmpty constructs it with the EventAggregator. Initialize casts it
 * and hands it to InitializePauseUI for registration. DisposingViewModel unregisters it after the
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

    public class PauseUIControllerBase : BasePopupUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.PauseUIViewModel> _PauseUIViewModelManager;

        /// <summary>
        /// Injected by the name "PauseUI". Accessing the manager before injection throws
        /// NullReferenceException.
        /// </summary>
        [uFrame.IOC.Inject(@"PauseUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.PauseUIViewModel> PauseUIViewModelManager
        {
            get
            {
                return _PauseUIViewModelManager;
            }
            set
            {
                _PauseUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.PauseUIViewModel> PauseUIViewModels
        {
            get
            {
                return this.PauseUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // The base initialization runs first. The cast then throws InvalidCastException unless
            // the view model is a PauseUIViewModel.
            this.InitializePauseUI(((Welravia.PauseUIViewModel)(viewModel)));
        }

        public virtual Welravia.PauseUIViewModel CreatePauseUI()
        {
            return ((Welravia.PauseUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.PauseUIViewModel(this.EventAggregator);
        }

        public virtual void InitializePauseUI(Welravia.PauseUIViewModel viewModel)
        {
            this.PauseUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // The view model is still listed in PauseUIViewModels while the base disposal runs.
            this.PauseUIViewModelManager.Remove(viewModel);
        }
    }
}
