using System;
using System.Collections;
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.IOC;
using UniRx;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;

using UnityEngine;

namespace Welravia {
    public class BaseNPCControllerBase : BaseCharacterController {
        
        /// <summary>
        /// Backing field for the injected manager; null until injection.
        /// </summary>
        private IViewModelManager<BaseNPCViewModel> _BaseNPCViewModelManager;
        
        public BaseNPCControllerBase() {
        }
        //ViewModel Manager for BaseNPC
        /// <summary>
        /// ViewModel Manager for BaseNPC
        /// </summary>
        [uFrame.IOC.Inject("BaseNPC")]
        public IViewModelManager<BaseNPCViewModel> BaseNPCViewModelManager {
            get {
                return _BaseNPCViewModelManager;
            }
            set {
                _BaseNPCViewModelManager = value;
            }
        }
        //Shortcut property for BaseNPC View Models
        /// <summary>
        /// Shortcut property for BaseNPC View Models
        /// </summary>
        public System.Collections.Generic.IEnumerable<BaseNPCViewModel> BaseNPCViewModels {
            get {
                // Throws if the "BaseNPC" manager was not injected.
                return BaseNPCViewModelManager.ViewModels;
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            // Base initialization runs first, then the NPC is registered. The cast assumes a view
            // model made by CreateEmpty.
            this.InitializeBaseNPC(((BaseNPCViewModel)(viewModel)));
        }
        //Create a new BaseNPC ViewModel
        /// <summary>
        /// Create a new BaseNPC ViewModel
        /// </summary>
        /// <returns></returns>
        public virtual BaseNPCViewModel CreateBaseNPC() {
            // A new GUID identifier per call, so each created NPC view model is uniquely keyed.
            return ((BaseNPCViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override ViewModel CreateEmpty() {
            return new BaseNPCViewModel(this.EventAggregator);
        }
        //Called before initializing a BaseNPC ViewModel
        /// <summary>
        /// Called before initializing a BaseNPC ViewModel
        /// </summary>
        public virtual void InitializeBaseNPC(BaseNPCViewModel viewModel) {
            // Registration that makes the NPC appear in BaseNPCViewModels.
            this.BaseNPCViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Undoes the Add in InitializeBaseNPC. Without it, disposed NPCs stay in
            // BaseNPCViewModels.
            this.BaseNPCViewModelManager.Remove(viewModel);
        }
    }
}
