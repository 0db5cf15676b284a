/*
 * Keeps the set of live sub-main-menu view models for the controllers that derive from it, such as
 * the credit and menu screen controllers. The container injects a manager named
 * "SubMainMenuScreen". Initialize runs the inherited base-UI initialization, then casts the model
 * and adds it to that manager, and DisposingViewModel removes it. Because derived controllers call
 * base.Initialize, their view models also pass through here and are added to this manager as well
 * as to their own.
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
    /// This class provides the Logic for SubMainMenuScreenController.
    /// </summary>
    public class SubMainMenuScreenControllerBase : BaseUIController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager<SubMainMenuScreenViewModel> _SubMainMenuScreenViewModelManager;

        [uFrame.IOC.Inject("SubMainMenuScreen")]
        public uFrame.MVVM.ViewModels.IViewModelManager<SubMainMenuScreenViewModel> SubMainMenuScreenViewModelManager
        {
            get
            {
                return _SubMainMenuScreenViewModelManager;
            }
            set
            {
                _SubMainMenuScreenViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<SubMainMenuScreenViewModel> SubMainMenuScreenViewModels
        {
            get
            {
                return SubMainMenuScreenViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
            
        }

        /// <summary>
        /// SubMainMenuScreenViewModel
        /// 
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast requires every view model reaching this controller, including those of
            // derived controllers, to be a SubMainMenuScreenViewModel.
            this.InitializeSubMainMenuScreen(((SubMainMenuScreenViewModel)(viewModel)));
        }
        
        public virtual SubMainMenuScreenViewModel CreateSubMainMenuScreen()
        {
            return ((SubMainMenuScreenViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new SubMainMenuScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Initializes the instance of SubMainMenuScreen. This method is available for overriding, and is invoked when this SubMainMenuScreen gets created.
        /// </summary>
        /// <param name="viewModel">The SubMainMenuScreen instance to initialize.</param>
        public virtual void InitializeSubMainMenuScreen(SubMainMenuScreenViewModel viewModel)
        {

            this.SubMainMenuScreenViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal mirrors the add in InitializeSubMainMenuScreen and uses the same cast.
            SubMainMenuScreenViewModelManager.Remove(((SubMainMenuScreenViewModel)(viewModel)));
        }
    }
}
