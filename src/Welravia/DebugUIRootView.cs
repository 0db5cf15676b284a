/*
 * Root debug view that adds a toggle for the debug button container; the select buttons and child
 * views are bound in its base class.
 */
namespace Welravia {
    using UnityEngine;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    using uFrame.IOC;
    using Welravia;
    using uFrame.Kernel;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;
    using uFrame.MVVM.Bindings;
  
    
    public class DebugUIRootView : DebugUIRootViewBase {
        
        public GameObject DebugBtnContainer;
        
        /// <summary>
        /// Flips the container's own activeSelf flag on each call, whether or not a parent is
        /// active.
        /// </summary>
        public void OnToggleDebugBtnContainer() {
	        DebugBtnContainer.SetActive(!DebugBtnContainer.activeSelf);
        }
    }
}
