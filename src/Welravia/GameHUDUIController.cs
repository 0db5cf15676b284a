/*
 * Currency-free HUD controller whose empty constructor and base-only initializer add no behaviour
 * of their own.
 */
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// GameHUDUI 컨트롤러
    /// </summary>
    public class GameHUDUIController : GameHUDUIControllerBase
    {
        public GameHUDUIController()
        {
            
        }
        
        public override void InitializeGameHUDUI(GameHUDUIViewModel viewModel)
        {
            base.InitializeGameHUDUI(viewModel);
        }
    }
}
