/*
 * Wires the main-menu root view model to its controller logic. The container injects a manager and
 * a root instance, both under the name "MainMenuRoot". Initialize casts each view model, points
 * its RequestMainMenuScreen command at RequestMainMenuScreenHandler and registers it with the
 * manager, while DisposingViewModel removes it. Executing that command reaches the handler, which
 * unpacks the sender and the requested Type and calls the overridable RequestMainMenuScreen, which
 * is empty here, so the screen switch itself belongs to a subclass.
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
    /// This class provides the Logic for MainMenuRootController.
    /// </summary>
    public class MainMenuRootControllerBase : uFrame.MVVM.Controller
    {
        private uFrame.MVVM.ViewModels.IViewModelManager<MainMenuRootViewModel> _MainMenuRootViewModelManager;
        private MainMenuRootViewModel _MainMenuRoot;

        [uFrame.IOC.Inject("MainMenuRoot")]
        public uFrame.MVVM.ViewModels.IViewModelManager<MainMenuRootViewModel> MainMenuRootViewModelManager
        {
            get
            {
                return _MainMenuRootViewModelManager;
            }
            set
            {
                _MainMenuRootViewModelManager = value;
            }
        }

        /// <summary>
        /// Injected under the same "MainMenuRoot" name as the manager, but as a single view model;
        /// the system loader registers that instance under this name.
        /// </summary>
        [uFrame.IOC.Inject("MainMenuRoot")]
        public MainMenuRootViewModel MainMenuRoot
        {
            get
            {
                return _MainMenuRoot;
            }
            set
            {
                _MainMenuRoot = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<MainMenuRootViewModel> MainMenuRootViewModels
        {
            get
            {
                return MainMenuRootViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
            
        }

        /// <summary>
        /// MainMenuRootViewModel
        /// 
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeMainMenuRoot(((MainMenuRootViewModel)(viewModel)));
        }
        
        public virtual MainMenuRootViewModel CreateMainMenuRoot()
        {
            // A new GUID string gives each created root a distinct identifier.
            return ((MainMenuRootViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new MainMenuRootViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Initializes the instance of MainMenuRoot. This method is available for overriding, and is invoked when this MainMenuRoot gets created.
        /// </summary>
        /// <param name="viewModel">The MainMenuRoot instance to initialize.</param>
        public virtual void InitializeMainMenuRoot(MainMenuRootViewModel viewModel)
        {
            // The command's Action is what routes its execution on the view model to this
            // controller's handler.
            viewModel.RequestMainMenuScreen.Action = RequestMainMenuScreenHandler;
            this.MainMenuRootViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            MainMenuRootViewModelManager.Remove(((MainMenuRootViewModel)(viewModel)));
        }

        /// <summary>
        /// Commands handling for RequestMainMenuScreen 
        /// </summary>
        public virtual void RequestMainMenuScreenHandler(RequestMainMenuScreenCommand command)
        {
            // A sender that is not a MainMenuRootViewModel becomes null through the as-cast and is
            // passed on as null; the Type argument goes through unchanged.
            RequestMainMenuScreen(command.Sender as MainMenuRootViewModel, command.Argument);
        }

        public virtual void RequestMainMenuScreen(MainMenuRootViewModel viewModel, System.Type arg)
        {

        }
    }
}
