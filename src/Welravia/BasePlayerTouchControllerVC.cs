/*
 * Turns taps and direction input into player movement. While the component is enabled, it listens
 * to EasyTouch events. A touch-down on a picked object, or hovering a UI element, sets a flag that
 * makes the next touch-up be swallowed. Otherwise the touch-up is converted to a world point and
 * starts the view's Move coroutine, while a pointer marker shows the target. MoveTo does the same
 * for a point one unit away in a given direction. The marker is instantiated in Awake and kept
 * across scene loads.
 */
using UnityEngine;
using uFrame.Kernel;
using UniRx;
using HedgehogTeam.EasyTouch;

namespace Welravia
{
    public class BasePlayerTouchControllerVC : BasePlayerTouchControllerVCBase
    {
        #region Private Variables
        /// <summary>
        /// Set by UI hover and cleared by a UI touch-up or by the next swallowed touch-up.
        /// </summary>
        private bool _isOverUIElement = false;
        /// <summary>
        /// Cleared only in the early return of OnTouchUp.
        /// </summary>
        private bool _isTouchDownOverPickableLayer = false;
        private GameObject _goTouchPointerUI;
        private Animator _animTouchPointerUI;
        #endregion

        #region Implemented
        private void OnEnable()
        {
            EasyTouch.On_TouchDown += OnTouchDown;
            EasyTouch.On_TouchUp += OnTouchUp;
            EasyTouch.On_OverUIElement += OnOverUIElement;
            EasyTouch.On_UIElementTouchUp += OnUIElementTouchUp;
        }

        private void OnDisable()
        {
            EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;
            EasyTouch.On_OverUIElement -= OnOverUIElement;
            EasyTouch.On_UIElementTouchUp -= OnUIElementTouchUp;
        }

        /// <summary>
        /// Removing a handler that isn't subscribed is a no-op for C# events, so unsubscribing both
        /// here and in OnDisable is harmless.
        /// </summary>
        private void OnDestroy()
        {
            EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;
            EasyTouch.On_OverUIElement -= OnOverUIElement;
            EasyTouch.On_UIElementTouchUp -= OnUIElementTouchUp;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            View = GetComponentInParent<BasePlayerView>();

            if (View == null)
            {
                Debug.LogError("Could not find BasePlayerView in parent");
            }

            GameObject go = ResourceManager.Load<GameObject>("Prefabs/UI/", "TouchPointerUI", ResourceManager.CacheLifeTime.None);
            _goTouchPointerUI = GameObject.Instantiate(go) as GameObject;
            // The marker survives scene loads independently of this component.
            DontDestroyOnLoad(_goTouchPointerUI);
            _animTouchPointerUI = _goTouchPointerUI.GetComponent<Animator>();

            // Stores this component in XBoxController.instance.playerController; a later Awake of
            // another instance replaces it.
            XBoxController.instance.playerController = this;
        }

        private void OnTouchDown(Gesture gesture)
        {
            if (gesture.pickedObject != null)
            {
                _isTouchDownOverPickableLayer = true;
            }
        }

        private void OnOverUIElement(Gesture gesture)
        {
            _isOverUIElement = true;
        }

        private void OnUIElementTouchUp(Gesture gesture)
        {
            _isOverUIElement = false;
        }

        private void OnTouchUp(Gesture gesture)
        {
			// This tests the object under the touch-up, not the one under the touch-down.
			bool isPickedObjectMinigameType = gesture.pickedObject != null ? string.Equals(LayerMask.LayerToName(gesture.pickedObject.layer), "Minigame") : false;
			// A touch-up is swallowed when it ends a UI touch, or when touch-down hit a picked
			// object and touch-up is not on the Minigame layer. Both flags are reset, so only that
			// one touch-up is skipped.
			if (_isOverUIElement || (_isTouchDownOverPickableLayer && !isPickedObjectMinigameType))
			{
				_isOverUIElement = false;
				_isTouchDownOverPickableLayer = false;
				return;
			}

            if (!BasePlayer.IsControllable)
            {
                return;
            }

            Vector3 targetPos = Camera.main.ScreenToWorldPoint(gesture.position);
            // The implicit Vector3-to-Vector2 conversion drops z. For example, player (0,0) and
            // target (0.3,0.4) give 0.5, which is compared with MinMoveDistance.
            float distance = Vector2.Distance(transform.position, targetPos);
            if (distance < BasePlayer.MinMoveDistance)
            {
                return;
            }

            // The marker's z is forced to 0.
            ShowTouchPointerUI(new Vector3(targetPos.x, targetPos.y, 0));
            StartCoroutine((View as BasePlayerView).Move(targetPos));
        }


        public void MoveTo(Vector2 direction)
        {
            if (BasePlayer == null)
            {
                return;
            }

            if (!BasePlayer.IsControllable)
            {
                return;
            }

            // Normalizing places the target one unit away. A zero vector stays zero, so the target
            // equals the current position.
            direction = direction.normalized;
            Vector3 currentPos = transform.position;
            // Unlike the touch path, this keeps the player's own z.
            Vector3 targetPos = new Vector3(currentPos.x + direction.x, currentPos.y + direction.y, currentPos.z);
            ShowTouchPointerUI(new Vector3(targetPos.x, targetPos.y, 0));
            StartCoroutine((View as BasePlayerView).Move(targetPos));
        }

        public void ShowTouchPointerUI(Vector3 targetPos)
        {
            _goTouchPointerUI.transform.position = targetPos;
            // Resetting the opposite trigger prevents a pending Hidden from firing after Show.
            _animTouchPointerUI.ResetTrigger("Hidden");
            _animTouchPointerUI.SetTrigger("Show");
        }

        public void CloseTouchPointerUI()
        {
            _animTouchPointerUI.ResetTrigger("Show");
            _animTouchPointerUI.SetTrigger("Hidden");
        }

        #endregion
    }
}
