// Stand-in for Unity's UnityEngine.UI.ScrollRect: holds its scroll position (0..1 on each axis, Unity's clamped
// movement); nothing moves by itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IRequireRectTransform
    {
        private RectTransform _content;
        private float _horizontal, _vertical = 1f;

        /// <summary>The scrolled content: in a placeholder (prefab content), the "Viewport/Content" child of
        /// Unity's scroll view.</summary>
        public RectTransform content
        {
            get
            {
                if (_content == null && gameObject.isPlaceholder) _content = RectTransform.Ensure(transform.Find("Viewport/Content").gameObject);
                return _content;
            }
        }

        public float horizontalNormalizedPosition
        {
            get => _horizontal;
            set => _horizontal = Mathf.Clamp01(value);
        }

        /// <summary>1 at the top, 0 at the bottom.</summary>
        public float verticalNormalizedPosition
        {
            get => _vertical;
            set => _vertical = Mathf.Clamp01(value);
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(_horizontal, _vertical);
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }

        /// <summary>Stops the scrolling inertia; no inertia is simulated.</summary>
        public void StopMovement() { }
    }
}
