/*
 * Overrides sub-main-menu initialization but only calls the base, which registers the view model
 * with its manager.
 */
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine;

namespace Welravia
{
    public class SubMainMenuScreenController : SubMainMenuScreenControllerBase
    {
        public override void InitializeSubMainMenuScreen(SubMainMenuScreenViewModel viewModel)
        {
            base.InitializeSubMainMenuScreen(viewModel);
        }
    }
}
