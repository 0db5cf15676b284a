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
    /// <summary>
    /// Keeps each initialized event tile in the manager injected under "BaseEventTile", so
    /// BaseEventTileViewModels lists only tiles that are still live.
    /// </summary>
    public class BaseEventTileControllerBase : BaseObjectController {
        
        private IViewModelManager<BaseEventTileViewModel> _BaseEventTileViewModelManager;
        
        public BaseEventTileControllerBase() {
        }
        //ViewModel Manager for BaseEventTile
        /// <summary>
        /// ViewModel Manager for BaseEventTile
        /// </summary>
        [uFrame.IOC.Inject("BaseEventTile")]
        public IViewModelManager<BaseEventTileViewModel> BaseEventTileViewModelManager {
            get {
                return _BaseEventTileViewModelManager;
            }
            set {
                _BaseEventTileViewModelManager = value;
            }
        }
        //Shortcut property for BaseEventTile View Models
        /// <summary>
        /// Shortcut property for BaseEventTile View Models
        /// </summary>
        public System.Collections.Generic.IEnumerable<BaseEventTileViewModel> BaseEventTileViewModels {
            get {
                // Reads the injected manager directly, so this throws if it is used before
                // injection sets the manager.
                return BaseEventTileViewModelManager.ViewModels;
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            // The cast assumes only BaseEventTileViewModel instances arrive here; any other view
            // model type throws InvalidCastException.
            this.InitializeBaseEventTile(((BaseEventTileViewModel)(viewModel)));
        }
        //Create a new BaseEventTile ViewModel
        /// <summary>
        /// Create a new BaseEventTile ViewModel
        /// </summary>
        /// <returns></returns>
        public virtual BaseEventTileViewModel CreateBaseEventTile() {
            // A new GUID string is used as the identifier, so each created tile gets its own.
            return ((BaseEventTileViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override ViewModel CreateEmpty() {
            return new BaseEventTileViewModel(this.EventAggregator);
        }
        //Called before initializing a BaseEventTile ViewModel
        /// <summary>
        /// Called before initializing a BaseEventTile ViewModel
        /// </summary>
        public virtual void InitializeBaseEventTile(BaseEventTileViewModel viewModel) {
            // Registration happens only here, so an override that skips the base call leaves the
            // tile out of BaseEventTileViewModels.
            this.BaseEventTileViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Pairs with the Add in InitializeBaseEventTile, so disposed tiles drop out of the
            // manager.
            this.BaseEventTileViewModelManager.Remove(viewModel);
        }
    }
}
