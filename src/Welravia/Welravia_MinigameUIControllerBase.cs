/*
 * Keeps MinigameUIViewModel instances in an injected manager from initialization until disposal.
 * CreateMinigameUI requests a new view model with a GUID string as its identifier, and CreateEmpty
 * builds it with the controller's EventAggregator. Initialize runs the base step, casts the view
 * model, and adds it through InitializeMinigameUI. DisposingViewModel reverses the registration
 * after the base disposal.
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

    public class MinigameUIControllerBase : BaseUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.MinigameUIViewModel> _MinigameUIViewModelManager;

        /// <summary>
        /// Resolved by the name "MinigameUI". It stays null until injected, so Add, Remove and
        /// MinigameUIViewModels must not run before then.
        /// </summary>
        [uFrame.IOC.Inject(@"MinigameUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.MinigameUIViewModel> MinigameUIViewModelManager
        {
            get
            {
                return _MinigameUIViewModelManager;
            }
            set
            {
                _MinigameUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.MinigameUIViewModel> MinigameUIViewModels
        {
            get
            {
                return this.MinigameUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // The cast throws if a view model of another type is handed to this controller.
            this.InitializeMinigameUI(((Welravia.MinigameUIViewModel)(viewModel)));
        }

        public virtual Welravia.MinigameUIViewModel CreateMinigameUI()
        {
            return ((Welravia.MinigameUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.MinigameUIViewModel(this.EventAggregator);
        }

        public virtual void InitializeMinigameUI(Welravia.MinigameUIViewModel viewModel)
        {
            this.MinigameUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // The view model remains registered while the base disposal runs.
            this.MinigameUIViewModelManager.Remove(viewModel);
        }
    }
}
