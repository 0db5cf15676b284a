/*
 * Keeps a registry of AchievementItemViewModel instances. The container injects a named view model
 * manager; Initialize adds each new item to it and DisposingViewModel removes it again, so
 * AchievementItemViewModels lists only the items that are still alive. New items come from the
 * base Create, called with a fresh GUID identifier.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Kernel;
using uFrame.IOC;

namespace Welravia
{
    public class AchievementItemControllerBase : uFrame.MVVM.Controller
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<AchievementItemViewModel> _AchievementItemViewModelManager;
        
        private CloudServiceUIViewModel _CloudServiceUI;

        public AchievementItemControllerBase()
        {
        }

        /// <summary>
        /// The container fills this under the name AchievementItem. It must be set before
        /// Initialize, DisposingViewModel or AchievementItemViewModels run, since each of them
        /// dereferences it.
        /// </summary>
        [uFrame.IOC.Inject("AchievementItem")]
        public uFrame.MVVM.ViewModels.IViewModelManager<AchievementItemViewModel> AchievementItemViewModelManager
        {
            get
            {
                return _AchievementItemViewModelManager;
            }
            set
            {
                _AchievementItemViewModelManager = value;
            }
        }

        /// <summary>
        /// The container resolves this under the name CloudServiceUI as a single
        /// CloudServiceUIViewModel instance.
        /// </summary>
        [uFrame.IOC.Inject("CloudServiceUI")]
        public CloudServiceUIViewModel CloudServiceUI
        {
            get
            {
                return _CloudServiceUI;
            }
            set
            {
                _CloudServiceUI = value;
            }
        }

        /// <summary>
        /// Reads the manager's collection on every access, so the result tracks each Add and Remove
        /// made by this controller.
        /// </summary>
        public IEnumerable<AchievementItemViewModel> AchievementItemViewModels
        {
            get
            {
                return AchievementItemViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        /// <summary>
        /// Base initialization runs before the typed step. If the view model is not an
        /// AchievementItemViewModel, the as-cast hands null to InitializeAchievementItem.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeAchievementItem(viewModel as AchievementItemViewModel);
        }

        /// <summary>
        /// Each call passes a new GUID string as the identifier, so every item gets its own. The
        /// as-cast returns null if the base Create yields another type.
        /// </summary>
        public virtual AchievementItemViewModel CreateAchievementItem()
        {
            return Create(Guid.NewGuid().ToString()) as AchievementItemViewModel;
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Generated Factory Method
            return new AchievementItemViewModel(EventAggregator);
        }

        public virtual void InitializeAchievementItem(AchievementItemViewModel viewModel)
        {

            // add item to collection
            AchievementItemViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Base disposal runs first, then the view model leaves the manager, undoing the Add made
        /// in InitializeAchievementItem.
        /// </summary>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            AchievementItemViewModelManager.Remove(viewModel);
        }
    }
}
