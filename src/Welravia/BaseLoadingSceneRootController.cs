/*
 * Subclass whose initialize override only forwards to the generated base.
 */
namespace Welravia { 
    using UniRx;
    using uFrame.MVVM;
    using uFrame.Kernel;
    using uFrame.IOC;
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    
    
    public class BaseLoadingSceneRootController : BaseLoadingSceneRootControllerBase {

        /// <summary>
        /// Keep the base call: it adds the view model to the manager, and DisposingViewModel later
        /// removes it.
        /// </summary>
        public override void InitializeBaseLoadingSceneRoot(BaseLoadingSceneRootViewModel viewModel) {
            base.InitializeBaseLoadingSceneRoot(viewModel);
        }
    }
}
