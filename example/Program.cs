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
        /// <summary>The UI views a level scene holds: HUD, messages and popups (before the table, which uses it).</summary>
        public static readonly Type[] LevelUIViews =
        {
            typeof(GameHUDUIView), typeof(DateAndLocationUIView), typeof(QuestLogUIView), typeof(AdsHUDView), typeof(CurrencyUIView),
            typeof(GameMessageUIView), typeof(BaseSystemMessageUIView), typeof(BaseModalPopupUIView), typeof(PauseUIView),
            typeof(OptionUIView), typeof(TutorialUIView), typeof(BaseQuestPopupUIView),
        };

        /// <summary>Scene name -> the view types at its root (the scenes are engine assets, not rebuilt).</summary>
        public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
        {
            { "MainMenuScene", new[] { typeof(MenuScreenView), typeof(SubMainMenuScreenView), typeof(BaseLanguageUIView),
                typeof(BaseModalPopupUIView), typeof(BaseSystemMessageUIView), typeof(PolicyPopupView), typeof(StreamerWarningPopupView),
                typeof(WarningPopupView) } },
            { "Level_UttersonsMansion", LevelUIViews },
        };

        /// <summary>Views on one object with another view (its GetComponent finds them there): view -> the views beside it.</summary>
        public static readonly Dictionary<Type, Type[]> SharedObjects = new Dictionary<Type, Type[]>
        {
            { typeof(GameHUDUIView), new[] { typeof(HintUIView), typeof(TeatimeHUDView) } },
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
            typeof(AdsService),
        };

        /// <summary>The GDE data file, shipped from src/Resources.</summary>
        public static string DataFile => Path.Combine(AppContext.BaseDirectory, "Resources", "gde_data.json");

        /// <summary>Boots the game as the host does: a fresh engine, the kernel scene, then the first scene.</summary>
        public static uFrameKernel Boot(string firstScene = "MainMenuScene")
        {
            EngineLoop.Reset();
            GDEDataManager.Init(DataFile);
            SceneManager.SceneBuilder = BuildScene;
            var kernelObject = new GameObject("uFrameKernel");
            foreach (var type in KernelComponents) GameObject.CreatePlaceholder(type.Name, kernelObject.transform).AddComponent(type);
            var kernel = kernelObject.AddComponent<uFrameKernel>();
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

        /// <summary>
        /// Scene content that the game's code finds by position (GetChild, childCount) rather than by name, laid out
        /// under a view's object before the view wakes: the message queue's three pieces (bound view-first into its
        /// piece collection, as the scene's inspector sets it), the tutorial's page circles (one for each tutorial
        /// page of the data) and its three image slots.
        /// </summary>
        public static readonly Dictionary<Type, Action<Transform>> SceneContent = new Dictionary<Type, Action<Transform>>
        {
            { typeof(GameMessageUIView), view => AddChildren(view.Find("UIContainer/GameMessageUI"), "GameMessagePiece", 3, typeof(GameMessagePieceView)) },
            { typeof(TutorialUIView), view =>
                {
                    AddChildren(view.Find("UIContainer/PageCircles"), "PageCircle",
                        GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_Tutorial, out var pages) ? pages.Count : 0, typeof(UnityEngine.UI.Image));
                    AddChildren(view.Find("UIContainer/ImageContainer"), "Image", 3, typeof(UnityEngine.UI.Image));
                }
            },
        };

        private static void AddChildren(Transform parent, string name, int count, Type component)
        {
            for (int i = 0; i < count; i++) GameObject.CreatePlaceholder(name + i, parent).AddComponent(component);
        }

        private static void AddView(Type view, Transform parent)
        {
            var go = GameObject.CreatePlaceholder(view.Name, parent);
            if (SharedObjects.TryGetValue(view, out var shared)) foreach (var type in shared) go.AddComponent(type);
            if (SceneContent.TryGetValue(view, out var content)) content(go.transform);
            var component = go.AddComponent(view);
            if (component is BaseGameMessageUIViewBase messages)
            {
                var fields = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                typeof(BaseGameMessageUIViewBase).GetField("_GameMessagePieceCollectionParent", fields).SetValue(messages, go.transform.Find("UIContainer/GameMessageUI"));
                typeof(BaseGameMessageUIViewBase).GetField("_GameMessagePieceCollectionViewFirst", fields).SetValue(messages, true);
            }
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
