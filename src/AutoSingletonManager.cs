/*
 * Gives each concrete subclass T one shared component instance. Instance lazily finds an existing
 * T in the scene, or creates a GameObject named after the type. Awake destroys any later duplicate
 * GameObject and keeps the surviving one across scene loads.
 */
using System;
using UnityEngine;

public abstract class AutoSingletonManager : MonoBehaviour
{
}

public abstract class AutoSingletonManager<T> : AutoSingletonManager where T : AutoSingletonManager
{
    private static bool _isInit;
    private static T _instance;

    /// <summary>
    /// Casting to object makes this a plain reference check that bypasses UnityEngine.Object's
    /// overloaded equality, so a destroyed component that is still referenced does not count as
    /// null.
    /// </summary>
    private static bool Compare<T1>(T1 x, T1 y) where T1 : class
    {
        return ((object)x) == ((object)y);
    }

    public static T Instance
    {
        get
        {
            if (Compare(null, _instance))
                InitInstance(false);

            return _instance;
        }
    }

    public virtual void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        InitInstance(false);
        DontDestroyOnLoad(gameObject);
    }

    public static void InitInstance(bool shouldInitManager)
    {
        Type type = typeof(T);

        _instance = FindObjectOfType<T>();
        if (Compare(null, _instance))
            _instance = new GameObject(type.Name).AddComponent<T>();

        if (shouldInitManager)
            (_instance as AutoSingletonManager<T>).InitManager();

        _isInit = true;
    }

    public static bool IsInit()
    {
        return _isInit;
    }

    public virtual void InitManager()
    {
    }
}
