using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;

namespace Welravia
{
    /// <summary>
    /// The icon above a field object (its child "TriggerIcon"). The object's trigger box sets it up with the
    /// conversation found and the action to run, and shows it while the player may use the object; a tap on the
    /// icon (a touch released over it) runs the action. "Loading" under it is shown on request.
    /// </summary>
    public class TriggerIconNewVC : uFrame.MVVM.Views.ViewComponent
    {
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public TriggerIconOffsetInfo[] TriggerIconOffsetInfos = new TriggerIconOffsetInfo[0];

        private UnityAction _actionTouched;
        private Transform _trLoading;

        public ConversationInfo ConversationInfo { get; private set; }

        public bool IsTriggerIconActive { get; private set; }

        public bool IsLoadingActive { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed only while enabled, so hiding the icon with SetActive(false) also stops
            // it hearing touches.
            EasyTouch.On_TouchUp += OnTouchUp;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EasyTouch.On_TouchUp -= OnTouchUp;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removing a handler that is no longer attached does nothing, so running after
            // OnDisable is harmless.
            EasyTouch.On_TouchUp -= OnTouchUp;
        }

        public void SetupTriggerIcon(ConversationInfo conversationInfo, UnityAction actionTouched)
        {
            ConversationInfo = conversationInfo;
            _actionTouched = actionTouched;
        }

        public void SetTriggerIconActive(bool active, bool activeLoading = false)
        {
            IsTriggerIconActive = active;
            IsLoadingActive = activeLoading;

            // Looked up once and cached. transform.Find without a path searches direct children
            // only.
            if (_trLoading == null)
            {
                _trLoading = transform.Find("Loading");
            }

            if (_trLoading != null)
            {
                _trLoading.gameObject.SetActive(activeLoading);
            }

            // The object stays on if either flag is set. For example, active=false with
            // activeLoading=true shows Loading, but taps are ignored.
            gameObject.SetActive(active || activeLoading);
        }

        /// <summary>
        /// A tap on the icon: runs the action while the icon is shown.
        /// </summary>
        public void OnTriggerIconTouched()
        {
            // A tap does nothing before SetupTriggerIcon or while only Loading is shown.
            if (!IsTriggerIconActive || _actionTouched == null)
            {
                return;
            }

            _actionTouched();
        }

        private void OnTouchUp(Gesture gesture)
        {
            if (gesture.pickedObject == null)
            {
                return;
            }

            // Walks up from the picked object, so a touch on any child of the icon counts as a
            // touch on the icon.
            for (var tr = gesture.pickedObject.transform; tr != null; tr = tr.parent)
            {
                if (tr == transform)
                {
                    OnTriggerIconTouched();
                    return;
                }
            }
        }
    }
}
