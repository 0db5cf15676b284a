/*
 * Manages FindPasswordMinigameUIViewModel instances for a popup controller. Each view model is
 * added to an injected, named manager when initialized and removed when disposed, so
 * FindPasswordMinigameUIViewModels lists the live ones. New view models are created through the
 * base Create with a GUID identifier.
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
    public class FindPasswordMinigameUIControllerBase : BasePopupUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<FindPasswordMinigameUIViewModel> _FindPasswordMinigameUIViewModelManager;

        public FindPasswordMinigameUIControllerBase()
        {
        }

        /// <summary>
        /// The container fills this under the name FindPasswordMinigameUI. Every registry operation
        /// below needs it set.
        /// </summary>
        [uFrame.IOC.Inject("FindPasswordMinigameUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<FindPasswordMinigameUIViewModel> FindPasswordMinigameUIViewModelManager
        {
            get
            {
                return _FindPasswordMinigameUIViewModelManager;
            }
            set
            {
                _FindPasswordMinigameUIViewModelManager = value;
            }
        }

        public IEnumerable<FindPasswordMinigameUIViewModel> FindPasswordMinigameUIViewModels
        {
            get
            {
                return FindPasswordMinigameUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        /// <summary>
        /// Runs the popup base initialization first. A mismatched view model type reaches the typed
        /// step as null.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeFindPasswordMinigameUI(viewModel as FindPasswordMinigameUIViewModel);
        }

        /// <summary>
        /// A new GUID string is used as the identifier each time. The as-cast yields null if Create
        /// returns another type.
        /// </summary>
        public virtual FindPasswordMinigameUIViewModel CreateFindPasswordMinigameUI()
        {
            return Create(Guid.NewGuid().ToString()) as FindPasswordMinigameUIViewModel;
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Generated Factory Method
            return new FindPasswordMinigameUIViewModel(EventAggregator);
        }

        /// <summary>
        /// No commands to bind, so the view model is simply registered.
        /// </summary>
        public virtual void InitializeFindPasswordMinigameUI(FindPasswordMinigameUIViewModel viewModel)
        {

            // add item to collection
            FindPasswordMinigameUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Removes the view model from the manager once base disposal has run.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            FindPasswordMinigameUIViewModelManager.Remove(viewModel);
        }
    }
}
