/*
 * Drives the crown event HUD button from events. Awake finds the Button on uiContainer and hides
 * it, and Bind wires its click. SubscribeEvent stores the event data from ShowCrownEventHUDCommand
 * before showing the button, then clears that data and closes when a CrownEventEvent reports End.
 * A click publishes OpenCrownEventPopupUICommand carrying whatever data is stored at that moment.
 */
using GameDataEditor;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine.UI;

namespace Welravia
{
    /// <summary>
    /// The crown event's HUD button: shown with its event's data (ShowCrownEventHUDCommand), it opens the crown event
    /// popup (OpenCrownEventPopupUICommand) and goes away when the event ends (CrownEventEvent End).
    /// </summary>
    public class CrownEventHUDView : CrownEventHUDViewBase
    {
        private GDEGame_CrownEventData _crownEventGDEData;
        private Button _hudButton;

        protected override void Awake()
        {
            base.Awake();
            _hudButton = uiContainer.GetComponent<Button>();
            _hudButton.gameObject.SetActive(false);
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_hudButton, OnCrownEventHUDButtonClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<ShowCrownEventHUDCommand>().Subscribe(a =>
            {
                _crownEventGDEData = a.CrownEventGDEData;
                ExecuteShow();
            }).DisposeWith(this);

            this.OnEvent<CrownEventEvent>().Where(a => a.CrownEventState == CrownEventState.End).Subscribe(_ =>
            {
                // Because the data is cleared here, a click after the event ends would publish the
                // popup command with null data.
                _crownEventGDEData = null;
                ExecuteClose();
            }).DisposeWith(this);
        }

        private void OnCrownEventHUDButtonClicked()
        {
            this.Publish(new OpenCrownEventPopupUICommand { CrownEventGDEData = _crownEventGDEData });
        }
    }
}
