/*
 * Popup view with a close button, a link button and a "never show again" toggle, all found under
 * uiContainer in Awake and wired up in Bind. ShowOperaPromotionUICommand opens it and can hide the
 * toggle; the link button opens a fixed web address, and the toggle writes its state to obscured
 * prefs.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.Services;
using UniRx;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using uFrame.MVVM.Bindings;

namespace Welravia
{
    public class OperaPromotionUIView : OperaPromotionUIViewBase
    {
        private Button _closeButton;
        private Button _operaLinkButton;
        private Toggle _neverShowAgainToggle;

        protected override void Awake()
        {
            base.Awake();
            _closeButton = uiContainer.transform.Find("Panel/ButtonClose").GetComponent<Button>();
            _operaLinkButton = uiContainer.transform.Find("Panel/ButtonOperaLink").GetComponent<Button>();
            _neverShowAgainToggle = uiContainer.transform.Find("Panel/ToggleNeverShowAgain").GetComponent<Toggle>();
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_closeButton, ExecuteClose);
            this.BindButtonToHandler(_operaLinkButton, OnOperaLinkButtonClicked);
            this.BindToggleToHandler(_neverShowAgainToggle, OnNeverShowAgainToggled);
        }
        
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            this.OnEvent<ShowOperaPromotionUICommand>().Subscribe(a =>
            {
                ShowWithOption(a.HideNeverShowAgainOption);
            }).DisposeWith(this);
        }

        private void ShowWithOption(bool hideNeverShowAgainOption = false)
        {
            // The toggle is hidden when the command asks for it, so on that showing the saved
            // preference cannot be changed.
            _neverShowAgainToggle.gameObject.SetActive(!hideNeverShowAgainOption);
            this.ExecuteShow();
        }

        private void OnOperaLinkButtonClicked()
        {
            Application.OpenURL("https://promo-link.example/gNRQ");
        }
        
        private void OnNeverShowAgainToggled(bool isOn)
        {
            // Writes the state on every toggle change, under a fixed key that the code showing
            // this popup can read.
            ObscuredPrefs.SetBool("Key_KickstarterPopupNeverShowAgain", isOn);
        }
        
    }
}
