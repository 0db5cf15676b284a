/*
 * Tracks credit-screen view models for a controller that derives from the sub-main-menu screen
 * controller. The container injects a manager named "CreditScreen". Initialize first runs the
 * inherited sub-main-menu initialization, then adds the view model to that manager, and
 * DisposingViewModel removes it again, so the manager lists the live credit screens.
 * CreateCreditScreen asks the base Create for a view model identified by a new GUID string, and
 * CreateEmpty supplies the concrete type bound to this controller's event aggregator.
 */
using System;
using System.Collections.Generic;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// This class provides the Logic for CreditScreenController.
    /// </summary>
    public class CreditScreenControllerBase : SubMainMenuScreenController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager<CreditScreenViewModel> _CreditScreenViewModelManager;

        [uFrame.IOC.Inject("CreditScreen")]
        public uFrame.MVVM.ViewModels.IViewModelManager<CreditScreenViewModel> CreditScreenViewModelManager
        {
            get
            {
                return _CreditScreenViewModelManager;
            }
            set
            {
                _CreditScreenViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<CreditScreenViewModel> CreditScreenViewModels
        {
            get
            {
                return CreditScreenViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
            
        }

        /// <summary>
        /// CreditScreenViewModel
        /// 
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast assumes every view model handed to this controller is a
            // CreditScreenViewModel; any other type throws InvalidCastException.
            this.InitializeCreditScreen(((CreditScreenViewModel)(viewModel)));
        }
        
        public virtual CreditScreenViewModel CreateCreditScreen()
        {
            return ((CreditScreenViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new CreditScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Initializes the instance of CreditScreen. This method is available for overriding, and is invoked when this CreditScreen gets created.
        /// </summary>
        /// <param name="viewModel">The CreditScreen instance to initialize.</param>
        public virtual void InitializeCreditScreen(CreditScreenViewModel viewModel)
        {

            this.CreditScreenViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Base cleanup runs first, then the item leaves the manager, using the same cast as
            // Initialize.
            CreditScreenViewModelManager.Remove(((CreditScreenViewModel)(viewModel)));
        }
    }
}
