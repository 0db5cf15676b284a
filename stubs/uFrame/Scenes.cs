// Replacement for uFrame's scene management: LoadSceneCommand/UnloadSceneCommand load and unload scenes through
// the Unity stand-in's SceneManager (the host fills each scene), run the scene's SceneLoader, and publish the
// SceneLoaderEvent states.
using System.Collections;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace uFrame.Kernel
{
    public interface ISceneSettings
    {
    }

    public class SceneSettings<TScene> : ISceneSettings where TScene : Scene
    {
    }

    /// <summary>The root component of a scene; its settings are handed over by the LoadSceneCommand.</summary>
    public class Scene : uFrameComponent
    {
        [SerializeField] private string _name;

        public ISceneSettings _SettingsObject;

        public string Name
        {
            get => string.IsNullOrEmpty(_name) ? gameObject.scene.name : _name;
            set => _name = value;
        }

        public virtual string DefaultKernelScene => null;
    }

    public enum SceneState
    {
        Instantiating,
        Instantiated,
        Loading,
        Update,
        Loaded,
        Unloading,
        Unloaded,
        Destructing,
        Destructed,
    }

    public class SceneLoaderEvent
    {
        public SceneState State { get; set; }
        public string Name { get; set; }
        public Scene SceneRoot { get; set; }
        public float Progress { get; set; }
        public string ProgressMessage { get; set; }
    }

    public class LoadSceneCommand
    {
        public string SceneName { get; set; }
        public ISceneSettings Settings { get; set; }
    }

    public class UnloadSceneCommand
    {
        public string SceneName { get; set; }
    }

    public abstract class SceneLoaderBase : MonoBehaviour
    {
        public abstract System.Type SceneType { get; }
        internal abstract IEnumerator Load(Scene scene, System.Action<float, string> progress);
        internal abstract IEnumerator Unload(Scene scene, System.Action<float, string> progress);
    }

    public class SceneLoader<TScene> : SceneLoaderBase where TScene : Scene
    {
        public override System.Type SceneType => typeof(TScene);

        protected virtual IEnumerator LoadScene(TScene scene, System.Action<float, string> progressDelegate) { yield break; }

        protected virtual IEnumerator UnloadScene(TScene scene, System.Action<float, string> progressDelegate) { yield break; }

        internal override IEnumerator Load(Scene scene, System.Action<float, string> progress) { return LoadScene((TScene)scene, progress); }

        internal override IEnumerator Unload(Scene scene, System.Action<float, string> progress) { return UnloadScene((TScene)scene, progress); }
    }

    /// <summary>uFrame's scene service, part of the kernel.</summary>
    public class SceneManagementService : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
            OnEvent<LoadSceneCommand>().Subscribe(c => StartCoroutine(LoadScene(c))).DisposeWith(this);
            OnEvent<UnloadSceneCommand>().Subscribe(c => StartCoroutine(UnloadScene(c.SceneName))).DisposeWith(this);
        }

        private SceneLoaderBase LoaderFor(Scene scene)
        {
            return uFrameKernel.Instance.GetComponentsInChildren<SceneLoaderBase>().FirstOrDefault(l => l.SceneType == scene.GetType());
        }

        private static Scene SceneRoot(string sceneName)
        {
            return SceneManager.GetSceneByName(sceneName).GetRootGameObjects()
                .Select(r => r.GetComponentInChildren<Scene>(true)).FirstOrDefault(s => s != null);
        }

        private IEnumerator LoadScene(LoadSceneCommand command)
        {
            var name = command.SceneName;
            Publish(new SceneLoaderEvent { State = SceneState.Instantiating, Name = name });
            SceneManager.LoadScene(name, LoadSceneMode.Additive);
            var scene = SceneRoot(name);
            if (scene == null)
            {
                var root = new GameObject(name) { sceneName = name };
                scene = root.AddComponent<Scene>();
            }
            scene.Name = name;
            if (command.Settings != null) scene._SettingsObject = command.Settings;
            // As in uFrame, the scene is set up after its objects have started (their views are bound by then).
            yield return null;
            Publish(new SceneLoaderEvent { State = SceneState.Instantiated, Name = name, SceneRoot = scene });
            Publish(new SceneLoaderEvent { State = SceneState.Loading, Name = name, SceneRoot = scene });
            var loader = LoaderFor(scene);
            if (loader != null)
            {
                yield return StartCoroutine(loader.Load(scene, (p, m) =>
                    Publish(new SceneLoaderEvent { State = SceneState.Update, Name = name, SceneRoot = scene, Progress = p, ProgressMessage = m })));
            }
            Publish(new SceneLoaderEvent { State = SceneState.Loaded, Name = name, SceneRoot = scene, Progress = 1f });
        }

        private IEnumerator UnloadScene(string name)
        {
            var scene = SceneRoot(name);
            Publish(new SceneLoaderEvent { State = SceneState.Unloading, Name = name, SceneRoot = scene });
            var loader = scene != null ? LoaderFor(scene) : null;
            if (loader != null) yield return StartCoroutine(loader.Unload(scene, (p, m) => { }));
            Publish(new SceneLoaderEvent { State = SceneState.Destructing, Name = name, SceneRoot = scene });
            SceneManager.UnloadSceneAsync(name);
            Publish(new SceneLoaderEvent { State = SceneState.Destructed, Name = name, SceneRoot = scene });
            Publish(new SceneLoaderEvent { State = SceneState.Unloaded, Name = name, SceneRoot = scene });
        }
    }
}
