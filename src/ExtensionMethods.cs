/*
 * Thin wrappers over engine, UI and .NET calls: RectTransform sizing built on
 * SetSizeWithCurrentAnchors, component lookup, setting a toggle without notifying its listeners,
 * and culture-invariant number parsing and printing.
 */
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's extension methods on engine and UI types, strings and string builders.
/// </summary>
public static class ExtensionMethods
{
    /// <summary>
    /// The as-cast gives null when the transform is a plain Transform, and the size helpers below
    /// then throw a null reference.
    /// </summary>
    public static RectTransform rectTransform(this Component component)
    {
        return component.transform as RectTransform;
    }

    public static float GetWidth(this RectTransform rectTransform)
    {
        return rectTransform.rect.width;
    }

    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.rect.height;
    }

    public static Vector2 GetSize(this RectTransform rectTransform)
    {
        return new Vector2(rectTransform.rect.width, rectTransform.rect.height);
    }

    public static void SetWidth(this RectTransform rectTransform, float width)
    {
        // The current height is read back so only the width changes; SetHeight does the same for
        // the other axis.
        rectTransform.SetSize(new Vector2(width, rectTransform.GetHeight()));
    }

    public static void SetHeight(this RectTransform rectTransform, float height)
    {
        rectTransform.SetSize(new Vector2(rectTransform.GetWidth(), height));
    }

    /// <summary>Resizes the rect around its pivot.</summary>
    public static void SetSize(this RectTransform rectTransform, Vector2 size)
    {
        // Each axis is resized separately against the current anchors, so the horizontal call
        // leaves the vertical size as it was.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
    }

    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        // An existing component is returned as is, so repeated calls do not add a second one.
        var result = component.GetComponent<T>();
        if (result == null)
        {
            result = component.gameObject.AddComponent<T>();
        }
        return result;
    }

    /// <summary>Sets the toggle without telling its listeners.</summary>
    public static void SetValue(this Toggle toggle, bool isOn)
    {
        // The listeners are set aside and an empty event put in their place, so the isOn change
        // reaches no one; the original event is then put back.
        var onValueChanged = toggle.onValueChanged;
        toggle.onValueChanged = new Toggle.ToggleEvent();
        toggle.isOn = isOn;
        toggle.onValueChanged = onValueChanged;
    }

    /// <summary>Reads a vector written as text, "(x, y, z)".</summary>
    public static Vector3 ToVector3(this string text)
    {
        // For "(1.5, 2, -3)" the parentheses are trimmed, the split gives three parts, and each is
        // parsed with a dot as the decimal separator whatever the device locale; fewer than three
        // parts throws, and parts after the third are ignored.
        var parts = text.Trim().TrimStart('(').TrimEnd(')').Split(',');
        return new Vector3(
            float.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
            float.Parse(parts[1].Trim(), CultureInfo.InvariantCulture),
            float.Parse(parts[2].Trim(), CultureInfo.InvariantCulture));
    }

    /// <summary>Appends the decimal digits of the number.</summary>
    public static StringBuilder Digits(this StringBuilder builder, int number)
    {
        return builder.Append(number.ToString(CultureInfo.InvariantCulture));
    }
}
