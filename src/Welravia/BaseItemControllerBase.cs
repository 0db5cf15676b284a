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
    public class BaseItemControllerBase : BaseObjectController {
        
        /// <summary>
        /// Stays null until the "BaseItem" injection runs, so the shortcut property and the Add and
        /// Remove calls depend on injection happening first.
        /// </summary>
        private IViewModelManager<BaseItemViewModel> _BaseItemViewModelManager;
        
        public BaseItemControllerBase() {
        }
        //ViewModel Manager for BaseItem
        /// <summary>
        /// ViewModel Manager for BaseItem
        /// </summary>
        [uFrame.IOC.Inject("BaseItem")]
        public IViewModelManager<BaseItemViewModel> BaseItemViewModelManager {
            get {
                return _BaseItemViewModelManager;
            }
            set {
                _BaseItemViewModelManager = value;
            }
        }
        //Shortcut property for BaseItem View Models
        /// <summary>
        /// Shortcut property for BaseItem View Models
        /// </summary>
        public System.Collections.Generic.IEnumerable<BaseItemViewModel> BaseItemViewModels {
            get {
                // Reads the manager's collection directly, so it throws if the manager was never
                // injected.
                return BaseItemViewModelManager.ViewModels;
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel) {
            // Base initialization runs first. The cast then throws if a view model of another type
            // arrives, and the item is registered with the manager.
            base.Initialize(viewModel);
            this.InitializeBaseItem(((BaseItemViewModel)(viewModel)));
        }
        //Create a new BaseItem ViewModel
        /// <summary>
        /// Create a new BaseItem ViewModel
        /// </summary>
        /// <returns></returns>
        public virtual BaseItemViewModel CreateBaseItem() {
            // Each new item gets a fresh GUID string as its identifier, so two calls never share
            // one.
            return ((BaseItemViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override ViewModel CreateEmpty() {
            return new BaseItemViewModel(this.EventAggregator);
        }
        //Called before initializing a BaseItem ViewModel
        /// <summary>
        /// Called before initializing a BaseItem ViewModel
        /// </summary>
        public virtual void InitializeBaseItem(BaseItemViewModel viewModel) {
            this.BaseItemViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel) {
            // The base disposal runs before the item leaves the manager's collection.
            base.DisposingViewModel(viewModel);
            this.BaseItemViewModelManager.Remove(viewModel);
        }
    }
}
