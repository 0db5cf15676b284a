/*
 * Initializes a system message UI view model by deferring wholly to the base class.
 */
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
    public class BaseSystemMessageUIController : BaseSystemMessageUIControllerBase
    {
        public override void InitializeBaseSystemMessageUI(BaseSystemMessageUIViewModel viewModel)
        {
            base.InitializeBaseSystemMessageUI(viewModel);
        }
    }
}
