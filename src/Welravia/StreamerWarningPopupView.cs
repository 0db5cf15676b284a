/*
 * One-button streamer warning popup. OpenStreamerWarningPopupCommand shows it, and its OK button
 * stores Key_StreamerWarning, closes it, and publishes FinishStreamerWarningPopupEvent. While
 * active, it registers a focus handler with XBoxController that scrolls the single text view and
 * puts focus on the OK button.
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
    public class StreamerWarningPopupView : StreamerWarningPopupViewBase
    {
        private Button _okButton;
        private ScrollRect _scrollRectView;

        protected override void Awake()
        {
            base.Awake();

            // Children are looked up by the names "Button" and "Scroll View" under uiContainer;
            // any other name leaves Find returning null, and GetComponent then throws.
            _okButton = uiContainer.transform.Find("Button").GetComponent<Button>();
            _scrollRectView = uiContainer.transform.Find("Scroll View").GetComponent<ScrollRect>();
            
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
        /// Right stick up moves the view 0.01 toward 1 (top), and down moves it 0.01 toward 0. The
        /// method returns false in every case.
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
                // ChangeFocus sent from OnActive, right after registration, puts GUI focus on the
                // OK button.
                GUIRefocus.SetGUIFocus( _okButton.gameObject );
            }

            return false;
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_okButton, OnOkButtonClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            
            this.OnEvent<OpenStreamerWarningPopupCommand>().Subscribe(_ =>
            {
                ExecuteShow();
            }).DisposeWith(this);
        }

        private void OnOkButtonClicked()
        {
            // The flag is stored before the popup closes and before the finish event, so listeners
            // already see it set.
            ObscuredPrefs.SetBool("Key_StreamerWarning", true);
            ExecuteClose();
            this.Publish(default(FinishStreamerWarningPopupEvent));
        }
    }
}
