// Stand-in for the Unity engine: scenes as named groups of root objects. The host (the example) says which
// root views a scene holds; loading a scene creates them as placeholder scene instances.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }

        public GameObject[] GetRootGameObjects()
        {
            var n = name;
            return GameObject.roots.Where(r => r.sceneName == n && !r.destroyed).ToArray();
        }
    }

    public static class SceneManager
    {
        internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
        internal static readonly List<string> loaded = new List<string>();
        internal static string activeSceneName;

        /// <summary>The host's part: fills a scene's root objects when it loads (scenes are engine assets).</summary>
        public static Action<string> SceneBuilder;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static int sceneCount => loaded.Count;

        public static Scene GetActiveScene() { return new Scene(activeSceneName); }
        public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
        public static Scene GetSceneByName(string name) { return loaded.Contains(name) ? new Scene(name) : default(Scene); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>
        /// Loads everything within this call: the old scenes are gone, the scene's roots are built
        /// and sceneLoaded is raised before it returns, whereas Unity finishes a LoadScene in the
        /// next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToArray()) UnloadScene(s);
            var previous = activeSceneName;
            activeSceneName = sceneName;
            loaded.Add(sceneName);
            SceneBuilder?.Invoke(sceneName);
            if (mode == LoadSceneMode.Additive && previous != null) activeSceneName = previous;
            sceneLoaded?.Invoke(new Scene(sceneName), mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // Unloads at once and returns an operation that is already over, whereas Unity unloads
            // over later frames.
            UnloadScene(sceneName);
            return new AsyncOperation();
        }

        private static void UnloadScene(string sceneName)
        {
            if (!loaded.Remove(sceneName)) return;
            foreach (var root in new Scene(sceneName).GetRootGameObjects()) root.DestroyNow();
            if (activeSceneName == sceneName) activeSceneName = loaded.LastOrDefault();
            sceneUnloaded?.Invoke(new Scene(sceneName));
        }

        internal static void Reset()
        {
            loaded.Clear();
            activeSceneName = null;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}

namespace UnityEngine
{
    /// <summary>Scene loads complete at once in the stand-in.</summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}
