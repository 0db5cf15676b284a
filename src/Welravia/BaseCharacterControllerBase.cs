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
    /// Controller for BaseCharacter view models. Each one stays registered in the injected manager
    /// from Initialize until DisposingViewModel.
    /// </summary>
    public class BaseCharacterControllerBase : BaseObjectController {
        
        private IViewModelManager<BaseCharacterViewModel> _BaseCharacterViewModelManager;
        
        public BaseCharacterControllerBase() {
        }
        //ViewModel Manager for BaseCharacter
        /// <summary>
        /// ViewModel Manager for BaseCharacter
        /// </summary>
        [uFrame.IOC.Inject("BaseCharacter")]
        public IViewModelManager<BaseCharacterViewModel> BaseCharacterViewModelManager {
            get {
                return _BaseCharacterViewModelManager;
            }
            set {
                _BaseCharacterViewModelManager = value;
            }
        }
        //Shortcut property for BaseCharacter View Models
        /// <summary>
        /// Shortcut property for BaseCharacter View Models
        /// </summary>
        public System.Collections.Generic.IEnumerable<BaseCharacterViewModel> BaseCharacterViewModels {
            get {
                return BaseCharacterViewModelManager.ViewModels;
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException for any view model that is not a
            // BaseCharacterViewModel.
            this.InitializeBaseCharacter(((BaseCharacterViewModel)(viewModel)));
        }
        //Create a new BaseCharacter ViewModel
        /// <summary>
        /// Create a new BaseCharacter ViewModel
        /// </summary>
        /// <returns></returns>
        public virtual BaseCharacterViewModel CreateBaseCharacter() {
            // A new GUID string is the identifier, so every call creates a separate view model.
            return ((BaseCharacterViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override ViewModel CreateEmpty() {
            return new BaseCharacterViewModel(this.EventAggregator);
        }
        //Called before initializing a BaseCharacter ViewModel
        /// <summary>
        /// Called before initializing a BaseCharacter ViewModel
        /// </summary>
        public virtual void InitializeBaseCharacter(BaseCharacterViewModel viewModel) {
            this.BaseCharacterViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Without this removal, the manager would keep disposed view models.
            this.BaseCharacterViewModelManager.Remove(viewModel);
        }
    }
}
