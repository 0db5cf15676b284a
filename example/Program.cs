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
            { "Level_UttersonsMansion", new[] { typeof(JournalUIView), typeof(AchievementUIView), typeof(IllustGalleryUIView), typeof(StoryReviewUIView),
                typeof(TimelineUIView), typeof(MapUIView), typeof(GameHUDUIView),
                typeof(UnityEngine.EventSystems.EventSystem) } },
        };

        /// <summary>Scene name -> objects of the scene asset that its views count or find by tag rather than by name
        /// (paths under the scene root; "path#Tag" tags the object), made before the views.</summary>
        public static readonly Dictionary<string, string[]> SceneContent = new Dictionary<string, string[]>
        {
            { "Level_UttersonsMansion", JournalSceneContent() },
        };

        private static string[] JournalSceneContent()
        {
            var paths = new List<string> { "GameUICanvas#GameUICanvas" };
            for (int i = 1; i <= 4; i++) paths.Add("JournalUIView/UIContainer/UpperCategory/ToggleChapter" + i);
            for (int i = 1; i <= 5; i++) paths.Add("JournalUIView/UIContainer/Board/QuestCount" + i);
            for (int i = 1; i <= 5; i++) paths.Add("AchievementUIView/UIContainer/PnlPopup/PnlBoard/Contents/LondonJournalButtonGroup/Button" + i);
            for (int i = 1; i <= 4; i++) paths.Add("IllustGalleryUIView/UIContainer/IllustList/ButtonIllust" + i);
            const string review = "StoryReviewUIView/UIContainer/Contents/";
            paths.Add(review + "ToggleGroupCategory/ToggleQuestJournal");
            paths.Add(review + "ToggleGroupCategory/ToggleExperimentJournal");
            for (int i = 0; i < 5; i++) paths.Add(review + "PanelContents/ToggleGroupChapter/ToggleChapter" + i);
            for (int i = 1; i <= 5; i++) paths.Add(review + "PanelContents/PanelList/ScrollViewElementList/Viewport/Content/ToggleQuest" + i);
            for (int i = 1; i <= 10; i++) paths.Add(review + "PanelContents/PanelDialogue/StoneIndicator/StoneNodes/ImageStone" + i);
            foreach (var node in new[] { "Quest_1", "Quest_2", "Quest_3", "Chapter_1" })
                paths.Add("TimelineUIView/UIContainer/PanelBackground/PanelTimeline/ScrollViewTimeline/Viewport/Contents/" + node);
            return paths.ToArray();
        }

        /// <summary>The kernel scene's system loaders and services, as they are in the build.</summary>
        public static readonly Type[] KernelComponents =
        {
            typeof(PixelCrushers.DialogueSystem.DialogueSystemController),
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
            if (SceneContent.TryGetValue(sceneName, out var content))
                foreach (var path in content) root.transform.Find(path.Split('#')[0]).gameObject.tag = path.Contains('#') ? path.Split('#')[1] : "Untagged";
            foreach (var view in views) root.transform.Find(view.Name).gameObject.AddComponent(view);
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
