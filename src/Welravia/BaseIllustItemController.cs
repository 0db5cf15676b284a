/*
 * Initializes an illustration item view model by deferring wholly to the base class.
 */
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine.UI;

namespace Welravia
{
    public class BaseIllustItemController : BaseIllustItemControllerBase
    {
        public override void InitializeBaseIllustItem(BaseIllustItemViewModel viewModel)
        {
            base.InitializeBaseIllustItem(viewModel);
        }
    }
}
