using System;
using System.Collections.Generic;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using Debug = UnityEngine.Debug;

namespace Welravia
{
    /// <summary>
    /// Controller for the debug panel. It declares no commands and only tracks live view models in
    /// the injected manager.
    /// </summary>
    public class ConvenienceDebugUIControllerBase : BaseConvenienceDebugUIController
    {
        private IViewModelManager<ConvenienceDebugUIViewModel> _ConvenienceDebugUIViewModelManager;
        
        /// <summary>
        /// Injected under the "ConvenienceDebugUI" key. It is null until injection, so
        /// ConvenienceDebugUIViewModels, Add and Remove throw before then.
        /// </summary>
        [Inject("ConvenienceDebugUI")]
        public IViewModelManager<ConvenienceDebugUIViewModel> ConvenienceDebugUIViewModelManager
        {
            get { return  _ConvenienceDebugUIViewModelManager; }
            set { _ConvenienceDebugUIViewModelManager = value; }
        }
        public IEnumerable<ConvenienceDebugUIViewModel> ConvenienceDebugUIViewModels
        {
            get { return ConvenienceDebugUIViewModelManager.ViewModels; }
        }
        public override void Setup()
        {
            base.Setup();
        }
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // A hard cast: any other view model type throws InvalidCastException here, rather than
            // passing null on.
            InitializeConvenienceDebugUI(( ConvenienceDebugUIViewModel )viewModel);
        }
        public virtual ConvenienceDebugUIViewModel CreateConvenienceDebugUI()
        {
            // Each call takes a fresh GUID as its identifier, so two created view models never
            // share one.
            return (ConvenienceDebugUIViewModel)Create(System.Guid.NewGuid().ToString());
        }
        /// <summary>
        /// Creates an empty uninitialized ConvenienceDebugUIViewModel
        /// </summary>
        /// <returns>A new ConvenienceDebugUIViewModel</returns>
        public override ViewModel CreateEmpty()
        {
            return new ConvenienceDebugUIViewModel(EventAggregator);
        }
        
        /// <summary>
        /// Called once a ConvenienceDebugUIViewModel has been initialized allowing you to perform logic before it's added to the ViewModelManager
        /// </summary>
        /// <param name="viewModel">The ConvenienceDebugUIViewModel that was initialized</param> 
        public virtual void InitializeConvenienceDebugUI(ConvenienceDebugUIViewModel viewModel)
        {
            // An override that skips this base call leaves the view model out of the manager and
            // out of ConvenienceDebugUIViewModels.
            ConvenienceDebugUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a ConvenienceDebugUIViewModel is starting to dispose itself.
        /// </summary>
        /// <param name="viewModel">The ConvenienceDebugUIViewModel that is being disposed.</param>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            ConvenienceDebugUIViewModelManager.Remove(viewModel);
        }

    }
}
