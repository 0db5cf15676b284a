// The start: does the host's (Unity's) part and nothing more. It creates the kernel scene (the uFrameKernel
// with the game's system loaders and services as components), fills each scene the game loads with the root
// views the game expects in it, runs the simulated frame loop and prints the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameDataEditor;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welravia.Example
{
    public static class Program
    {
        /// <summary>Scene name -> the view types at its root (the scenes are engine assets, not rebuilt).</summary>
        public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
        {
            { "MainMenuScene", new[] { typeof(MenuScreenView), typeof(SubMainMenuScreenView),
                typeof(CloudServiceUIView), typeof(IAPShopUIView), typeof(PackagePopupRootView), typeof(SNSRewardUIView) } },
            { "Level_UttersonsMansion", new[] { typeof(IAPShopUIView), typeof(PackagePopupRootView), typeof(SNSRewardUIView), typeof(PromotionHUDView),
                typeof(PromotionPopupRootView), typeof(CrownEventHUDView), typeof(CrownEventPopupUIView), typeof(SharingUIView), typeof(OperaPromotionUIView) } },
            { KernelScene, new[] { typeof(PixelCrushers.DialogueSystem.DialogueSystemController), typeof(DebugUIRootView) } },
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

        /// <summary>What a scene sets in a view's inspector: the popups under a popup root, one per GDE item.</summary>
        public static readonly Dictionary<Type, Action<Component>> ViewContent = new Dictionary<Type, Action<Component>>
        {
            { typeof(PackagePopupRootView), c => ((PackagePopupRootView)c).packagePopupViews = PopupViews<PackagePopupView>(c, GDESchemaKeys.Game_StoreProduct, (v, key) => v.storeProductGDEKey = key) },
            { typeof(PromotionPopupRootView), c => ((PromotionPopupRootView)c).promotionPopupViews = PopupViews<PromotionPopupUIView>(c, GDESchemaKeys.Game_Promotion, (v, key) => v.promotionGDEKey = key) },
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

        /// <summary>The GDE data file, shipped from src/Resources.</summary>
        public static string DataFile => Path.Combine(AppContext.BaseDirectory, "Resources", "gde_data.json");

        /// <summary>Boots the game as the host does: a fresh engine, the kernel scene, then the first scene.</summary>
        public static uFrameKernel Boot(string firstScene = "MainMenuScene")
        {
            EngineLoop.Reset();
            GDEDataManager.Init(DataFile);
            SceneManager.SceneBuilder = BuildScene;
            SceneManager.sceneLoaded += (scene, mode) => FillViewContent(scene);
            var kernelObject = new GameObject("uFrameKernel");
            foreach (var type in KernelComponents) GameObject.CreatePlaceholder(type.Name, kernelObject.transform).AddComponent(type);
            var kernel = kernelObject.AddComponent<uFrameKernel>();
            BuildScene(KernelScene);
            EngineLoop.RunUntil(() => uFrameKernel.IsKernelLoaded, 10f);
            if (firstScene != null) SceneManager.LoadScene(firstScene, LoadSceneMode.Additive);
            return kernel;
        }

        private static void BuildScene(string sceneName)
        {
            if (!Scenes.TryGetValue(sceneName, out var views)) return;
            var root = GameObject.CreatePlaceholder(sceneName);
            foreach (var view in views) AddView(view, root.transform);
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

        private static void FillViewContent(UnityEngine.SceneManagement.Scene scene)
        {
            foreach (var view in scene.GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).ToArray())
                if (ViewContent.TryGetValue(view.GetType(), out var fill)) fill(view);
        }

        /// <summary>One inactive child view per item of the schema, its key set before it wakes (as a scene sets it).</summary>
        private static T[] PopupViews<T>(Component parent, string schema, Action<T, string> setKey) where T : Component
        {
            GDEDataManager.GetAllDataKeysBySchema(schema, out List<string> keys);
            return (keys ?? new List<string>()).Select(key =>
            {
                var child = GameObject.CreatePlaceholder(key, parent.transform);
                child.SetActive(false);
                var view = child.AddComponent<T>();
                setKey(view, key);
                return view;
            }).ToArray();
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
