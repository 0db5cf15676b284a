/*
 * Registers JournalUIViewModel instances with an injected manager as they are initialized and
 * unregisters them on disposal. CreateJournalUI requests a new instance under a freshly generated
 * GUID string, and CreateEmpty builds it with the controller's EventAggregator.
 * JournalUIViewModels exposes the manager's view models.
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

    public class JournalUIControllerBase : BasePopupUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.JournalUIViewModel> _JournalUIViewModelManager;

        /// <summary>
        /// Resolved from the container by the name "JournalUI". If it is not injected, the accessor
        /// below and the Add and Remove calls throw NullReferenceException.
        /// </summary>
        [uFrame.IOC.Inject(@"JournalUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.JournalUIViewModel> JournalUIViewModelManager
        {
            get
            {
                return _JournalUIViewModelManager;
            }
            set
            {
                _JournalUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.JournalUIViewModel> JournalUIViewModels
        {
            get
            {
                return this.JournalUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // Base initialization comes before registration. A view model of any other type makes
            // the cast throw.
            this.InitializeJournalUI(((Welravia.JournalUIViewModel)(viewModel)));
        }

        public virtual Welravia.JournalUIViewModel CreateJournalUI()
        {
            return ((Welravia.JournalUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.JournalUIViewModel(this.EventAggregator);
        }

        public virtual void InitializeJournalUI(Welravia.JournalUIViewModel viewModel)
        {
            // This is the only work done for a new journal view model here; overrides that skip
            // this call leave it unregistered.
            this.JournalUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.JournalUIViewModelManager.Remove(viewModel);
        }
    }
}
