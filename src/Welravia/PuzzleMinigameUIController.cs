/*
 * Initializes the puzzle minigame UI view model through the base controller, adding no logic.
 */
using GameDataEditor;
namespace Welravia{
	    public class PuzzleMinigameUIController : PuzzleMinigameUIControllerBase {
        public override void InitializePuzzleMinigameUI(PuzzleMinigameUIViewModel viewModel)
        {
            base.InitializePuzzleMinigameUI(viewModel);
        }
    }
}
