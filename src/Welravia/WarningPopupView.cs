/*
 * Trigger-warning popup with a single agree button. OpenWarningPopupCommand shows it, and agreeing
 * stores Key_TriggerWarningAgreement, closes it, and publishes FinishTriggerWarningPopupEvent.
 * While active, it registers a focus handler with XBoxController for scrolling and for focusing
 * the button.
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
    public class WarningPopupView : WarningPopupViewBase
    {
        private Button _agreeButton;
        private ScrollRect _scrollRectView;

        protected override void Awake()
        {
            base.Awake();

            _agreeButton = uiContainer.transform.Find("Button").GetComponent<Button>();
            // Note the child name "ScrollView" without a space; a mismatch leaves Find returning
            // null, and GetComponent then throws.
            _scrollRectView = uiContainer.transform.Find("ScrollView").GetComponent<ScrollRect>();

            _uiDepthChangedAction = null;
        }

        protected override void OnActive()
        {
            base.OnActive();

            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            if ( XBoxController.instance != null )
            {
                XBoxController.instance.UnregisterFocusDialog( OnControllDialog );
                XBoxController.instance.Controll( XBoxControll.ChangeFocus );
            }
        }

        /// <summary>
        /// Right stick up moves the text 0.01 toward the top (1), down moves it 0.01 toward the
        /// bottom (0); ChangeFocus moves GUI focus to the agree button. The method returns false in
        /// every case.
        /// </summary>
        private bool OnControllDialog( XBoxControll controllNumber )
        {
            if ( controllNumber == XBoxControll.RightStickUp )
            {
                _scrollRectView.verticalNormalizedPosition += 0.01f;
            }
            else if ( controllNumber == XBoxControll.RightStickDown )
            {
                _scrollRectView.verticalNormalizedPosition -= 0.01f;
            }
            else if ( controllNumber == XBoxControll.ChangeFocus )
            {
                GUIRefocus.SetGUIFocus( _agreeButton.gameObject );
            }

            return false;
        }

        protected override void SubscribeEvent()
        {   
            base.SubscribeEvent();
            
            // Shows the popup on every OpenWarningPopupCommand; the subscription lives as long as
            // this view.
            this.OnEvent<OpenWarningPopupCommand>().Subscribe(_ =>
            {
                ExecuteShow();
            }).DisposeWith(this);
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_agreeButton, OnAgreeClicked);
        }

        private void OnAgreeClicked()
        {
            // Setting the flag first means a listener of FinishTriggerWarningPopupEvent already
            // sees the agreement recorded.
            ObscuredPrefs.SetBool("Key_TriggerWarningAgreement", true);
            ExecuteClose();
            this.Publish(default(FinishTriggerWarningPopupEvent));
        }
    }
}
