/*
 * Tracks IAPShopUIViewModel instances through an injected view model manager. CreateIAPShopUI
 * creates one, and Initialize casts it and adds it to the manager through InitializeIAPShopUI.
 * DisposingViewModel takes it out again after the base disposal step. CreateEmpty binds each new
 * instance to the controller's EventAggregator, and IAPShopUIViewModels reads the manager's
 * current set.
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

    public class IAPShopUIControllerBase : BasePopupUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<Welravia.IAPShopUIViewModel> _IAPShopUIViewModelManager;

        /// <summary>
        /// Injected by the name "IAPShopUI". Every member except Setup and CreateEmpty dereferences
        /// this manager, so it must be set before they are used.
        /// </summary>
        [uFrame.IOC.Inject(@"IAPShopUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<Welravia.IAPShopUIViewModel> IAPShopUIViewModelManager
        {
            get
            {
                return _IAPShopUIViewModelManager;
            }
            set
            {
                _IAPShopUIViewModelManager = value;
            }
        }

        public System.Collections.Generic.IEnumerable<Welravia.IAPShopUIViewModel> IAPShopUIViewModels
        {
            get
            {
                return this.IAPShopUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            
            base.Initialize(viewModel);
            this.InitializeIAPShopUI(((Welravia.IAPShopUIViewModel)(viewModel)));
        }

        public virtual Welravia.IAPShopUIViewModel CreateIAPShopUI()
        {
            // Each call makes a new GUID string as the identifier. The cast throws if Create
            // returns a view model that is not an IAPShopUIViewModel.
            return ((Welravia.IAPShopUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new Welravia.IAPShopUIViewModel(this.EventAggregator);
        }

        public virtual void InitializeIAPShopUI(Welravia.IAPShopUIViewModel viewModel)
        {
            this.IAPShopUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.IAPShopUIViewModelManager.Remove(viewModel);
        }
    }
}
