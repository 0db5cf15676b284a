using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands pad inputs to the UI. The open screens register their focus dialog; an input goes to the dialog
/// registered last (the screen on top), which answers whether it used it. There is no pad here, so inputs come
/// only from calls to Controll.
/// </summary>
public class XBoxController : MonoBehaviour
{
    private static XBoxController _instance;

    private readonly List<Func<XBoxControll, bool>> _focusDialogs = new List<Func<XBoxControll, bool>>();

    /// <summary>Called with the stick direction while the UI takes the moves in every direction.</summary>
    public Action<float, float> directionCallback;

    /// <summary>The UI takes the moves in every direction (directionCallback).</summary>
    public bool isUIAllDirectionMove;

    /// <summary>The UI takes the axis moves instead of the player.</summary>
    public bool isUIAxisMove;

    public Transform playerTransform;

    public Welravia.BasePlayerTouchControllerVC playerController;

    public static XBoxController instance
    {
        get
        {
            // Unity's null test also catches a destroyed instance, so one found in the scene or
            // made anew replaces it.
            if (_instance == null)
            {
                _instance = FindObjectOfType<XBoxController>();
            }
            if (_instance == null)
            {
                // A new object is made only when the scene has none. This one survives scene
                // loads; a found one is not marked so here.
                var go = new GameObject("XBoxController");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<XBoxController>();
            }
            return _instance;
        }
    }

    /// <summary>Puts the dialog on top; a dialog registered again moves to the top.</summary>
    public void RegisterFocusDialog(Func<XBoxControll, bool> focusDialog)
    {
        // Removing first keeps each dialog in the list at most once. Equal delegates (same method
        // and target) count as the same dialog.
        _focusDialogs.Remove(focusDialog);
        _focusDialogs.Add(focusDialog);
    }

    public void UnregisterFocusDialog(Func<XBoxControll, bool> focusDialog)
    {
        // Removing a dialog that is not registered does nothing.
        _focusDialogs.Remove(focusDialog);
    }

    /// <summary>Hands the input to the dialog on top; true when it used it.</summary>
    public bool Controll(XBoxControll controll)
    {
        if (_focusDialogs.Count == 0)
        {
            return false;
        }

        // Only the top dialog sees the input. A false return does not pass it on to the dialogs
        // below.
        return _focusDialogs[_focusDialogs.Count - 1](controll);
    }
}
