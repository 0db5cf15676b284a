/*
 * Keeps track of every NPC view model this controller initializes. Initialize casts the view model
 * and adds it to the manager injected under the name NPC. DisposingViewModel removes it after the
 * base disposal runs. CreateNPC hands out a fresh GUID string as each new NPC's identifier.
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
    public partial class NPCControllerBase : BaseNPCController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager<NPCViewModel> _NPCViewModelManager;
    
        public NPCControllerBase() : base()
        {
        }
        /// <summary>
        /// Set by named injection. NPCViewModels and the add and remove calls fail without it.
        /// </summary>
        [uFrame.IOC.Inject("NPC")]
        public uFrame.MVVM.ViewModels.IViewModelManager<NPCViewModel> NPCViewModelManager
        {
            get { return _NPCViewModelManager; }
            set { _NPCViewModelManager = value; }
        }
        
        public System.Collections.Generic.IEnumerable<NPCViewModel> NPCViewModels
        {
            get { return NPCViewModelManager.ViewModels; }
        }
        public override void Setup()
        {
            base.Setup();
    
                    }
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeNPC(((NPCViewModel)(viewModel)));
        }
        
        public virtual NPCViewModel CreateNPC()
        {
            // A new GUID string per call keeps the identifiers distinct; the result is cast to
            // NPCViewModel.
            return ((NPCViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        
        public override ViewModel CreateEmpty()
        {
            // Produces an empty view model linked to the controller's EventAggregator.
            return new NPCViewModel(EventAggregator);
        }
        
        public virtual void InitializeNPC(NPCViewModel viewModel)
        {
            NPCViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.NPCViewModelManager.Remove(viewModel);
        }
        
    }
}
