// Stand-in for the Unity engine: RectTransform, the Transform of UI objects. Nothing is laid out: the anchors are
// taken to meet at the parent's pivot, so anchoredPosition is the local position and rect is sizeDelta around pivot.

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => localPosition;
            set => localPosition = value;
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public enum Axis { Horizontal, Vertical }

        /// <summary>Sets the rect's size on one axis; with the anchors meeting, that is sizeDelta's.</summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }

        /// <summary>Copies the layout values of another RectTransform (for clones).</summary>
        internal void CopyLayoutFrom(RectTransform other)
        {
            sizeDelta = other.sizeDelta;
            pivot = other.pivot;
        }

        /// <summary>
        /// Gives a GameObject a RectTransform, as Unity does when a UI component is added: a plain Transform is
        /// replaced in place (same parent, sibling index, children and local values) and the RectTransform is returned.
        /// </summary>
        internal static RectTransform Ensure(GameObject go)
        {
            if (go.transform is RectTransform existing) return existing;
            var old = go.transform;
            var rt = new RectTransform();
            rt.gameObject = go;
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            // While go.transform is still the old one, re-parenting changes no active state and sends no messages.
            var parent = old.parent;
            if (parent != null)
            {
                int index = parent.children.IndexOf(old);
                rt.SetParent(parent, false);
                parent.children.Remove(rt);
                parent.children[index] = rt;
            }
            foreach (var child in old.children.ToArray()) child.SetParent(rt, false);
            go.components[go.components.IndexOf(old)] = rt;
            go.transform = rt;
            return rt;
        }
    }

    /// <summary>Marks the components that live on a RectTransform (Unity's RequireComponent(typeof(RectTransform))).</summary>
    internal interface IRequireRectTransform { }
}
