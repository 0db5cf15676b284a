/*
 * Initializes a modal popup UI view model through the base class alone.
 */
using uFrame.MVVM;

namespace Welravia
{
    public class BaseModalPopupUIController : BaseModalPopupUIControllerBase
    {
        public override void InitializeBaseModalPopupUI(BaseModalPopupUIViewModel viewModel)
        {
            base.InitializeBaseModalPopupUI(viewModel);
        }
    }
}
