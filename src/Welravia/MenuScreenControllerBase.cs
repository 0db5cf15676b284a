/*
 * Connects menu-screen view models to overridable selection methods. The container injects the
 * "MenuScreen" manager. Initialize first runs the inherited sub-main-menu initialization, then
 * binds each of the view model's three commands (continue, new game, credit) to a handler and adds
 * the model to the manager, and DisposingViewModel removes it after base cleanup. Each handler
 * casts the command's sender back to a MenuScreenViewModel and forwards it to a matching virtual
 * method that does nothing here, leaving the behavior to a subclass.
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
    /// This class provides the Logic for MenuScreenController.
    /// </summary>
    public class MenuScreenControllerBase : SubMainMenuScreenController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager<MenuScreenViewModel> _MenuScreenViewModelManager;

        [uFrame.IOC.Inject("MenuScreen")]
        public uFrame.MVVM.ViewModels.IViewModelManager<MenuScreenViewModel> MenuScreenViewModelManager
        {
            get
            {
                return _MenuScreenViewModelManager;
            }
            set
            {
                _MenuScreenViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<MenuScreenViewModel> MenuScreenViewModels
        {
            get
            {
                return MenuScreenViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
            
        }

        /// <summary>
        /// MenuScreenViewModel
        /// 
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException for any view model that is not a
            // MenuScreenViewModel.
            this.InitializeMenuScreen(((MenuScreenViewModel)(viewModel)));
        }
        
        public virtual MenuScreenViewModel CreateMenuScreen()
        {
            // A new GUID string serves as the identifier, so repeated calls do not share one.
            return ((MenuScreenViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new MenuScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Initializes the instance of MenuScreen. This method is available for overriding, and is invoked when this MenuScreen gets created.
        /// </summary>
        /// <param name="viewModel">The MenuScreen instance to initialize.</param>
        public virtual void InitializeMenuScreen(MenuScreenViewModel viewModel)
        {
            // Assigning these actions is what routes each command executed on the view model to
            // the handlers below; the model joins the manager only after the bindings are in
            // place.
            viewModel.SelectContinue.Action = SelectContinueHandler;
            viewModel.SelectNewGame.Action = SelectNewGameHandler;
            viewModel.SelectCredit.Action = SelectCreditHandler;
            this.MenuScreenViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            MenuScreenViewModelManager.Remove(((MenuScreenViewModel)(viewModel)));
        }

        /// <summary>
        /// Commands handling for SelectContinue 
        /// </summary>
        public virtual void SelectContinueHandler(SelectContinueCommand command)
        {
            // If the sender is not a MenuScreenViewModel, the as-cast passes null to
            // SelectContinue; the same holds for the other two handlers.
            SelectContinue(command.Sender as MenuScreenViewModel);
        }

        /// <summary>
        /// Commands handling for SelectNewGame 
        /// </summary>
        public virtual void SelectNewGameHandler(SelectNewGameCommand command)
        {
            SelectNewGame(command.Sender as MenuScreenViewModel);
        }

        /// <summary>
        /// Commands handling for SelectCredit 
        /// </summary>
        public virtual void SelectCreditHandler(SelectCreditCommand command)
        {
            SelectCredit(command.Sender as MenuScreenViewModel);
        }

        /// <summary>
        /// The three Select methods are empty hooks; MenuScreenController overrides each one.
        /// </summary>
        public virtual void SelectContinue(MenuScreenViewModel viewModel)
        {

        }

        public virtual void SelectNewGame(MenuScreenViewModel viewModel)
        {

        }

        public virtual void SelectCredit(MenuScreenViewModel viewModel)
        {

        }
    }
}
