namespace Welravia { 
    
    
    /// <summary>
    /// SystemLoader: Loads and removes systems at runtime.  Don't forget to add SystemLoader to Boot in game presenter.
    /// </summary>
    public class SceneTransitionSystemLoader : SceneTransitionSystemLoaderBase {
        
        /// <summary>
        /// Keep base.Load(); it performs all the registrations for this system.
        /// </summary>
        public override void Load() {
            base.Load();
        }
    }
}
