/*
 * Initializes the opera promotion UI view model by calling only the base controller's initializer.
 */
using SmoothMoves;
using UnityEngine;
namespace Welravia{
	    public class OperaPromotionUIController : OperaPromotionUIControllerBase {
        public override void InitializeOperaPromotionUI(OperaPromotionUIViewModel viewModel)
        {
            base.InitializeOperaPromotionUI(viewModel);
        }
    }
}
