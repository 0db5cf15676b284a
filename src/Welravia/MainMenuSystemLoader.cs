using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
namespace Welravia
{
    /// <summary>
    /// Derived uFrame.Kernel.SystemLoader class, for providing locator information to base implementation in subsystems
    /// </summary>	
    public class MainMenuSystemLoader : MainMenuSystemLoaderBase
    {
        /// <summary>
        /// SystemLoader responsible for wiring up ViewModels, Services, Repositories, and Controllers.
        /// </summary>
        public override void Load()
        {
            // Keep the base call: it registers every main menu manager, every controller and the
            // shared root view model.
            base.Load();
        }
    }
}
