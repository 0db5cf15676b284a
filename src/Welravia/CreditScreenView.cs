using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine.UI;

namespace Welravia
{
    /// <summary>
    /// The credit screen of the main menu: shown when the menu asks for it (MainMenuRoot's CurrentScreenType); its
    /// close button closes it, and its controller returns to the menu.
    /// </summary>
    public class CreditScreenView : CreditScreenViewBase
    {
        /// <summary>
        /// Resolved by the injection container under the name "MainMenuRoot"; Bind reads it, so it
        /// must be set before Bind runs.
        /// </summary>
        [uFrame.IOC.Inject("MainMenuRoot")]
        public MainMenuRootViewModel mainMenuRoot;

        private Button _closeButton;

        protected override void Awake()
        {
            base.Awake();
            // Expects a child named "ButtonClose" that has a Button; if either is absent, Awake
            // throws a NullReferenceException.
            _closeButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_closeButton, ExecuteClose);
            // Only a change to the credit screen's view model type shows this screen. Other screen
            // types are filtered out here, not closed by it.
            mainMenuRoot.CurrentScreenTypeProperty.Where(type => type == typeof(CreditScreenViewModel))
                .Subscribe(_ => ExecuteShow()).DisposeWith(this);
        }
    }
}
