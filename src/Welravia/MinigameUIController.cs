/*
 * Initializes the minigame UI view model, leaving all the work to the base controller.
 */
using GameDataEditor;
namespace Welravia{
	    public class MinigameUIController : MinigameUIControllerBase {
        public override void InitializeMinigameUI(MinigameUIViewModel viewModel)
        {
            base.InitializeMinigameUI(viewModel);
        }
    }
}
