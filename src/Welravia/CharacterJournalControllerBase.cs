/*
 * Controls the character journal screen. It binds three commands on each CharacterJournalViewModel
 * to handlers and then records the view model in an injected manager, which DisposingViewModel
 * later clears. Every handler recovers the view model from the command's Sender and calls a
 * virtual hook that is empty here. Only the unlock-info path also forwards the command itself. The
 * class builds on BaseUIController, whose lifecycle methods run before this class's own steps.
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
    public class CharacterJournalControllerBase : BaseUIController
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<CharacterJournalViewModel> _CharacterJournalViewModelManager;

        public CharacterJournalControllerBase()
        {
        }

        /// <summary>
        /// Resolved by the container under the name CharacterJournal. It must be present before any
        /// view model is initialized or disposed.
        /// </summary>
        [uFrame.IOC.Inject("CharacterJournal")]
        public uFrame.MVVM.ViewModels.IViewModelManager<CharacterJournalViewModel> CharacterJournalViewModelManager
        {
            get
            {
                return _CharacterJournalViewModelManager;
            }
            set
            {
                _CharacterJournalViewModelManager = value;
            }
        }

        public IEnumerable<CharacterJournalViewModel> CharacterJournalViewModels
        {
            get
            {
                return CharacterJournalViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        /// <summary>
        /// Runs base initialization first. The as-cast yields null for anything that is not a
        /// CharacterJournalViewModel.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeCharacterJournal(viewModel as CharacterJournalViewModel);
        }

        public virtual CharacterJournalViewModel CreateCharacterJournal()
        {
            return Create(Guid.NewGuid().ToString()) as CharacterJournalViewModel;
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Generated Factory Method
            return new CharacterJournalViewModel(EventAggregator);
        }

        /// <summary>
        /// Assigning Action routes each command's execution to its handler. Registration with the
        /// manager comes last, after all three commands are bound.
        /// </summary>
        public virtual void InitializeCharacterJournal(CharacterJournalViewModel viewModel)
        {
            // Commands
            viewModel.LoadCharacterJournalItems.Action = LoadCharacterJournalItemsHandler;

            viewModel.UnlockCharacterJournalItemInfo.Action = UnlockCharacterJournalItemInfoHandler; 	    

            viewModel.RestoreCharacterJournal.Action = RestoreCharacterJournalHandler;
            // add item to collection
            CharacterJournalViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Reverses the registration from InitializeCharacterJournal after the base class has
        /// handled disposal.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            CharacterJournalViewModelManager.Remove(viewModel);
        }

        public virtual void LoadCharacterJournalItems(CharacterJournalViewModel viewModel)
        {
            // Use this to implement the LoadCharacterJournalItems
        }

        public virtual void RestoreCharacterJournal(CharacterJournalViewModel viewModel)
        {
            // Use this to implement the RestoreCharacterJournal
        }

        /// <summary>
        /// Casts Sender back to CharacterJournalViewModel; any other sender type arrives at the
        /// hook as null.
        /// </summary>
        public virtual void LoadCharacterJournalItemsHandler(LoadCharacterJournalItemsCommand command)
        {
            LoadCharacterJournalItems(command.Sender as CharacterJournalViewModel);
        }

        /// <summary>
        /// Forwards both the view model and the command, so an override can use the command's own
        /// data.
        /// </summary>
        public virtual void UnlockCharacterJournalItemInfoHandler(UnlockCharacterJournalItemInfoCommand command)
        {
            UnlockCharacterJournalItemInfo(command.Sender as CharacterJournalViewModel, command);
        }

        public virtual void RestoreCharacterJournalHandler(RestoreCharacterJournalCommand command)
        {
            RestoreCharacterJournal(command.Sender as CharacterJournalViewModel);
        }

        /// <summary>
        /// Empty hook for the unlock-info command. It receives the sending view model and the
        /// command.
        /// </summary>
        public virtual void UnlockCharacterJournalItemInfo(CharacterJournalViewModel viewModel, UnlockCharacterJournalItemInfoCommand arg)
        {
        }
    }
}
