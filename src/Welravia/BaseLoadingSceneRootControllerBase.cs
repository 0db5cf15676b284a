namespace Welravia { 
    using UniRx;
    using uFrame.MVVM;
    using uFrame.Kernel;
    using uFrame.IOC;
    using UnityEngine;
    using System;
    using uFrame.MVVM.ViewModels;
    using System.Collections;
    using System.Collections.Generic;
    
    
    public class BaseLoadingSceneRootControllerBase : Controller {
        
        private IViewModelManager<BaseLoadingSceneRootViewModel> _BaseLoadingSceneRootViewModelManager;
        
        public BaseLoadingSceneRootControllerBase() {
        }
        
        /// <summary>
        /// Filled by the container under the "BaseLoadingSceneRoot" key. Members below that use the
        /// manager fail with NullReferenceException if it was never injected.
        /// </summary>
        [Inject("BaseLoadingSceneRoot")]
        public IViewModelManager<BaseLoadingSceneRootViewModel> BaseLoadingSceneRootViewModelManager {
            get {
                return _BaseLoadingSceneRootViewModelManager;
            }
            set {
                _BaseLoadingSceneRootViewModelManager = value;
            }
        }
        
        /// <summary>
        /// Accessor for ViewModelManager.ViewModels, with BaseLoadingSceneRootViewModel casting
        /// </summary>
        public IEnumerable<BaseLoadingSceneRootViewModel> BaseLoadingSceneRootViewModels {
            get {
                return BaseLoadingSceneRootViewModelManager.ViewModels;
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException if a view model of another type reaches this
            // controller.
            InitializeBaseLoadingSceneRoot(((BaseLoadingSceneRootViewModel)(viewModel)));
        }
        
        /// <summary>
        /// Create a empty view model, then initialize it
        /// </summary>
        /// <returns>
        /// The BaseLoadingSceneRoot.
        /// </returns>
        public virtual BaseLoadingSceneRootViewModel CreateBaseLoadingSceneRoot() {
            // A fresh GUID gives each created view model its own identifier.
            return ((BaseLoadingSceneRootViewModel)(this.Create(Guid.NewGuid().ToString())));
        }
        
        /// <summary>
        /// Use the injected container to create an empty view model.  Calls FillCommands and FillProperties.
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new BaseLoadingSceneRootViewModel(this.EventAggregator);
        }
        
        /// <summary>
        /// Called right after the viewmodel is created.  You can use this method to initialize or setup bindings, whatever you want to do.
        /// </summary>
        /// <param name="viewModel">
        /// The view model that was created.
        /// </param>
        public virtual void InitializeBaseLoadingSceneRoot(BaseLoadingSceneRootViewModel viewModel) {
            // This Add is undone by the Remove in DisposingViewModel, so
            // BaseLoadingSceneRootViewModels lists view models between initialization and
            // disposal.
            BaseLoadingSceneRootViewModelManager.Add(viewModel);
        }
        
        /// <summary>
        /// Called before the view model is disposed.
        /// </summary>
        /// <param name="viewModel">
        /// The view model that is about to be disposed.
        /// </param>
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Base disposal runs first, then the view model leaves the manager.
            BaseLoadingSceneRootViewModelManager.Remove(viewModel);
        }
    }
}
