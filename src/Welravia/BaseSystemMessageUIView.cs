/*
 * Shows a system message popup: ShowSystemMessageCommand puts the message into the text and shows
 * the view, and active-state changes show or hide the UI container once uFrame binding has
 * finished.
 */
using UnityEngine;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using UnityEngine.SceneManagement;
using UniRx;
using uFrame.Kernel.Serialization;
using TMPro;
using uFrame.MVVM.Services;
namespace Welravia {
    public class BaseSystemMessageUIView : BaseSystemMessageUIViewBase
    {
        TextMeshProUGUI _textSystemMessage;

        protected override void Awake()
        {
            base.Awake();

            // Needs "PnlSystemMessage/TextMessage" under uiContainer.
            _textSystemMessage = uiContainer.transform.Find("PnlSystemMessage/TextMessage").GetComponent<TextMeshProUGUI>();
        }

        public override void IsActiveChanged(bool active)
        {
            base.IsActiveChanged(active);

            // Active changes before binding has finished leave the container untouched.
            if(!BaseSystemMessageUI.IsUFrameBindingFinished)
                return;

            if (uiContainer != null)
            {
                uiContainer.SetActive(active);
            }
        }
	
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<ShowSystemMessageCommand>().Subscribe(ShowSystemMessageHandler).DisposeWith(this);
        }

        private void ShowSystemMessageHandler(ShowSystemMessageCommand data)
        {
            // The text is set before showing so the popup opens with the new message.
            _textSystemMessage.text = data.Message;
            ExecuteShow();
        }
    }
}
