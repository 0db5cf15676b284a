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
    
    
    public class ChapterSceneRootControllerBase : Controller {
        
        private IViewModelManager<ChapterSceneRootViewModel> _ChapterSceneRootViewModelManager;
        
        public ChapterSceneRootControllerBase() {
        }
        
        /// <summary>
        /// Injected under the name "ChapterSceneRoot". Initialize and DisposingViewModel both use
        /// it, so it must be set before either runs.
        /// </summary>
        [Inject("ChapterSceneRoot")]
        public IViewModelManager<ChapterSceneRootViewModel> ChapterSceneRootViewModelManager {
            get {
                return _ChapterSceneRootViewModelManager;
            }
            set {
                _ChapterSceneRootViewModelManager = value;
            }
        }
        
        /// <summary>
        /// Accessor for ViewModelManager.ViewModels, with ChapterSceneRootViewModel casting
        /// </summary>
        public IEnumerable<ChapterSceneRootViewModel> ChapterSceneRootViewModels {
            get {
                // Reading this before injection throws a NullReferenceException.
                return ChapterSceneRootViewModelManager.ViewModels;
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException for any other view model type.
            InitializeChapterSceneRoot(((ChapterSceneRootViewModel)(viewModel)));
        }
        
        /// <summary>
        /// Create a empty view model, then initialize it
        /// </summary>
        /// <returns>
        /// The ChapterSceneRoot.
        /// </returns>
        public virtual ChapterSceneRootViewModel CreateChapterSceneRoot() {
            // A new GUID is the identifier, so every call yields a distinct view model.
            return ((ChapterSceneRootViewModel)(this.Create(Guid.NewGuid().ToString())));
        }
        
        /// <summary>
        /// Use the injected container to create an empty view model.  Calls FillCommands and FillProperties.
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new ChapterSceneRootViewModel(this.EventAggregator);
        }
        
        /// <summary>
        /// Called right after the viewmodel is created.  You can use this method to initialize or setup bindings, whatever you want to do.
        /// </summary>
        /// <param name="viewModel">
        /// The view model that was created.
        /// </param>
        public virtual void InitializeChapterSceneRoot(ChapterSceneRootViewModel viewModel) {
            ChapterSceneRootViewModelManager.Add(viewModel);
        }
        
        /// <summary>
        /// Called before the view model is disposed.
        /// </summary>
        /// <param name="viewModel">
        /// The view model that is about to be disposed.
        /// </param>
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Mirrors the Add in InitializeChapterSceneRoot, so the manager lists only view models
            // not yet disposed.
            ChapterSceneRootViewModelManager.Remove(viewModel);
        }
    }
}
