using UnityEngine;

/// <summary>
/// The application-level logic beside the game: quitting the app. The engine stand-in has no application to
/// quit, so the request is recorded here, where the host can see it.
/// </summary>
public class ExtraLogicManager : MonoBehaviour
{
    private static ExtraLogicManager _instance;

    public static ExtraLogicManager instance
    {
        get
        {
            // Unity's == also counts a destroyed instance as null, so a stale reference is looked
            // up again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ExtraLogicManager>();
            }
            if (_instance == null)
            {
                var go = new GameObject("ExtraLogicManager");
                // Only the object made here survives scene loads. One found in the scene is not
                // marked.
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ExtraLogicManager>();
            }
            return _instance;
        }
    }

    /// <summary>The app was asked to quit.</summary>
    public bool IsQuitRequested { get; private set; }

    public void QuitApp()
    {
        Debug.Log("[ExtraLogicManager] QuitApp");
        // Only raises the flag. Nothing here clears it.
        IsQuitRequested = true;
    }
}
