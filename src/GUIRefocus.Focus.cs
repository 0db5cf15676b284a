using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The pad focus of the UI: the object the current EventSystem has selected.
/// </summary>
public static class GUIRefocus
{
    public static void SetGUIFocus(GameObject focus)
    {
        var eventSystem = EventSystem.current;
        // With no EventSystem the request is dropped silently, and GetGUIFocus returns null.
        if (eventSystem == null)
        {
            return;
        }

        eventSystem.SetSelectedGameObject(focus);
    }

    public static GameObject GetGUIFocus()
    {
        var eventSystem = EventSystem.current;
        return eventSystem != null ? eventSystem.currentSelectedGameObject : null;
    }
}
