/*
 * Controls the in-game HUD. Each GameHUDUIViewModel has its single ShowDirectly command bound to a
 * handler and is then registered with an injected, named manager, which DisposingViewModel clears
 * again. The handler recovers the view model from the command's Sender and calls an overridable
 * ShowDirectly hook that is empty here.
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
    public class GameHUDUIControllerBase : BaseUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<GameHUDUIViewModel> _GameHUDUIViewModelManager;

        public GameHUDUIControllerBase()
        {
        }

        /// <summary>
        /// Injected under the name GameHUDUI. It must be set before Initialize, DisposingViewModel
        /// or GameHUDUIViewModels run.
        /// </summary>
        [uFrame.IOC.Inject("GameHUDUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<GameHUDUIViewModel> GameHUDUIViewModelManager
        {
            get
            {
                return _GameHUDUIViewModelManager;
            }
            set
            {
                _GameHUDUIViewModelManager = value;
            }
        }

        public IEnumerable<GameHUDUIViewModel> GameHUDUIViewModels
        {
            get
            {
                return GameHUDUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeGameHUDUI(viewModel as GameHUDUIViewModel);
        }

        public virtual GameHUDUIViewModel CreateGameHUDUI()
        {
            return Create(Guid.NewGuid().ToString()) as GameHUDUIViewModel;
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Generated Factory Method
            return new GameHUDUIViewModel(EventAggregator);
        }

        /// <summary>
        /// Once the command's Action is assigned, executing ShowDirectly on the view model reaches
        /// ShowDirectlyHandler. Registration follows the binding.
        /// </summary>
        public virtual void InitializeGameHUDUI(GameHUDUIViewModel viewModel)
        {
            // Commands
            viewModel.ShowDirectly.Action = ShowDirectlyHandler;
            // add item to collection
            GameHUDUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Base disposal first, then removal, so the disposed view model drops out of
        /// GameHUDUIViewModels.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            GameHUDUIViewModelManager.Remove(viewModel);
        }

        public virtual void ShowDirectly(GameHUDUIViewModel viewModel)
        {
            // Use this to implement the ShowDirectly
        }

        /// <summary>
        /// Sender is cast back to GameHUDUIViewModel; any other sender type reaches ShowDirectly as
        /// null. The command's own data is not forwarded.
        /// </summary>
        public virtual void ShowDirectlyHandler(ShowDirectlyCommand command)
        {
            ShowDirectly(command.Sender as GameHUDUIViewModel);
        }
    }
}
