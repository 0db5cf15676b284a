/*
 * Keeps a registry of CurrencyUIViewModel instances for a BaseUIController subclass. Initialize
 * adds each view model to an injected, named manager and DisposingViewModel removes it; the view
 * model defines no commands to bind.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;

namespace Welravia
{
    public class CurrencyUIControllerBase : BaseUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<CurrencyUIViewModel> _CurrencyUIViewModelManager;

        public CurrencyUIControllerBase()
        {
        }

        /// <summary>
        /// Injected under the name CurrencyUI. Initialize, DisposingViewModel and
        /// CurrencyUIViewModels all dereference it.
        /// </summary>
        [uFrame.IOC.Inject("CurrencyUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<CurrencyUIViewModel> CurrencyUIViewModelManager
        {
            get
            {
                return _CurrencyUIViewModelManager;
            }
            set
            {
                _CurrencyUIViewModelManager = value;
            }
        }

        public IEnumerable<CurrencyUIViewModel> CurrencyUIViewModels
        {
            get
            {
                return CurrencyUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        /// <summary>
        /// Base initialization runs before registration. The as-cast gives null for view models of
        /// any other type.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeCurrencyUI(viewModel as CurrencyUIViewModel);
        }

        public virtual CurrencyUIViewModel CreateCurrencyUI()
        {
            return Create(Guid.NewGuid().ToString()) as CurrencyUIViewModel;
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Generated Factory Method
            return new CurrencyUIViewModel(EventAggregator);
        }

        /// <summary>
        /// Registration is the only step, since no commands exist to wire.
        /// </summary>
        public virtual void InitializeCurrencyUI(CurrencyUIViewModel viewModel)
        {

            // add item to collection
            CurrencyUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Base disposal, then removal from the manager, mirroring the Add in InitializeCurrencyUI.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            CurrencyUIViewModelManager.Remove(viewModel);
        }
    }
}
