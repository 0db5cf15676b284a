/*
 * Initializes the drug-making minigame UI view model by leaving all the work to the base
 * controller.
 */
using SmoothMoves;
using UnityEngine;
namespace Welravia{
	    public class MakeDrugMinigameUIController : MakeDrugMinigameUIControllerBase {
        public override void InitializeMakeDrugMinigameUI(MakeDrugMinigameUIViewModel viewModel)
        {
            base.InitializeMakeDrugMinigameUI(viewModel);

        }
    }
}
