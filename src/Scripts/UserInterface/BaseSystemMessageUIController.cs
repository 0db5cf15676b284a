using uFrame.MVVM;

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
