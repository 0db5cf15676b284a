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
    public class BaseObjectControllerBase : uFrame.MVVM.Controller {
        
        private IViewModelManager<BaseObjectViewModel> _BaseObjectViewModelManager;
        
        public BaseObjectControllerBase() {
        }
        //ViewModel Manager for BaseObject
        /// <summary>
        /// ViewModel Manager for BaseObject
        /// </summary>
        [uFrame.IOC.Inject("BaseObject")]
        public IViewModelManager<BaseObjectViewModel> BaseObjectViewModelManager {
            get {
                return _BaseObjectViewModelManager;
            }
            set {
                _BaseObjectViewModelManager = value;
            }
        }
        //Shortcut property for BaseObject View Models
        /// <summary>
        /// Shortcut property for BaseObject View Models
        /// </summary>
        public System.Collections.Generic.IEnumerable<BaseObjectViewModel> BaseObjectViewModels {
            get {
                // Throws if the manager was never injected.
                return BaseObjectViewModelManager.ViewModels;
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            // Runs after the base initialization, so every view model this controller initializes
            // gets its command handlers wired.
            this.InitializeBaseObject(((BaseObjectViewModel)(viewModel)));
        }
        //Create a new BaseObject ViewModel
        /// <summary>
        /// Create a new BaseObject ViewModel
        /// </summary>
        /// <returns></returns>
        public virtual BaseObjectViewModel CreateBaseObject() {
            // Each new view model gets a random GUID as its identifier.
            return ((BaseObjectViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override ViewModel CreateEmpty() {
            return new BaseObjectViewModel(this.EventAggregator);
        }
        //Called before initializing a BaseObject ViewModel
        /// <summary>
        /// Called before initializing a BaseObject ViewModel
        /// </summary>
        public virtual void InitializeBaseObject(BaseObjectViewModel viewModel) {
            // Commands sent through these streams on the view model run the handlers below. The
            // view model then joins the manager until DisposingViewModel removes it.
            viewModel.SetObjectStatus.Action = SetObjectStatusHandler;
            viewModel.SetupObject.Action = SetupObjectHandler;
            viewModel.Refresh.Action = RefreshHandler;
            this.BaseObjectViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.BaseObjectViewModelManager.Remove(viewModel);
        }
        //Called when this controller is requested to refresh an existing BaseObject
        /// <summary>
        /// Called when this controller is requested to refresh an existing BaseObject
        /// </summary>
        public virtual void Refresh(BaseObjectViewModel viewModel) {
        }
        //Executes when the Refresh command is received
        /// <summary>
        /// Executes when the Refresh command is received
        /// </summary>
        public virtual void RefreshHandler(RefreshCommand command) {
            // Every handler casts the sender with "as", so a sender of another type arrives as
            // null in the hook.
            this.Refresh(command.Sender as BaseObjectViewModel);
        }
        /// <summary>
        /// Executes when the SetObjectStatus command is received
        /// </summary>
        public virtual void SetObjectStatusHandler(SetObjectStatusCommand command) {
            this.SetObjectStatus(command.Sender as BaseObjectViewModel, command.Argument);
        }
        //Executes when the SetupObject command is received
        /// <summary>
        /// Executes when the SetupObject command is received
        /// </summary>
        public virtual void SetupObjectHandler(SetupObjectCommand command) {
            this.SetupObject(command.Sender as BaseObjectViewModel, command.Argument);
        }
        //Called when this controller is requested to execute the command: SetObjectStatus
        /// <summary>
        /// Called when this controller is requested to execute the command: SetObjectStatus
        /// </summary>
        public virtual void SetObjectStatus(BaseObjectViewModel viewModel, ObjectStatus arg) {
        }
        //Called when this controller is requested to execute the command: SetupObject
        /// <summary>
        /// Called when this controller is requested to execute the command: SetupObject
        /// </summary>
        public virtual void SetupObject(BaseObjectViewModel viewModel, GameObject arg) {
        }
    }
}
