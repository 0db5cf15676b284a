/*
 * Initializes the promotion popup UI view model through the base controller alone, adding nothing.
 */
using GameDataEditor;
namespace Welravia{
	    public class PromotionPopupUIController : PromotionPopupUIControllerBase {
        public override void InitializePromotionPopupUI(PromotionPopupUIViewModel viewModel)
        {
            base.InitializePromotionPopupUI(viewModel);
        }
    }
}
