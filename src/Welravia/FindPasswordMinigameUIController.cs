/*
 * Controller for the find-password minigame UI; the constructor is empty and initialization simply
 * calls the base implementation, adding no behaviour.
 */
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// FindPasswordMinigameUI 컨트롤러
    /// </summary>
    public class FindPasswordMinigameUIController : FindPasswordMinigameUIControllerBase
    {
        public FindPasswordMinigameUIController()
        {
            
        }
        
        public override void InitializeFindPasswordMinigameUI(FindPasswordMinigameUIViewModel viewModel)
        {
            base.InitializeFindPasswordMinigameUI(viewModel);
        }
    }
}
