/*
 * Initializes a language UI view model by deferring wholly to the base class.
 */
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine.UI;

namespace Welravia
{
    public class BaseLanguageUIController : BaseLanguageUIControllerBase
    {
        public override void InitializeBaseLanguageUI(BaseLanguageUIViewModel viewModel)
        {
            base.InitializeBaseLanguageUI(viewModel);
        }
    }
}
