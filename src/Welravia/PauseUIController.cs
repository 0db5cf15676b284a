/*
 * Passes pause UI initialization straight to the base controller.
 */
using GameDataEditor;
namespace Welravia{
	    public class PauseUIController : PauseUIControllerBase {
        public override void InitializePauseUI(PauseUIViewModel viewModel)
        {
            base.InitializePauseUI(viewModel);
        }
    }
}
