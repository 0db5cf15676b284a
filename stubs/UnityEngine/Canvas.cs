// Stand-in for the Unity engine's UI module: Canvas and CanvasGroup hold their settings; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour, IRequireRectTransform
    {
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;

        /// <summary>Kept between 0 and 1, as Unity does.</summary>
        public float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
    }
}
