// Plain stand-in for EasyTouch (HedgehogTeam touch gestures): no device is read. Gestures arrive by calls: the
// host or a test builds a Gesture and raises it (EasyTouch.RaiseTouchStart(...) and so on), and the game's
// handlers get it. QuickDrag only holds its enabled state: its drag callbacks are the game's public
// OnDragStart/OnDrag/OnDragEnd methods, called with a Gesture. No real service behind it.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 startPosition;
        public Vector2 position;
        /// <summary>Seconds since the touch began.</summary>
        public float actionTime;
        /// <summary>The scene object under the touch, if any.</summary>
        public GameObject pickedObject;
        /// <summary>The UI element under the touch, if any.</summary>
        public GameObject pickedUIElement;

        /// <summary>The way the touch went: from its start to where it is now.</summary>
        public Vector2 swipeVector => position - startPosition;

        /// <summary>The main direction of the swipe vector.</summary>
        public EasyTouch.SwipeDirection swipe
        {
            get
            {
                var v = swipeVector;
                if (v.magnitude < 1e-5f) return EasyTouch.SwipeDirection.None;
                if (Math.Abs(v.x) >= Math.Abs(v.y)) return v.x > 0 ? EasyTouch.SwipeDirection.Right : EasyTouch.SwipeDirection.Left;
                return v.y > 0 ? EasyTouch.SwipeDirection.Up : EasyTouch.SwipeDirection.Down;
            }
        }

        /// <summary>The first UI element under the touch: the picked one (no raycast runs here).</summary>
        public GameObject GetCurrentFirstPickedUIElement()
        {
            return pickedUIElement;
        }
    }

    public class EasyTouch
    {
        public enum SwipeDirection
        {
            None,
            Left,
            Right,
            Up,
            Down,
        }

        public static event Action<Gesture> On_TouchStart;
        public static event Action<Gesture> On_TouchDown;
        public static event Action<Gesture> On_TouchUp;
        public static event Action<Gesture> On_OverUIElement;
        public static event Action<Gesture> On_UIElementTouchUp;

        private static bool _uiCompatibility = true;

        /// <summary>Whether touches over UI elements also reach the scene events; held as set.</summary>
        public static void SetUICompatibily(bool value)
        {
            _uiCompatibility = value;
        }

        // Input: the host or a test raises a gesture.

        public static void RaiseTouchStart(Gesture gesture) { On_TouchStart?.Invoke(gesture); }

        public static void RaiseTouchDown(Gesture gesture) { On_TouchDown?.Invoke(gesture); }

        public static void RaiseTouchUp(Gesture gesture) { On_TouchUp?.Invoke(gesture); }

        public static void RaiseOverUIElement(Gesture gesture) { On_OverUIElement?.Invoke(gesture); }

        public static void RaiseUIElementTouchUp(Gesture gesture) { On_UIElementTouchUp?.Invoke(gesture); }
    }

    /// <summary>Drags the object it sits on when enabled; here it only holds its enabled state.</summary>
    public class QuickDrag : MonoBehaviour
    {
    }
}
