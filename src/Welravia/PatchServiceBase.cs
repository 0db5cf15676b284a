namespace Welravia { 
    using UniRx;
    using uFrame.MVVM;
    using uFrame.Kernel;
    using UnityEngine;
    
    
    public class PatchServiceBase : SystemServiceMonoBehavior {
        
        public PatchServiceBase() {
        }
        
        /// <summary>
        /// Setup: Called once at game start.
        /// </summary>
        public override void Setup() {
            // Overrides should keep calling base.Setup() so the inherited setup still runs.
            base.Setup();
        }
    }
}
