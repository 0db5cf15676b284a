// Stand-in for the Unity engine's UI module: Canvas and CanvasGroup hold their settings; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour, IRequireRectTransform
    {
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>The camera a Screen Space - Camera canvas is drawn by (the scene sets it): a UI raycast maps the
        /// canvas's elements to the screen through it. Without one, UI positions are screen pixels.</summary>
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;

        /// <summary>Kept between 0 and 1, as Unity does.</summary>
        public float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
    }
}
