/*
 * Manages the lifetime of GameMessageUIViewModel instances. CreateGameMessageUI builds one under a
 * fresh GUID identifier, and CreateEmpty supplies the bare instance wired to the controller's
 * EventAggregator. Initialize casts the view model and passes it to InitializeGameMessageUI, which
 * registers it with the injected manager; DisposingViewModel later removes it. That manager is the
 * only state these members share, so registering, removing and enumerating view models all need it
 * injected first.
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

    public class GameMessageUIControllerBase : BaseGameMessageUIController
    {
        
        /// <summary>
        /// The IOC container fills this through the property below, under the name "GameMessageUI".
        /// Until then it is null, and Add, Remove and GameMessageUIViewModels throw
        /// NullReferenceException.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.GameMessageUIViewModel> _GameMessageUIViewModelManager;

        [uFrame.IOC.Inject(@"GameMessageUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.GameMessageUIViewModel> GameMessageUIViewModelManager
        {
            get
            {
                return _GameMessageUIViewModelManager;
            }
            set
            {
                _GameMessageUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.GameMessageUIViewModel> GameMessageUIViewModels
        {
            get
            {
                return this.GameMessageUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // The base work runs first. The cast throws InvalidCastException if a view model of
            // another type is passed to this controller.
            this.InitializeGameMessageUI(((Welravia.GameMessageUIViewModel)(viewModel)));
        }

        public virtual Welravia.GameMessageUIViewModel CreateGameMessageUI()
        {
            return ((Welravia.GameMessageUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.GameMessageUIViewModel(this.EventAggregator);
        }

        public virtual void InitializeGameMessageUI(Welravia.GameMessageUIViewModel viewModel)
        {
            this.GameMessageUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal follows the base handling, so the view model is still listed while
            // base.DisposingViewModel runs.
            this.GameMessageUIViewModelManager.Remove(viewModel);
        }
    }
}
