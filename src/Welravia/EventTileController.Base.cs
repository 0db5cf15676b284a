/*
 * Keeps a record of every event-tile view model this controller initializes. Initialize casts the
 * incoming view model and adds it to the manager injected under the name EventTile.
 * DisposingViewModel removes it again after the base disposal has run. New tiles are created with
 * a fresh GUID string as their identifier.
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
    public partial class EventTileControllerBase : BaseEventTileController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager<EventTileViewModel> _EventTileViewModelManager;
    
        public EventTileControllerBase() : base()
        {
        }
        /// <summary>
        /// Injected by name. EventTileViewModels and the add and remove calls below all need it set
        /// before they run.
        /// </summary>
        [uFrame.IOC.Inject("EventTile")]
        public uFrame.MVVM.ViewModels.IViewModelManager<EventTileViewModel> EventTileViewModelManager
        {
            get { return _EventTileViewModelManager; }
            set { _EventTileViewModelManager = value; }
        }
        
        public System.Collections.Generic.IEnumerable<EventTileViewModel> EventTileViewModels
        {
            get { return EventTileViewModelManager.ViewModels; }
        }
        public override void Setup()
        {
            base.Setup();
    
                    }
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeEventTile(((EventTileViewModel)(viewModel)));
        }
        
        public virtual EventTileViewModel CreateEventTile()
        {
            // Create is given a new GUID string, so each call yields a tile with its own
            // identifier. The result is cast to EventTileViewModel.
            return ((EventTileViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        
        public override ViewModel CreateEmpty()
        {
            // Builds an empty view model wired to the controller's EventAggregator.
            return new EventTileViewModel(EventAggregator);
        }
        
        public virtual void InitializeEventTile(EventTileViewModel viewModel)
        {
            EventTileViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.EventTileViewModelManager.Remove(viewModel);
        }
        
    }
}
