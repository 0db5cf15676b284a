// Plain stand-in for DoozyUI (UI elements shown and hidden by name and category): UIManager finds the UIElements
// of the scene (active or not) by name and category and shows or hides them; an element holds whether it is
// visible, and a shown element's object is active, a hidden one's inactive. No animation plays; no real service
// behind it.
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName;
        public string elementCategory;
        public bool isVisible;
    }

    public static class UIManager
    {
        public static void ShowUiElement(string elementName, string elementCategory)
        {
            SetVisible(elementName, elementCategory, true);
        }

        public static void HideUiElement(string elementName, string elementCategory)
        {
            SetVisible(elementName, elementCategory, false);
        }

        private static void SetVisible(string elementName, string elementCategory, bool visible)
        {
            foreach (var root in GameObject.roots.ToArray())
            {
                foreach (var element in root.GetComponentsInChildren<UIElement>(true))
                {
                    if (element.elementName != elementName || element.elementCategory != elementCategory) continue;
                    element.isVisible = visible;
                    element.gameObject.SetActive(visible);
                }
            }
        }
    }
}
