/*
 * Controls the achievement popup screen. It registers each AchievementUIViewModel with an injected
 * manager and binds the view model's five commands to handler methods. Each handler casts the
 * command's Sender back to AchievementUIViewModel and forwards it to a virtual method that does
 * nothing here, so real behaviour comes from overriding those methods. The unlock and lock paths
 * also forward the command object; load, reset and restore pass only the view model. The class
 * derives from BasePopupUIController, whose Setup, Initialize and DisposingViewModel are called
 * before this class's own steps.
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
    public class AchievementUIControllerBase : BasePopupUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<AchievementUIViewModel> _AchievementUIViewModelManager;

        public AchievementUIControllerBase()
        {
        }

        /// <summary>
        /// Injected under the name AchievementUI. Initialize, DisposingViewModel and
        /// AchievementUIViewModels all depend on it being set.
        /// </summary>
        [uFrame.IOC.Inject("AchievementUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<AchievementUIViewModel> AchievementUIViewModelManager
        {
            get
            {
                return _AchievementUIViewModelManager;
            }
            set
            {
                _AchievementUIViewModelManager = value;
            }
        }

        public IEnumerable<AchievementUIViewModel> AchievementUIViewModels
        {
            get
            {
                return AchievementUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        /// <summary>
        /// Calls base.Initialize before the typed step that binds commands and registers the view
        /// model. A view model of another type reaches that step as null.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeAchievementUI(viewModel as AchievementUIViewModel);
        }

        public virtual AchievementUIViewModel CreateAchievementUI()
        {
            return Create(Guid.NewGuid().ToString()) as AchievementUIViewModel;
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Generated Factory Method
            return new AchievementUIViewModel(EventAggregator);
        }

        /// <summary>
        /// Once a command's Action is assigned, executing that command on the view model calls the
        /// matching handler below. The view model is added to the manager only after all five
        /// commands are bound.
        /// </summary>
        public virtual void InitializeAchievementUI(AchievementUIViewModel viewModel)
        {
            // Commands
            viewModel.LoadAchievementItems.Action = LoadAchievementItemsHandler;

            viewModel.ResetAchievementItems.Action = ResetAchievementItemsHandler;

            viewModel.UnlockWelraviaAchievement.Action = UnlockWelraviaAchievementHandler; 	    

            viewModel.LockWelraviaAchievement.Action = LockWelraviaAchievementHandler; 	    

            viewModel.RestoreAchievementItem.Action = RestoreAchievementItemHandler;
            // add item to collection
            AchievementUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Runs base disposal, then removes the view model from the manager so
        /// AchievementUIViewModels stops returning it.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            AchievementUIViewModelManager.Remove(viewModel);
        }

        public virtual void LoadAchievementItems(AchievementUIViewModel viewModel)
        {
            // Use this to implement the LoadAchievementItems
        }

        public virtual void ResetAchievementItems(AchievementUIViewModel viewModel)
        {
            // Use this to implement the ResetAchievementItems
        }

        public virtual void RestoreAchievementItem(AchievementUIViewModel viewModel)
        {
            // Use this to implement the RestoreAchievementItem
        }

        /// <summary>
        /// Sender is the view model that executed the command. If it is not an
        /// AchievementUIViewModel, the cast passes null to the hook.
        /// </summary>
        public virtual void LoadAchievementItemsHandler(LoadAchievementItemsCommand command)
        {
            LoadAchievementItems(command.Sender as AchievementUIViewModel);
        }

        public virtual void ResetAchievementItemsHandler(ResetAchievementItemsCommand command)
        {
            ResetAchievementItems(command.Sender as AchievementUIViewModel);
        }

        /// <summary>
        /// Unlike the load, reset and restore handlers, this one and the lock handler pass the
        /// whole command along, so an override can read its data.
        /// </summary>
        public virtual void UnlockWelraviaAchievementHandler(UnlockWelraviaAchievementCommand command)
        {
            UnlockWelraviaAchievement(command.Sender as AchievementUIViewModel, command);
        }

        public virtual void LockWelraviaAchievementHandler(LockWelraviaAchievementCommand command)
        {
            LockWelraviaAchievement(command.Sender as AchievementUIViewModel, command);
        }

        public virtual void RestoreAchievementItemHandler(RestoreAchievementItemCommand command)
        {
            RestoreAchievementItem(command.Sender as AchievementUIViewModel);
        }

        /// <summary>
        /// Empty hooks for the unlock and lock commands. They receive both the sending view model
        /// and the command that triggered them.
        /// </summary>
        public virtual void UnlockWelraviaAchievement(AchievementUIViewModel viewModel, UnlockWelraviaAchievementCommand arg)
        {
        }
        public virtual void LockWelraviaAchievement(AchievementUIViewModel viewModel, LockWelraviaAchievementCommand arg)
        {
        }
    }
}
