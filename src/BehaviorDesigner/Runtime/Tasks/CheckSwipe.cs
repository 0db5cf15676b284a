/*
 * Holds a Behavior Designer conditional at Running until the player fills a gauge image to 0.88 by
 * swiping, or by pushing the left stick, in the direction named by goal. OnStart clears the gauge,
 * points the image fill at the goal direction, and hooks EasyTouch UI events and the controller
 * focus dialog. OnEnd and OnBehaviorComplete unhook the EasyTouch events and reset the fill. Swipe
 * raises the fill from the last committed amount, OnUIElementTouchUp commits the highest fill
 * reached, and AddFillratePad adds fixed steps per stick input.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("If direction is same to goal, return success. Otherwise, return running.\n Down, Up, Left, Right is available.")]
    [TaskCategory("Welravia")]
    public class CheckSwipe : Conditional
    {
        /// <summary>
        /// Swipe matches this by substring, so the gesture's swipe name only has to contain it.
        /// </summary>
        public SharedString goal;
        /// <summary>
        /// Set only by a filling call that finds the gauge already at the limit, so success comes
        /// on the input after the one that reaches 0.88.
        /// </summary>
        bool _isCorrect = false;
        [Tooltip("This is optional. Image that set to Image.Filled")]
        public SharedGameObject image;
        float _maxActionTime = 1.0f;
        float _minSwipeLength = 30;
        const float MAX_FILL_AMOUNT = 0.88f; //full - sleeve
        /// <summary>
        /// Committed baseline: a swipe adds onto this and not onto the live fill, so repeated
        /// events from one touch don't stack.
        /// </summary>
        float _curFillAmount;
        Image _filledImage;

        public override void OnAwake()
        {
            base.OnAwake();
            // Without the image, an unseen one (under no canvas) keeps the swipe's progress.
            _filledImage = image.Value != null ? image.Value.GetComponent<Image>() : new GameObject("SwipeGauge").AddComponent<Image>();
        }

        public override void OnStart()
        {
            _curFillAmount = 0;
            EasyTouch.On_OverUIElement += Swipe;
            EasyTouch.On_UIElementTouchUp += OnUIElementTouchUp;
            _isCorrect = false;

            // Origin 0 fills from left or bottom, 1 from right or top. An unknown goal keeps the
            // previous fill setup, and OnControllDialog reads these pairs to decide which stick
            // direction counts.
            switch (goal.Value)
            {
                case "Right":
                    _filledImage.fillMethod = Image.FillMethod.Horizontal;
                    _filledImage.fillOrigin = 0;
                    break;
                case "Up":
                    _filledImage.fillMethod = Image.FillMethod.Vertical;
                    _filledImage.fillOrigin = 0;
                    break;
                case "Left":
                    _filledImage.fillMethod = Image.FillMethod.Horizontal;
                    _filledImage.fillOrigin = 1;
                    break;
                case "Down":
                    _filledImage.fillMethod = Image.FillMethod.Vertical;
                    _filledImage.fillOrigin = 1;
                    break;
            }
            _filledImage.fillAmount = 0;

            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        private void OnUIElementTouchUp(Gesture gesture)
        {
            // The baseline only rises; a touch-up that never passed it leaves it as it was.
            if (_curFillAmount < _filledImage.fillAmount)
            {
                _curFillAmount = _filledImage.fillAmount;
            }
        }

        public override TaskStatus OnUpdate()
        {
            return _isCorrect ? TaskStatus.Success : TaskStatus.Running;
        }

        /// <summary>
        /// Feed gesture
        /// </summary>
        public void Swipe(Gesture gesture)
        {
            // The limit is checked before any fill is added.
            if (_filledImage.fillAmount >= MAX_FILL_AMOUNT)
            {
                _isCorrect = true;
                return;
            }

            Vector2 swipeVector = gesture.swipeVector.normalized;
            var swipeLength = (gesture.startPosition - gesture.position).magnitude;

            // A gesture counts only if it lasted under one second and spans at least 30 units.
            // With baseline 0.3, a 400-unit swipe gives 0.3 + 400/800 = 0.8.
            if (gesture.actionTime < _maxActionTime && swipeLength >= _minSwipeLength && gesture.swipe.ToString().Contains(goal.Value))
            {
                // Only raises the fill, so a shorter later event in the same touch cannot lower
                // it.
                if (_filledImage.fillAmount < _curFillAmount + (swipeLength / 800))
                {
                    _filledImage.fillAmount = _curFillAmount + (swipeLength / 800);
                }
            }
        }

        public override void OnEnd()
        {
            _isCorrect = false;
            EasyTouch.On_OverUIElement -= Swipe;
            EasyTouch.On_UIElementTouchUp -= OnUIElementTouchUp;
            // Leaves the gauge vertical from the top, the same setup as the Down goal.
            _filledImage.fillMethod = Image.FillMethod.Vertical;
            _filledImage.fillOrigin = 1;

            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// Returns true for the four stick directions and Cancel, whether or not fill was added,
        /// and false for anything else, ChangeFocus included.
        /// </summary>
        bool OnControllDialog(XBoxControll controllNumber)
        {
            // Change focus
            if (controllNumber == XBoxControll.ChangeFocus)
            {
                GUIRefocus.SetGUIFocus(null);
            }
            // Up
            else if (controllNumber == XBoxControll.LeftStickUp)
            {
                if (_filledImage.fillMethod == Image.FillMethod.Vertical && _filledImage.fillOrigin == 0)
                {
                    AddFillratePad();
                }
                return true;
            }
            // Down
            else if (controllNumber == XBoxControll.LeftStickDown)
            {
                if (_filledImage.fillMethod == Image.FillMethod.Vertical && _filledImage.fillOrigin == 1)
                {
                    AddFillratePad();
                }
                return true;
            }
            // Left
            else if (controllNumber == XBoxControll.LeftStickLeft)
            {
                if (_filledImage.fillMethod == Image.FillMethod.Horizontal && _filledImage.fillOrigin == 1)
                {
                    AddFillratePad();
                }
                return true;
            }
            else if (controllNumber == XBoxControll.LeftStickRight)
            {
                if (_filledImage.fillMethod == Image.FillMethod.Horizontal && _filledImage.fillOrigin == 0)
                {
                    AddFillratePad();
                }
                return true;
            }
            //Cancel
            else if (controllNumber == XBoxControll.Cancel)
            {
                return true;
            }

            return false;
        }

        void AddFillratePad()
        {
            if (_filledImage.fillAmount >= MAX_FILL_AMOUNT)
            {
                _isCorrect = true;
                return;
            }

            // Starting from zero, about 44 matching stick inputs reach 0.88, and one more sets
            // success.
            _filledImage.fillAmount += 0.02f;
            // Keeps the swipe baseline level with the stick progress, so a later swipe builds on
            // it.
            _curFillAmount = _filledImage.fillAmount;
        }

        /// <summary>
        /// Same cleanup as OnEnd, without leaving the controller focus dialog.
        /// </summary>
        public override void OnBehaviorComplete()
        {
            _isCorrect = false;
            EasyTouch.On_OverUIElement -= Swipe;
            EasyTouch.On_UIElementTouchUp -= OnUIElementTouchUp;
            _filledImage.fillMethod = Image.FillMethod.Vertical;
            _filledImage.fillOrigin = 1;
        }

        public override void OnBehaviorRestart()
        {
            
        }
    }
}
