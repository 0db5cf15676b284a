/*
 * Controller for the convenience debug panel; its initialization hook only calls the base, which
 * adds each view model to its manager.
 */
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using Debug = UnityEngine.Debug;

namespace Welravia
{
    public class ConvenienceDebugUIController : ConvenienceDebugUIControllerBase
    {
        public override void InitializeConvenienceDebugUI(ConvenienceDebugUIViewModel viewModel)
        {
            base.InitializeConvenienceDebugUI(viewModel);
        }
    }
}
