using System;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine;
using UniRx;

namespace Welravia
{
    public class MainMenuRootController : MainMenuRootControllerBase
    {

        public override void Setup()
        {
            base.Setup();

            // Relays each published RequestMainMenuScreenCommand into the root's own signal, which
            // ends in RequestMainMenuScreen. The subscription is disposed along with MainMenuRoot.
            this.OnEvent<RequestMainMenuScreenCommand>().Subscribe(a => MainMenuRoot.ExecuteRequestMainMenuScreen(a.Argument)).DisposeWith(MainMenuRoot);
        }
        /// <summary>
        /// Initializes the instance of MainMenuRoot. This method is available for overriding, and is invoked when this MainMenuRoot gets created.
        /// </summary>
        /// <param name="mainMenuRoot">The MainMenuRootviewmodel instance to initialize.</param>
        public override void InitializeMainMenuRoot(MainMenuRootViewModel mainMenuRoot)
        {
            base.InitializeMainMenuRoot(mainMenuRoot);

            Debug.Log("[InitializeMainMenuRoot]");

            // Set on every initialization, so a newly created root always starts as the first menu
            // since login.
            mainMenuRoot.IsFirstMainMenuSinceLogin = true;
        }

        public override void RequestMainMenuScreen(MainMenuRootViewModel mainMenuRoot, Type type)
        {
            Debug.Log("[RequestMainMenuScreen]");

            // Writes through CurrentScreenTypeProperty, so observers of that property see the new
            // screen type.
            mainMenuRoot.CurrentScreenType = type;
        }
    }
}
