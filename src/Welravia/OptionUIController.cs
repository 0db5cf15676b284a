/*
 * Initializes the option UI view model solely through the base controller.
 */
using GameDataEditor;
namespace Welravia{
	    public class OptionUIController : OptionUIControllerBase {
        public override void InitializeOptionUI(OptionUIViewModel viewModel)
        {
            base.InitializeOptionUI(viewModel);

        }
    }
}
