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
    
    
    public class BaseLevelManagerController : BaseLevelManagerControllerBase {

        /// <summary>
        /// Keep the base call, because it adds the view model to the injected manager.
        /// </summary>
        public override void InitializeBaseLevelManager(BaseLevelManagerViewModel viewModel) {
            base.InitializeBaseLevelManager(viewModel);
        }
    }
}
