/*
 * Controller base that keeps every initialized BaseConvenienceDebugUIViewModel registered in an
 * injected manager. Initialize runs the base logic, then casts the view model and adds it.
 * DisposingViewModel removes it, so the manager holds a view model only between those two calls.
 * CreateEmpty builds an instance bound to the controller's EventAggregator, and
 * CreateBaseConvenienceDebugUI asks Create for one under a fresh GUID identifier.
 */
using System;
using UnityEngine;
using System.Collections;
using UniRx;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;

namespace Welravia{
    
    public class BaseConvenienceDebugUIControllerBase : BaseDebugUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager<BaseConvenienceDebugUIViewModel> _BaseConvenienceDebugUIViewModelManager;
        
        public BaseConvenienceDebugUIControllerBase() {
        }
        
        /// <summary>
        /// The container fills this under the name "BaseConvenienceDebugUI". It must be set before
        /// Initialize, DisposingViewModel or the enumeration below runs, because all of them
        /// dereference it.
        /// </summary>
        [uFrame.IOC.Inject("BaseConvenienceDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseConvenienceDebugUIViewModel> BaseConvenienceDebugUIViewModelManager {
            get {
                return this._BaseConvenienceDebugUIViewModelManager;
            }
            set {
                this._BaseConvenienceDebugUIViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<BaseConvenienceDebugUIViewModel> BaseConvenienceDebugUIViewModels {
            get {
                return this.BaseConvenienceDebugUIViewModelManager.ViewModels;
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException if a view model of another type reaches this
            // controller.
            this.InitializeBaseConvenienceDebugUI(((BaseConvenienceDebugUIViewModel)(viewModel)));
        }
        
        public virtual BaseConvenienceDebugUIViewModel CreateBaseConvenienceDebugUI() {
            // Each call passes a new GUID string, so two calls never share an identifier.
            return ((BaseConvenienceDebugUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override ViewModel CreateEmpty() {
            return new BaseConvenienceDebugUIViewModel(this.EventAggregator);
        }
        
        public virtual void InitializeBaseConvenienceDebugUI(BaseConvenienceDebugUIViewModel viewModel) {
            this.BaseConvenienceDebugUIViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            ((uFrame.MVVM.ViewModels.IViewModelManager)(this.BaseConvenienceDebugUIViewModelManager)).Remove(viewModel);
        }
    }
}
