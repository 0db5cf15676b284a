/*
 * Tracks every item view model this controller initializes. Initialize casts the view model and
 * adds it to the manager injected under the name Item. DisposingViewModel removes it once the base
 * disposal is done. CreateItem gives each new item a fresh GUID string as its identifier.
 */
using UniRx;
using UnityEngine;
using uFrame.Kernel;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using uFrame.MVVM.Services;
using System.Xml.Serialization;
using System.Collections;


namespace  Welravia
{
    public partial class ItemControllerBase : BaseItemController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager<ItemViewModel> _ItemViewModelManager;
    
        public ItemControllerBase() : base()
        {
        }
        /// <summary>
        /// Filled by named injection. ItemViewModels and the add and remove calls depend on it
        /// being set first.
        /// </summary>
        [uFrame.IOC.Inject("Item")]
        public uFrame.MVVM.ViewModels.IViewModelManager<ItemViewModel> ItemViewModelManager
        {
            get { return _ItemViewModelManager; }
            set { _ItemViewModelManager = value; }
        }
        
        public System.Collections.Generic.IEnumerable<ItemViewModel> ItemViewModels
        {
            get { return ItemViewModelManager.ViewModels; }
        }
        public override void Setup()
        {
            base.Setup();
    
                    }
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeItem(((ItemViewModel)(viewModel)));
        }
        
        public virtual ItemViewModel CreateItem()
        {
            // The new GUID string keeps identifiers distinct between calls; the created view model
            // is cast to ItemViewModel.
            return ((ItemViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        
        public override ViewModel CreateEmpty()
        {
            // Returns a blank view model tied to the controller's EventAggregator.
            return new ItemViewModel(EventAggregator);
        }
        
        public virtual void InitializeItem(ItemViewModel viewModel)
        {
            ItemViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.ItemViewModelManager.Remove(viewModel);
        }
        
    }
}
