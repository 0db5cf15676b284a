/*
 * Registers OptionUIViewModel instances with an injected manager when they are initialized and
 * removes them when they are disposed. CreateOptionUI asks Create for a new instance keyed by a
 * new GUID. CreateEmpty constructs it with the controller's EventAggregator, and
 * OptionUIViewModels reads back what the manager holds.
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

    public class OptionUIControllerBase : BasePopupUIController
    {
        
        /// <summary>
        /// Set by the container under "OptionUI". It is null until then, which makes every manager
        /// call throw.
        /// </summary>
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.OptionUIViewModel> _OptionUIViewModelManager;

        [uFrame.IOC.Inject(@"OptionUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.OptionUIViewModel> OptionUIViewModelManager
        {
            get
            {
                return _OptionUIViewModelManager;
            }
            set
            {
                _OptionUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.OptionUIViewModel> OptionUIViewModels
        {
            get
            {
                return this.OptionUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            // Any view model that is not an OptionUIViewModel makes this cast throw.
            this.InitializeOptionUI(((Welravia.OptionUIViewModel)(viewModel)));
        }

        public virtual Welravia.OptionUIViewModel CreateOptionUI()
        {
            return ((Welravia.OptionUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.OptionUIViewModel(this.EventAggregator);
        }

        public virtual void InitializeOptionUI(Welravia.OptionUIViewModel viewModel)
        {
            // Skipping this call in an override keeps the view model out of OptionUIViewModels.
            this.OptionUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal waits until base.DisposingViewModel has returned.
            this.OptionUIViewModelManager.Remove(viewModel);
        }
    }
}
