/*
 * Tracks CharacterJournalItemViewModel instances. Initialize adds each new item to an injected,
 * named manager and DisposingViewModel removes it, so CharacterJournalItemViewModels reflects the
 * live set. Creation uses the base Create with a new GUID identifier, and a
 * CloudServiceUIViewModel is also injected by name.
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
    public class CharacterJournalItemControllerBase : uFrame.MVVM.Controller
    {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<CharacterJournalItemViewModel> _CharacterJournalItemViewModelManager;
        
        private CloudServiceUIViewModel _CloudServiceUI;

        public CharacterJournalItemControllerBase()
        {
        }

        /// <summary>
        /// Injected under the name CharacterJournalItem. Initialize, DisposingViewModel and the
        /// enumeration property all dereference it.
        /// </summary>
        [uFrame.IOC.Inject("CharacterJournalItem")]
        public uFrame.MVVM.ViewModels.IViewModelManager<CharacterJournalItemViewModel> CharacterJournalItemViewModelManager
        {
            get
            {
                return _CharacterJournalItemViewModelManager;
            }
            set
            {
                _CharacterJournalItemViewModelManager = value;
            }
        }

        /// <summary>
        /// Filled by the container under the name CloudServiceUI as a single view model instance.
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

        public IEnumerable<CharacterJournalItemViewModel> CharacterJournalItemViewModels
        {
            get
            {
                return CharacterJournalItemViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        /// <summary>
        /// Base initialization runs first. A view model that is not a CharacterJournalItemViewModel
        /// reaches InitializeCharacterJournalItem as null.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeCharacterJournalItem(viewModel as CharacterJournalItemViewModel);
        }

        /// <summary>
        /// A fresh GUID string is the identifier on every call. The as-cast returns null if the
        /// base Create produces another type.
        /// </summary>
        public virtual CharacterJournalItemViewModel CreateCharacterJournalItem()
        {
            return Create(Guid.NewGuid().ToString()) as CharacterJournalItemViewModel;
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Generated Factory Method
            return new CharacterJournalItemViewModel(EventAggregator);
        }

        /// <summary>
        /// No commands to bind, so initialization only registers the item with the manager.
        /// </summary>
        public virtual void InitializeCharacterJournalItem(CharacterJournalItemViewModel viewModel)
        {

            // add item to collection
            CharacterJournalItemViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Base disposal, then removal from the manager, which keeps the manager in step with live
        /// items.
        /// </summary>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            CharacterJournalItemViewModelManager.Remove(viewModel);
        }
    }
}
