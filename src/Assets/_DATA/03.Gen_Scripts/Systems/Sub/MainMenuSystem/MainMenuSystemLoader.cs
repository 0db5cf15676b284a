using uFrame.Attributes;
using uFrame.Contexts;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Commands;
using uFrame.MVVM.Models;
using uFrame.MVVM.Notifications;
using uFrame.MVVM.Serialization;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using uFrame.Services.Timer;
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
            base.Load();
        }
    }
}
