// Stand-in for the Unity engine's UI module: Canvas and CanvasGroup hold their settings; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour, IRequireRectTransform
    {
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}
