/*
 * Initializes a quest popup UI view model through the base class alone.
 */
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public class BaseQuestPopupUIController : BaseQuestPopupUIControllerBase
    {
        public override void InitializeBaseQuestPopupUI(BaseQuestPopupUIViewModel viewModel)
        {
            base.InitializeBaseQuestPopupUI(viewModel);
        }
    }
}
