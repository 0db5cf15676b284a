// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Image and Text hold what they would
// draw (colour, sprite, fill, text); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour, IRequireRectTransform
    {
        private static Material _defaultMaterial;
        private Material _material;

        public Color color { get; set; } = Color.white;

        /// <summary>The material set on it, else the default UI material that all graphics share.</summary>
        public Material material
        {
            get => _material ?? _defaultMaterial ?? (_defaultMaterial = new Material { name = "Default UI Material" });
            set => _material = value;
        }

        public RectTransform rectTransform => RectTransform.Ensure(gameObject);

        /// <summary>The nearest Canvas above it; under a placeholder without one, the placeholder root's.</summary>
        public Canvas canvas
        {
            get
            {
                var found = GetComponentInParent<Canvas>();
                if (found == null && transform.root.gameObject.isPlaceholder) found = transform.root.gameObject.GetComponent<Canvas>();
                return found;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
        }

        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }

        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }

        /// <summary>Sizes the image to its sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite == null) return;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }
}
