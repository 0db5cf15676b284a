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
    /// Player controller base: it keeps every live player model in the injected manager and routes
    /// the two player commands to overridable methods.
    /// </summary>
    public class BasePlayerControllerBase : BaseCharacterController {
        
        private IViewModelManager<BasePlayerViewModel> _BasePlayerViewModelManager;
        
        public BasePlayerControllerBase() {
        }
        //ViewModel Manager for BasePlayer
        /// <summary>
        /// ViewModel Manager for BasePlayer
        /// </summary>
        [uFrame.IOC.Inject("BasePlayer")]
        public IViewModelManager<BasePlayerViewModel> BasePlayerViewModelManager {
            get {
                return _BasePlayerViewModelManager;
            }
            set {
                _BasePlayerViewModelManager = value;
            }
        }
        //Shortcut property for BasePlayer View Models
        /// <summary>
        /// Shortcut property for BasePlayer View Models
        /// </summary>
        public System.Collections.Generic.IEnumerable<BasePlayerViewModel> BasePlayerViewModels {
            get {
                // Throws NullReferenceException if the "BasePlayer" manager was not injected.
                return BasePlayerViewModelManager.ViewModels;
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            // Any model that is not a BasePlayerViewModel throws InvalidCastException here.
            this.InitializeBasePlayer(((BasePlayerViewModel)(viewModel)));
        }
        //Create a new BasePlayer ViewModel
        /// <summary>
        /// Create a new BasePlayer ViewModel
        /// </summary>
        /// <returns></returns>
        public virtual BasePlayerViewModel CreateBasePlayer() {
            // Each player gets a fresh GUID as its identifier, so two calls never share one.
            return ((BasePlayerViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }

        public override ViewModel CreateEmpty() {
            return new BasePlayerViewModel(this.EventAggregator);
        }
        //Called before initializing a BasePlayer ViewModel
        /// <summary>
        /// Called before initializing a BasePlayer ViewModel
        /// </summary>
        public virtual void InitializeBasePlayer(BasePlayerViewModel viewModel) {
            // Handlers are wired before the model joins the manager. DisposingViewModel removes it
            // again, so BasePlayerViewModels lists only live players.
            viewModel.SetPlayerCharacterType.Action = SetPlayerCharacterTypeHandler;
            viewModel.SetObjectStatusWithEffect.Action = SetObjectStatusWithEffectHandler;
            this.BasePlayerViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.BasePlayerViewModelManager.Remove(viewModel);
        }
        //Executes when the SetObjectStatusWithEffect command is received
        /// <summary>
        /// Executes when the SetObjectStatusWithEffect command is received
        /// </summary>
        public virtual void SetObjectStatusWithEffectHandler(SetObjectStatusWithEffectCommand command) {
            // A Sender that is not a BasePlayerViewModel reaches SetObjectStatusWithEffect as
            // null; the same applies in SetPlayerCharacterTypeHandler.
            this.SetObjectStatusWithEffect(command.Sender as BasePlayerViewModel, command.Argument);
        }
        //Executes when the SetPlayerCharacterType command is received
        /// <summary>
        /// Executes when the SetPlayerCharacterType command is received
        /// </summary>
        public virtual void SetPlayerCharacterTypeHandler(SetPlayerCharacterTypeCommand command) {
            this.SetPlayerCharacterType(command.Sender as BasePlayerViewModel, command);
        }
        //Called when this controller is requested to execute the command: SetObjectStatusWithEffect
        /// <summary>
        /// Called when this controller is requested to execute the command: SetObjectStatusWithEffect
        /// </summary>
        public virtual void SetObjectStatusWithEffect(BasePlayerViewModel viewModel, ObjectStatus arg) {
        }
        //Called when this controller is requested to execute the command: SetPlayerCharacterType
        /// <summary>
        /// Called when this controller is requested to execute the command: SetPlayerCharacterType
        /// </summary>
        public virtual void SetPlayerCharacterType(BasePlayerViewModel viewModel, SetPlayerCharacterTypeCommand arg) {
        }
    }
}
