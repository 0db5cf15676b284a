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
    public class BasePortalControllerBase : BaseObjectController {
        
        private IViewModelManager<BasePortalViewModel> _BasePortalViewModelManager;
        
        public BasePortalControllerBase() {
        }
        //ViewModel Manager for BasePortal
        /// <summary>
        /// ViewModel Manager for BasePortal
        /// </summary>
        [uFrame.IOC.Inject("BasePortal")]
        public IViewModelManager<BasePortalViewModel> BasePortalViewModelManager {
            get {
                return _BasePortalViewModelManager;
            }
            set {
                _BasePortalViewModelManager = value;
            }
        }
        //Shortcut property for BasePortal View Models
        /// <summary>
        /// Shortcut property for BasePortal View Models
        /// </summary>
        public System.Collections.Generic.IEnumerable<BasePortalViewModel> BasePortalViewModels {
            // Throws if the manager named "BasePortal" has not been injected yet.
            get {
                return BasePortalViewModelManager.ViewModels;
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            // The cast throws if a model of any other type arrives here.
            this.InitializeBasePortal(((BasePortalViewModel)(viewModel)));
        }
        //Create a new BasePortal ViewModel
        /// <summary>
        /// Create a new BasePortal ViewModel
        /// </summary>
        /// <returns></returns>
        public virtual BasePortalViewModel CreateBasePortal() {
            // A new GUID is used as the identifier, so each call produces a distinct model.
            return ((BasePortalViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override ViewModel CreateEmpty() {
            return new BasePortalViewModel(this.EventAggregator);
        }
        //Called before initializing a BasePortal ViewModel
        /// <summary>
        /// Called before initializing a BasePortal ViewModel
        /// </summary>
        public virtual void InitializeBasePortal(BasePortalViewModel viewModel) {
            // The command action is wired before the model is registered, so SetupNextLevel
            // commands reach the virtual SetupNextLevel.
            viewModel.SetupNextLevel.Action = SetupNextLevelHandler;
            this.BasePortalViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Removal here pairs with the Add in InitializeBasePortal.
            this.BasePortalViewModelManager.Remove(viewModel);
        }
        //Called when this controller is requested to execute the command: SetupNextLevel
        /// <summary>
        /// Called when this controller is requested to execute the command: SetupNextLevel
        /// </summary>
        public virtual void SetupNextLevel(BasePortalViewModel viewModel) {
        }
        //Executes when the SetupNextLevel command is received
        /// <summary>
        /// Executes when the SetupNextLevel command is received
        /// </summary>
        public virtual void SetupNextLevelHandler(SetupNextLevelCommand command) {
            // A Sender that is not a BasePortalViewModel arrives as null.
            this.SetupNextLevel(command.Sender as BasePortalViewModel);
        }
    }
}
