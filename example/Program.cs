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
            { "MainMenuScene", new[] { typeof(MenuScreenView), typeof(SubMainMenuScreenView) } },
        };

        /// <summary>The minigame views at the root of a level scene's UI (a level scene holds them beside its HUD).</summary>
        public static readonly Type[] MinigameViews =
        {
            typeof(MinigameUIView),
            typeof(FindPasswordMinigameUIView),
            typeof(ReadLetterMinigameUIView),
            typeof(PuzzleMinigameUIView),
            typeof(MakeDrugMinigameUIView),
            typeof(TouchMinigameUIView),
            typeof(SearchItemMinigameUIView),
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
            foreach (var view in views) GameObject.CreatePlaceholder(view.Name, root.transform).AddComponent(view);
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
