/*
 * Closes a credit screen through the base, then publishes a request for the main-menu root to show
 * the menu screen.
 */
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine;
using UniRx;

namespace Welravia
{
    public class CreditScreenController : CreditScreenControllerBase
    {
        public override void Close(BaseUIViewModel viewModel)
        {
            base.Close(viewModel);
            this.Publish(new RequestMainMenuScreenCommand(){Argument = typeof(MenuScreenViewModel)});
        }
    }
}
