/*
 * Controller for the game message UI; its empty constructor and initializer only defer to the base
 * class and add nothing.
 */
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// GameMessageUI 컨트롤러
    /// </summary>
    public class GameMessageUIController : GameMessageUIControllerBase
    {
        public GameMessageUIController()
        {
            
        }
        
        public override void InitializeGameMessageUI(GameMessageUIViewModel viewModel)
        {
            base.InitializeGameMessageUI(viewModel);
        }
    }
}
