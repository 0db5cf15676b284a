/*
 * Policy agreement popup. It opens when OpenPolicyPopupCommand is published, and its confirm
 * button works only while both the terms toggle and the privacy toggle are on. Confirming stores
 * an agreement flag, closes the popup, and publishes FinishPolicyPopupEvent. Awake finds its child
 * controls by path under uiContainer, so the hierarchy names must match. While active, it
 * registers a focus handler with XBoxController that scrolls one of the two documents and puts
 * focus on the terms toggle.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Welravia
{
    public class PolicyPopupView : PolicyPopupViewBase
    {
        private Button _confirmButton;
        private Toggle _termsOfServiceArgeeToggle;
        private Toggle _privacyPolicyToggle;
        private ScrollRect _temsScrollRect;
        private ScrollRect _privacyScrollRect;

        protected override void Awake()
        {
            base.Awake();
            
            // Transform.Find returns null for a missing path, and calling GetComponent on that
            // null then throws, so renaming any of these children breaks Awake.
            _confirmButton = uiContainer.transform.Find("ButtonConfirm").GetComponent<Button>();
            _termsOfServiceArgeeToggle = uiContainer.transform.Find("TermsOfServices/ScrollView/Agree/Toggle").GetComponent<Toggle>();
            _privacyPolicyToggle = uiContainer.transform.Find("PrivacyPolicy/ScrollView/Agree/Toggle").GetComponent<Toggle>();
            _temsScrollRect = uiContainer.transform.Find("TermsOfServices/ScrollView").GetComponent<ScrollRect>();
            _privacyScrollRect = uiContainer.transform.Find("PrivacyPolicy/ScrollView").GetComponent<ScrollRect>();

            // Confirm starts disabled because both toggles must be on first; the toggle handlers
            // enable it.
            _confirmButton.interactable = false;

            // Clears the inherited _uiDepthChangedAction after base.Awake, discarding anything the
            // base assigned to it.
            _uiDepthChangedAction = null;
        }

        protected override void OnActive()
        {
            base.OnActive();
            // The handler is registered before ChangeFocus is sent, so this popup's handler
            // receives it and sets the initial focus.
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        protected override void OnInactive()
        {
            base.OnInactive();
            // The null check lets deactivation proceed when the controller singleton no longer
            // exists.
            if ( XBoxController.instance != null )
            {
                XBoxController.instance.UnregisterFocusDialog( OnControllDialog );
                XBoxController.instance.Controll( XBoxControll.ChangeFocus );
            }
        }

        /// <summary>
        /// Right-stick up and down move the scroll position by 0.01 of its normalized range, where
        /// 1 is the top. The privacy view scrolls only while its toggle has GUI focus; otherwise
        /// the terms view scrolls. The method returns false in every case.
        /// </summary>
        private bool OnControllDialog( XBoxControll controllNumber )
        {
            if ( controllNumber == XBoxControll.RightStickUp )
            {
                if( _privacyPolicyToggle.gameObject == GUIRefocus.GetGUIFocus() ) 
                    _privacyScrollRect.verticalNormalizedPosition += 0.01f;
                else 
                    _temsScrollRect.verticalNormalizedPosition += 0.01f;
            }
            else if ( controllNumber == XBoxControll.RightStickDown )
            {
                if( _privacyPolicyToggle.gameObject == GUIRefocus.GetGUIFocus() ) 
                    _privacyScrollRect.verticalNormalizedPosition -= 0.01f;
                else 
                    _temsScrollRect.verticalNormalizedPosition -= 0.01f;
            }
            else if ( controllNumber == XBoxControll.ChangeFocus )
            {
                // ChangeFocus sent from OnActive lands here and puts GUI focus on the terms
                // toggle.
                GUIRefocus.SetGUIFocus( _termsOfServiceArgeeToggle.gameObject );
            }

            return false;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            // Shows the popup each time OpenPolicyPopupCommand is published; the subscription is
            // disposed together with this view.
            this.OnEvent<OpenPolicyPopupCommand>().Subscribe(_ =>
            {
                ExecuteShow();
            }).DisposeWith(this);
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_confirmButton, OnConfirmButton);
            this.BindToggleToHandler(_termsOfServiceArgeeToggle, OnTermsOfServiceAgreeToggled);
            this.BindToggleToHandler(_privacyPolicyToggle, OnPrivacyPolicyAgreeToggled);
        }

        /// <summary>
        /// Confirm becomes usable only when this toggle turns on while the privacy toggle is
        /// already on, and turning either toggle off disables it. The two handlers mirror each
        /// other, so the result does not depend on which toggle changes last.
        /// </summary>
        private void OnTermsOfServiceAgreeToggled(bool active)
        {
            if (active && _privacyPolicyToggle.isOn)
            {
                _confirmButton.interactable = true;
            }
            else
            {
                _confirmButton.interactable = false;
            }
        }

        private void OnPrivacyPolicyAgreeToggled(bool active)
        {
            if (active && _termsOfServiceArgeeToggle.isOn)
            {
                _confirmButton.interactable = true;
            }
            else
            {
                _confirmButton.interactable = false;
            }
        }

        private void OnConfirmButton()
        {
            // The flag is written before closing and before the finish event is published, so any
            // listener of FinishPolicyPopupEvent already sees Key_PolicyAgreement set.
            ObscuredPrefs.SetBool("Key_PolicyAgreement", true);
            ExecuteClose();
            this.Publish(default(FinishPolicyPopupEvent));
        }
    }
}
