// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, the EventSystem (the current one and its selected
// object) and the pointer event data. There is no input and no renderer: a raycast hits the UI graphics whose
// rectangles hold the pointer.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        /// <summary>The first enabled event system.</summary>
        public static EventSystem current => _systems.Count > 0 ? _systems[0] : null;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        /// <summary>Everything under the pointer, nearest first: every active UI graphic whose rectangle, mapped to
        /// the screen through its canvas's camera (screen pixels without one), holds the pointer's position; the
        /// later in the hierarchy is drawn over the earlier.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var p = eventData.position;
            foreach (var graphic in Object.FindObjectsOfType<UI.Graphic>().Reverse())
            {
                if (!graphic.enabled) continue;
                var rt = graphic.rectTransform;
                var canvas = graphic.GetComponentInParent<Canvas>();
                var camera = canvas != null ? canvas.worldCamera : null;
                var rect = rt.rect;
                var scale = rt.lossyScale;
                var min = rt.position + new Vector3(rect.x * scale.x, rect.y * scale.y, 0f);
                var max = rt.position + new Vector3((rect.x + rect.width) * scale.x, (rect.y + rect.height) * scale.y, 0f);
                if (camera != null)
                {
                    min = camera.WorldToScreenPoint(min);
                    max = camera.WorldToScreenPoint(max);
                }
                if (p.x >= System.Math.Min(min.x, max.x) && p.x <= System.Math.Max(min.x, max.x)
                    && p.y >= System.Math.Min(min.y, max.y) && p.y <= System.Math.Max(min.y, max.y))
                {
                    raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject });
                }
            }
        }

        private void OnEnable() { _systems.Add(this); }

        private void OnDisable() { _systems.Remove(this); }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        /// <summary>Screen position of the pointer, in pixels.</summary>
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
