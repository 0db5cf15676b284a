// The start: does the host's (Unity's) part and nothing more. It creates the kernel scene (the uFrameKernel
// with the game's system loaders and services as components), fills each scene the game loads with the root
// views the game expects in it, runs the simulated frame loop and prints the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welravia.Example
{
    public static class Program
    {
        /// <summary>Scene name (or a name prefix ending in "_", e.g. every "Level_" scene) -> the types at its root
        /// (the scenes are engine assets, not rebuilt). A uFrame scene component sits on the root object itself,
        /// tagged with its type name; the views are children.</summary>
        public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
        {
            { "MainMenuScene", new[] { typeof(uFrame.Kernel.Scene), typeof(MainMenuRootView), typeof(MenuScreenView), typeof(SubMainMenuScreenView) } },
            { KernelScene, new[] { typeof(PixelCrushers.DialogueSystem.DialogueSystemController), typeof(DebugUIRootView) } },
            { "LoadingScene", new[] { typeof(LoadingScene), typeof(LoadingSceneRootView) } },
            { "ChapterScene", new[] { typeof(ChapterScene), typeof(ChapterSceneRootView) } },
            { "Level_", new[] { typeof(LevelScene) } },
        };

        /// <summary>Scenes whose root object has its own name: a level's root is "_GameSceneRoot" (the game finds
        /// "_GameSceneRoot/Field/..."), and its field is the LevelScene's levelField.</summary>
        public static readonly Dictionary<string, string> SceneRootNames = new Dictionary<string, string>
        {
            { "Level_", "_GameSceneRoot" },
        };

        /// <summary>The kernel scene (the uFrame scenes' DefaultKernelScene): the kernel and the views that live beside it.</summary>
        public const string KernelScene = "WelraviaKernelScene";

        /// <summary>View type -> the child object under which its instance holds child views, and their types (the
        /// views present in the host's scene under it; a view-first collection binding takes them).</summary>
        public static readonly Dictionary<Type, (string parent, Type[] views)> ChildViews = new Dictionary<Type, (string, Type[])>
        {
            { typeof(DebugUIRootView), ("_CollectionsParent", new[] { typeof(DashBoardDebugUIView), typeof(HudDebugUIView), typeof(DataDebugUIView),
                typeof(DialogueDebugUIView), typeof(LevelSelectionDebugUIView), typeof(LuaConsoleDebugUIView), typeof(SequenceConsoleDebugUIView),
                typeof(ConvenienceDebugUIView) }) },
        };

        /// <summary>View type -> serialized values its scene instance carries that differ from the code's defaults.</summary>
        public static readonly Dictionary<Type, (string field, object value)[]> SceneValues = new Dictionary<Type, (string, object)[]>
        {
            { typeof(DebugUIRootView), new (string, object)[] { ("_CollectionsViewFirst", true) } },
        };

        /// <summary>The kernel scene's system loaders and services, as they are in the build.</summary>
        public static readonly Type[] KernelComponents =
        {
            typeof(GameSystemLoader),
            typeof(Jekyll_GameSystemLoader),
            typeof(Jekyll_UISystemLoader),
            typeof(UISystemLoader),
            typeof(MainMenuSystemLoader),
            typeof(SceneTransitionSystemLoader),
            typeof(SoundSystemLoader),
            typeof(SaveSystemLoader),
            typeof(Jekyll_DebugSystemLoader),
            typeof(LevelSceneLoader),
            typeof(LoadingSceneLoader),
            typeof(ChapterSceneLoader),
            typeof(ExperimentJournalSceneLoader),
            typeof(GameManagerService),
            typeof(ConversationManagerService),
            typeof(GameDataService),
            typeof(PatchService),
            typeof(SceneTransitionService),
            typeof(GameSoundService),
            typeof(DialogueScriptService),
            typeof(BaseDialogueScriptService),
            typeof(IAPEventService),
            typeof(PromotionService),
        };

        /// <summary>
        /// The kernel scene's other root objects, each with its components: the dialogue manager (with the game's
        /// conversation callback and sequence trigger on it, and the game's dialogue UI under it), the views of the
        /// game manager and the conversation manager that MMTools looks up, the UI camera with its filter (the scene
        /// transition's fade), and the level manager that sets up every level scene as it loads.
        /// </summary>
        public static readonly (string Name, Type[] Components)[] KernelObjects =
        {
            ("Dialogue Manager", new[] { typeof(DialogueSystemController), typeof(ConversationCallback), typeof(MMSequenceTrigger) }),
            ("Dialogue Manager/MMDialogueUI", new[] { typeof(MMDialogueUI) }),
            ("GameManager", new[] { typeof(GameManagerView) }),
            ("ConversationManager", new[] { typeof(ConversationManagerView) }),
            ("UICamera", new[] { typeof(UICameraFilter) }),
            ("LevelManager", new[] { typeof(BaseLevelManagerView) }),
        };

        /// <summary>The GDE data file, shipped from src/Resources.</summary>
        public static string DataFile => Path.Combine(AppContext.BaseDirectory, "Resources", "gde_data.json");

        /// <summary>Boots the game as the host does: a fresh engine, the kernel scene, then the first scene.</summary>
        public static uFrameKernel Boot(string firstScene = "MainMenuScene")
        {
            EngineLoop.Reset();
            ReloadDomain();
            GDEDataManager.Init(DataFile);
            SceneManager.SceneBuilder = BuildScene;
            foreach (var (name, components) in KernelObjects)
            {
                var slash = name.LastIndexOf('/');
                var parent = slash < 0 ? null : GameObject.Find(name.Substring(0, slash)).transform;
                // The views' serialized view fields are empty in the scene: plain objects, not placeholders.
                var kernelSceneObject = components.All(t => typeof(uFrame.MVVM.Views.ViewBase).IsAssignableFrom(t))
                    ? new GameObject(name.Substring(slash + 1))
                    : GameObject.CreatePlaceholder(name.Substring(slash + 1), parent);
                foreach (var type in components) kernelSceneObject.AddComponent(type);
            }
            var kernelObject = new GameObject("uFrameKernel");
            foreach (var type in KernelComponents) GameObject.CreatePlaceholder(type.Name, kernelObject.transform).AddComponent(type);
            var kernel = kernelObject.AddComponent<uFrameKernel>();
            BuildScene(KernelScene);
            EngineLoop.RunUntil(() => uFrameKernel.IsKernelLoaded, 10f);
            if (firstScene != null) SceneManager.LoadScene(firstScene, LoadSceneMode.Additive);
            return kernel;
        }

        /// <summary>
        /// What Unity's domain reload does before play: the static caches the game keeps of scene objects and view
        /// models (MMTools) start empty, so a second boot in one process does not see the first one's objects.
        /// </summary>
        private static void ReloadDomain()
        {
            foreach (var field in typeof(MMTools).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly && !field.FieldType.IsValueType) field.SetValue(null, null);
            }
        }

        private static void BuildScene(string sceneName)
        {
            var prefix = sceneName.Contains('_') ? sceneName.Substring(0, sceneName.IndexOf('_') + 1) : null;
            if (!Scenes.TryGetValue(sceneName, out var views) && (prefix == null || !Scenes.TryGetValue(prefix, out views))) return;
            var root = GameObject.CreatePlaceholder(SceneRootNames.TryGetValue(prefix ?? sceneName, out var rootName) ? rootName : sceneName);
            foreach (var type in views)
            {
                if (!typeof(uFrame.Kernel.Scene).IsAssignableFrom(type))
                    AddView(type, root.transform);
                else
                {
                    if (type != typeof(uFrame.Kernel.Scene)) root.tag = type.Name;
                    if (root.AddComponent(type) is LevelScene level) level.levelField = root.transform.Find("Field").gameObject;
                }
            }
        }

        private static void AddView(Type type, Transform parent)
        {
            var view = GameObject.CreatePlaceholder(type.Name, parent).AddComponent(type);
            if (SceneValues.TryGetValue(type, out var values))
                foreach (var (field, value) in values)
                    type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(view, value);
            if (ChildViews.TryGetValue(type, out var children))
                foreach (var child in children.views) AddView(child, view.transform.Find(children.parent));
        }

        public static int Main(string[] args)
        {
            var scene = args.FirstOrDefault(a => !int.TryParse(a, out _)) ?? "MainMenuScene";
            var frames = args.Select(a => int.TryParse(a, out var n) ? n : 0).FirstOrDefault(n => n > 0);
            Boot(scene);
            for (int i = 0; i < (frames > 0 ? frames : 90); i++) EngineLoop.Step();
            Console.WriteLine("Kernel loaded: " + uFrameKernel.IsKernelLoaded);
            Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
            foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
                Console.WriteLine("  " + root.name + ": " + string.Join(", ", root.GetComponentsInChildren<MonoBehaviour>().Select(c => c.GetType().Name)));
            return 0;
        }
    }
}
