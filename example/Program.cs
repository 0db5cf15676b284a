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
        /// <summary>The UI views a level scene holds: HUD, messages and popups (before the table, which uses it).</summary>
        public static readonly Type[] LevelUIViews =
        {
            typeof(GameHUDUIView), typeof(DateAndLocationUIView), typeof(QuestLogUIView), typeof(AdsHUDView), typeof(CurrencyUIView),
            typeof(GameMessageUIView), typeof(BaseSystemMessageUIView), typeof(BaseModalPopupUIView), typeof(PauseUIView),
            typeof(OptionUIView), typeof(TutorialUIView), typeof(BaseQuestPopupUIView),
            typeof(IAPShopUIView), typeof(PackagePopupRootView), typeof(SNSRewardUIView), typeof(PromotionHUDView),
            typeof(PromotionPopupRootView), typeof(CrownEventHUDView), typeof(CrownEventPopupUIView), typeof(SharingUIView), typeof(OperaPromotionUIView),
        };

        /// <summary>The journal screens a level scene holds (the quest, London and character journals share the
        /// journal's object: it finds them with GetComponent), the map, and the scene's event system.</summary>
        public static readonly Type[] JournalUIViews =
        {
            typeof(JournalUIView), typeof(AchievementUIView), typeof(IllustGalleryUIView), typeof(StoryReviewUIView),
            typeof(TimelineUIView), typeof(MapUIView), typeof(UnityEngine.EventSystems.EventSystem),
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

        /// <summary>Views that sit deeper than the scene root: the minigame views are on the level's UI canvas (the
        /// search game finds the level's field items two levels up, from the scene root).</summary>
        public static readonly Dictionary<Type, string> ViewParents = MinigameViews.ToDictionary(t => t, _ => "GameUICanvas");

        /// <summary>Scene name (or a name prefix ending in "_", e.g. every "Level_" scene) -> the types at its root
        /// (the scenes are engine assets, not rebuilt). A uFrame scene component sits on the root object itself,
        /// tagged with its type name; the views are children.</summary>
        public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
        {
            { "MainMenuScene", new[] { typeof(uFrame.Kernel.Scene), typeof(MainMenuRootView), typeof(MenuScreenView), typeof(SubMainMenuScreenView), typeof(BaseLanguageUIView),
                typeof(PolicyPopupView), typeof(StreamerWarningPopupView), typeof(WarningPopupView), typeof(CloudServiceUIView), typeof(CreditScreenView) } },
            // The screens that answer the game's data load and reset live through the menu and every level.
            { KernelScene, new[] { typeof(DebugUIRootView) }.Concat(LevelUIViews).Concat(JournalUIViews).ToArray() },
            { "LoadingScene", new[] { typeof(LoadingScene), typeof(LoadingSceneRootView) } },
            { "ChapterScene", new[] { typeof(ChapterScene), typeof(ChapterSceneRootView) } },
            { "Level_", new[] { typeof(LevelScene) }.Concat(MinigameViews).ToArray() },
        };

        /// <summary>Scenes whose root object has its own name: a level's root is "_GameSceneRoot" (the game finds
        /// "_GameSceneRoot/Field/..."), and its field is the LevelScene's levelField.</summary>
        public static readonly Dictionary<string, string> SceneRootNames = new Dictionary<string, string>
        {
            { "Level_", "_GameSceneRoot" },
        };

        /// <summary>Scene name (or prefix, as in Scenes) -> objects of the scene asset that its views count by index
        /// or find by tag rather than by name (paths under the scene root; "path#Tag" tags the object), laid out
        /// before the views (a view then goes on the object of its name that is already there).</summary>
        public static readonly Dictionary<string, string[]> ScenePaths = new Dictionary<string, string[]>
        {
            { KernelScene, JournalScenePaths() },
        };

        private static string[] JournalScenePaths()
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
            // The timeline's nodes, one for each quest of the database it shows, and the chapter's node.
            foreach (var node in new[] { "Quest_1", "Quest_2", "Quest_30" }.Concat(Enumerable.Range(18, 12).Select(n => "Quest_" + n)).Append("Chapter_1"))
                paths.Add("TimelineUIView/UIContainer/PanelBackground/PanelTimeline/ScrollViewTimeline/Viewport/Contents/" + node);
            return paths.ToArray();
        }

        /// <summary>The kernel scene (the uFrame scenes' DefaultKernelScene): the kernel and the views that live beside it.</summary>
        public const string KernelScene = "WelraviaKernelScene";

        /// <summary>View type -> the child object under which its instance holds child views, and their types (the
        /// views present in the host's scene under it; a view-first collection binding takes them).</summary>
        public static readonly Dictionary<Type, (string parent, Type[] views)> ChildViews = new Dictionary<Type, (string, Type[])>
        {
            { typeof(DebugUIRootView), ("_CollectionsParent", new[] { typeof(DashBoardDebugUIView), typeof(HudDebugUIView), typeof(DataDebugUIView),
                typeof(DialogueDebugUIView), typeof(LevelSelectionDebugUIView), typeof(LuaConsoleDebugUIView), typeof(SequenceConsoleDebugUIView),
                typeof(ConvenienceDebugUIView) }) },
            { typeof(GameMessageUIView), ("UIContainer/GameMessageUI", new[] { typeof(GameMessagePieceView), typeof(GameMessagePieceView), typeof(GameMessagePieceView) }) },
        };

        /// <summary>View type -> serialized values its scene instance carries that differ from the code's defaults
        /// (a value computed from the view's object where it is a reference into the scene).</summary>
        public static readonly Dictionary<Type, (string field, Func<Transform, object> value)[]> SceneValues = new Dictionary<Type, (string, Func<Transform, object>)[]>
        {
            { typeof(DebugUIRootView), new (string, Func<Transform, object>)[] { ("_CollectionsViewFirst", _ => true) } },
            { typeof(GameMessageUIView), new (string, Func<Transform, object>)[] {
                ("_GameMessagePieceCollectionParent", view => view.Find("UIContainer/GameMessageUI")), ("_GameMessagePieceCollectionViewFirst", _ => true) } },
        };

        /// <summary>Views on one object with another view (its GetComponent finds them there): view -> the views beside it.</summary>
        public static readonly Dictionary<Type, Type[]> SharedObjects = new Dictionary<Type, Type[]>
        {
            { typeof(GameHUDUIView), new[] { typeof(HintUIView), typeof(TeatimeHUDView) } },
        };

        /// <summary>What a scene sets in a view's inspector: the popups under a popup root, one per GDE item.</summary>
        public static readonly Dictionary<Type, Action<Component>> ViewContent = new Dictionary<Type, Action<Component>>
        {
            { typeof(PackagePopupRootView), c => ((PackagePopupRootView)c).packagePopupViews = PopupViews<PackagePopupView>(c, GDESchemaKeys.Game_StoreProduct, (v, key) => v.storeProductGDEKey = key) },
            { typeof(PromotionPopupRootView), c => ((PromotionPopupRootView)c).promotionPopupViews = PopupViews<PromotionPopupUIView>(c, GDESchemaKeys.Game_Promotion, (v, key) => v.promotionGDEKey = key) },
            { typeof(MapUIView), c =>
                {
                    var pieces = c.transform.Find("UIContainer/MapPieces");
                    SetField(c, "_MapPieceCollectionParent", pieces);
                    SetField(c, "_MapPieceCollectionViewFirst", true);
                    SetField(c, "mapPieceView", MapPieces.Select(name =>
                    {
                        var piece = GameObject.CreatePlaceholder(name, pieces).AddComponent<MapPieceView>();
                        piece._LevelGroup = (LevelGroup)Enum.Parse(typeof(LevelGroup), name);
                        // As the piece's prefab holds them: its button and point show only once its group is unlocked.
                        foreach (var part in new[] { "BtnMapPiece", "ImagePoint" }) piece.transform.Find(part).gameObject.SetActive(false);
                        return piece;
                    }).ToArray());
                }
            },
            // The achievement grid's buttons, each wired in the scene to its order's popup, which the scene holds hidden.
            { typeof(AchievementUIView), c =>
                {
                    var ui = c.transform.Find("UIContainer");
                    for (int i = 0; i < 25; i++)
                    {
                        var order = i;
                        ui.Find("Buttons/Button" + (i + 1)).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ((AchievementUIView)c).ShowPopup(order));
                    }
                    ui.Find("PnlPopup").gameObject.SetActive(false);
                }
            },
            // The main menu's credit button, wired to its command in the scene.
            { typeof(MenuScreenView), c => c.transform.Find("UIContainer/Background/Menu/ButtonCredit").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(((MenuScreenView)c).ExecuteSelectCredit) },
            // The minigame prefabs' settings: the lock's digits, the drug's cylinder and recipe, the tap game's level design.
            { typeof(ReadLetterMinigameUIView), c => LetterSettings((ReadLetterMinigameUIView)c) },
            { typeof(FindPasswordMinigameUIView), c =>
                {
                    for (int i = 1; i <= 4; i++) c.transform.Find("UIContainer/PnlLockPopup/ImageLock/PasswordNumbers/" + i).GetComponent<TMPro.TextMeshProUGUI>().text = "0";
                }
            },
            { typeof(MakeDrugMinigameUIView), c =>
                {
                    c.transform.Find("UIContainer/PnlRecipeBoard/PnlCylinderBoard/ImageCylinder").gameObject.AddComponent<UnityEngine.UI.Image>();
                    ((MakeDrugMinigameUIView)c).recipeAnswer = new List<string> { "ImageIngredient1,ImageIngredient2,ImageIngredient3,ImageIngredient4,ImageIngredient5" };
                }
            },
            { typeof(TouchMinigameUIView), c => SetField(c, "infos", new List<TouchGameLevelDesign> {
                new TouchGameLevelDesign { SpriteKey = "Sprite_Vase,Sprite_VaseBroken", LevelDesign = "Easy", BreakingSound = "Break_01" } }) },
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
            ("UICamera", new[] { typeof(Camera), typeof(CameraFilterPack_Color_Sepia), typeof(UICameraFilter), typeof(UICamControlView) }),
            ("LevelManager", new[] { typeof(BaseLevelManagerView) }),
        };

        /// <summary>What a kernel scene object's inspector sets before it wakes: the dialogue UI's subtitle controls are
        /// its PC and NPC panels' texts and continue buttons.</summary>
        public static readonly Dictionary<Type, Action<Component>> PrefabSettings = new Dictionary<Type, Action<Component>>
        {
            { typeof(MMDialogueUI), c =>
                {
                    var ui = (MMDialogueUI)c;
                    Func<string, TMPro.TextMeshProUGUI> text = path => ui.transform.Find(path).GetComponent<TMPro.TextMeshProUGUI>();
                    Func<string, UnityEngine.UI.Button> button = path => ui.transform.Find(path).GetComponent<UnityEngine.UI.Button>();
                    ui.dialogue.pcSubtitle = new PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProSubtitleControls
                    {
                        line = text("PnlDialogue/PnlPC/PC/PnlSubtitle/TextSubtitle"),
                        portraitName = text("PnlDialogue/PnlPC/PC/PnlSubtitle/PnlPCNameFrame/TextPCName"),
                        continueButton = button("PnlDialogue/PnlPC/BtnContinue"),
                    };
                    ui.dialogue.npcSubtitle = new PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProSubtitleControls
                    {
                        line = text("PnlDialogue/PnlNPC/NPC/PnlSubtitle/TextSubtitle"),
                        portraitName = text("PnlDialogue/PnlNPC/NPC/PnlSubtitle/PnlNPCNameFrame/TextNPCName"),
                        continueButton = button("PnlDialogue/PnlNPC/BtnContinueNPC"),
                    };
                }
            },
            // The UI camera's sepia filter (the past scenes' filter) is off until a sequence turns it on.
            { typeof(CameraFilterPack_Color_Sepia), c => ((Behaviour)c).enabled = false },
        };

        /// <summary>The GDE data file, shipped from src/Resources.</summary>
        public static string DataFile => Path.Combine(AppContext.BaseDirectory, "Resources", "gde_data.json");

        /// <summary>Boots the game as the host does: a fresh engine (on a restart, the device's prefs kept), the kernel
        /// scene, then the first scene.</summary>
        public static uFrameKernel Boot(string firstScene = "MainMenuScene", bool restart = false)
        {
            EngineLoop.Reset(restart);
            ReloadDomain();
            GDEDataManager.Init(DataFile);
            SceneManager.SceneBuilder = name => BuildScene(name);
            foreach (var (name, components) in KernelObjects)
            {
                var slash = name.LastIndexOf('/');
                var parent = slash < 0 ? null : GameObject.Find(name.Substring(0, slash)).transform;
                // The views' serialized view fields are empty in the scene: plain objects, not placeholders.
                var kernelSceneObject = components.All(t => typeof(uFrame.MVVM.Views.ViewBase).IsAssignableFrom(t))
                    ? new GameObject(name.Substring(slash + 1))
                    : GameObject.CreatePlaceholder(name.Substring(slash + 1), parent);
                kernelSceneObject.SetActive(false);
                foreach (var type in components)
                {
                    var component = kernelSceneObject.AddComponent(type);
                    if (PrefabSettings.TryGetValue(type, out var settings)) settings(component);
                }
                kernelSceneObject.SetActive(true);
            }
            FillPrefabs();
            SceneManager.sceneLoaded += (scene, mode) => FillViewContent(scene);
            var kernelObject = new GameObject("uFrameKernel");
            foreach (var type in KernelComponents) GameObject.CreatePlaceholder(type.Name, kernelObject.transform).AddComponent(type);
            var kernel = kernelObject.AddComponent<uFrameKernel>();
            var kernelScene = BuildScene(KernelScene);
            kernelScene.transform.Find("GameUICanvas").GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);
            FillViewContent(kernelScene.scene);
            EngineLoop.RunUntil(() => uFrameKernel.IsKernelLoaded, 10f);
            EngineLoop.Step(); // every component of the kernel scene takes the loaded kernel
            // The saved version is first brought up to the game's (a save of an older version is then patched as it loads).
            MMTools.CheckAndUpdateVersion();
            // The game's start (its kernel scene code, not in the scripts) loads the saved data, as GDE's data file.
            uFrameKernel.EventAggregator.Publish(new LoadAllDataCommand());
            if (firstScene != null) SceneManager.LoadScene(firstScene, LoadSceneMode.Additive);
            return kernel;
        }

        /// <summary>
        /// What Unity's domain reload does before play: the static caches the game keeps of scene objects and view
        /// models (MMTools, MMHelper's singleton) start empty and the dialogue language is unset, so a second boot in one process does not see the first one's.
        /// </summary>
        private static void ReloadDomain()
        {
            foreach (var type in new[] { typeof(MMTools), typeof(AutoSingletonManager<MMHelper>) })
            foreach (var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly && !field.FieldType.IsValueType) field.SetValue(null, null);
            }
            Localization.Language = string.Empty;
        }

        private static GameObject BuildScene(string sceneName)
        {
            var prefix = sceneName.Contains('_') ? sceneName.Substring(0, sceneName.IndexOf('_') + 1) : null;
            if (!Scenes.TryGetValue(sceneName, out var views) && (prefix == null || !Scenes.TryGetValue(prefix, out views))) return null;
            var root = GameObject.CreatePlaceholder(SceneRootNames.TryGetValue(prefix ?? sceneName, out var rootName) ? rootName : sceneName);
            if (ScenePaths.TryGetValue(sceneName, out var paths) || (prefix != null && ScenePaths.TryGetValue(prefix, out paths)))
                foreach (var path in paths) root.transform.Find(path.Split('#')[0]).gameObject.tag = path.Contains('#') ? path.Split('#')[1] : "Untagged";
            if (prefix == "Level_") BuildField(root.transform, sceneName.Substring(prefix.Length));
            foreach (var type in views)
            {
                if (!typeof(uFrame.Kernel.Scene).IsAssignableFrom(type))
                    AddView(type, ViewParents.TryGetValue(type, out var parent) ? root.transform.Find(parent) : root.transform);
                else
                {
                    if (type != typeof(uFrame.Kernel.Scene)) root.tag = type.Name;
                    if (root.AddComponent(type) is LevelScene level) level.levelField = root.transform.Find("Field").gameObject;
                }
            }
            return root;
        }

        /// <summary>
        /// Scene content that the game's code finds by position (GetChild, childCount) rather than by name, laid out
        /// under a view's object before the view wakes: the tutorial's page circles (one for each tutorial page of
        /// the data) and its three image slots.
        /// </summary>
        public static readonly Dictionary<Type, Action<Transform>> SceneContent = new Dictionary<Type, Action<Transform>>
        {
            { typeof(TutorialUIView), view =>
                {
                    AddChildren(view.Find("UIContainer/PageCircles"), "PageCircle",
                        GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_Tutorial, out var pages) ? pages.Count : 0, typeof(UnityEngine.UI.Image));
                    AddChildren(view.Find("UIContainer/ImageContainer"), "Image", 3, typeof(UnityEngine.UI.Image));
                }
            },
            // The main menu's menu panel, hidden under tap-to-start in the scene.
            { typeof(MenuScreenView), view => view.Find("UIContainer/Background/Menu").gameObject.SetActive(false) },
            // The minigame prefabs' behaviour trees (their groups and the variables their tasks share) and the letter board.
            { typeof(MinigameUIView), view =>
                {
                    for (int i = 0; i < 4; i++) Tree(view.Find("Chasing/Chasing" + (i + 1)), i);
                    foreach (var manager in new[] { "RunawayManager", "ChasingManager" })
                        BehaviorDesigner.Runtime.GlobalVariables.Instance.SetVariable(manager, new BehaviorDesigner.Runtime.SharedGameObject());
                }
            },
            { typeof(TouchMinigameUIView), view =>
                {
                    Tree(view.Find("UIContainer"), 0);
                    Tree(view.Find("UIContainer"), 1).SetVariable("Level", new BehaviorDesigner.Runtime.SharedString());
                    Tree(view.Find("UIContainer/TouchGame"), 0);
                    Tree(view.Find("UIContainer/TouchGame"), 1);
                }
            },
            { typeof(SearchItemMinigameUIView), view =>
                {
                    var manager = view.Find("UIContainer/SearchItemMinigameManager");
                    Tree(manager, 0).SetVariable("timer", new BehaviorDesigner.Runtime.SharedFloat());
                    Tree(manager, 1).SetVariable("items", new BehaviorDesigner.Runtime.SharedGameObjectList());
                    BehaviorDesigner.Runtime.GlobalVariables.Instance.SetVariable("SearchItemMinigameManager", new BehaviorDesigner.Runtime.SharedGameObject());
                }
            },
            { typeof(ReadLetterMinigameUIView), view => LetterBoard(view.Find("UIContainer/PnlLetter/PnlGame")) },
        };

        private static BehaviorDesigner.Runtime.BehaviorTree Tree(Transform on, int group)
        {
            var tree = on.gameObject.AddComponent<BehaviorDesigner.Runtime.BehaviorTree>();
            tree.Group = group;
            return tree;
        }

        /// <summary>The read-letter prefab's letter board: six keyword bars over the letter's cursive words and the
        /// cursor that runs along the lines (speeds and lines as the prefab sets them).</summary>
        private static void LetterBoard(Transform game)
        {
            for (int i = 1; i <= 6; i++)
            {
                var bar = GameObject.CreatePlaceholder("Bar_" + i, game.Find("KeywordBars"));
                bar.AddComponent<BoxCollider2D>().isTrigger = true;
                bar.AddComponent<KeywordBarView>();
            }
            var cursorObject = GameObject.CreatePlaceholder("Cursor", game);
            cursorObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-325f, 0f);
            cursorObject.AddComponent<BoxCollider2D>().isTrigger = true;
            cursorObject.AddComponent<Rigidbody2D>();
            var cursor = cursorObject.AddComponent<LetterCursorView>();
            SetField(cursor, "_speedsPerQuest", new List<string> { "1,1,1,1" });
            SetField(cursor, "_linePosition", Enumerable.Range(0, 4).Select(i => new LinePosition { YPosition = -100f * i, EndXPosition = 325f }).ToList());
        }

        /// <summary>The read-letter prefab's settings: its cursor and keyword bars (view first), the first letter's two
        /// cursive words.</summary>
        private static void LetterSettings(ReadLetterMinigameUIView view)
        {
            var game = view.transform.Find("UIContainer/PnlLetter/PnlGame");
            Unblank(view, "_Cursor", game.Find("Cursor").GetComponent<LetterCursorView>());
            SetField(view, "_KeywordBarCollectionParent", game.Find("KeywordBars"));
            SetField(view, "_KeywordBarCollectionViewFirst", true);
            var words = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                var word = GameObject.CreatePlaceholder("Cursive" + i, view.transform);
                word.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-100f + 300f * i, -100f * i, 0f);
                word.GetComponent<RectTransform>().sizeDelta = new Vector2(60f, 30f);
                word.AddComponent<UnityEngine.UI.Image>();
                words.Add(word);
            }
            SetField(view, "_infos", new List<LetterSettingInfo> { new LetterSettingInfo { MinigameNumber = 1, LetterLength = 4, CursiveLetters = words } });
            SetField(view, "_fifthAndSixthLines", new GameObject[0]);
            SetField(view, "_seventhAndEighthLines", new GameObject[0]);
        }

        /// <summary>A serialized reference the scene sets: the blank stand-in made for it goes, the value comes.</summary>
        private static void Unblank(Component view, string field, object value)
        {
            view.transform.Find(field).gameObject.SetActive(false);
            SetField(view, field, value);
        }

        private static void AddChildren(Transform parent, string name, int count, Type component)
        {
            for (int i = 0; i < count; i++) GameObject.CreatePlaceholder(name + i, parent).AddComponent(component);
        }

        private static void AddView(Type type, Transform parent)
        {
            // An object of the view's name laid out by ScenePaths (without that view yet) takes it; otherwise a new one.
            var go = parent.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == type.Name && g.GetComponents<Component>().All(c => c.GetType() != type))
                ?? GameObject.CreatePlaceholder(type.Name, parent);
            if (SharedObjects.TryGetValue(type, out var shared)) foreach (var other in shared) go.AddComponent(other);
            if (SceneContent.TryGetValue(type, out var content)) content(go.transform);
            var view = go.AddComponent(type);
            if (SceneValues.TryGetValue(type, out var values))
                foreach (var (field, value) in values) SetField(view, field, value(go.transform));
            if (ChildViews.TryGetValue(type, out var children))
                foreach (var child in children.views) AddView(child, go.transform.Find(children.parent));
        }

        private static void SetField(object target, string name, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (field == null) continue;
                field.SetValue(target, value);
                return;
            }
        }

        private static void FillViewContent(UnityEngine.SceneManagement.Scene scene)
        {
            foreach (var view in scene.GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).ToArray())
                if (ViewContent.TryGetValue(view.GetType(), out var fill)) fill(view);
        }

        /// <summary>The map's six pieces, each named after its level group (the database's "LevelGroup_" + name location) and set to it.</summary>
        public static readonly string[] MapPieces = { "Mayfair", "Soho", "Westminster", "Marylebone", "Whitechapel", "Limehouse" };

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

        /// <summary>Level name -> what its scene's field holds beyond every level's parts (the Main Camera, the camera
        /// boundary, the parts under Field and the level's entrance), by path under Field: the named positions its data
        /// places objects at, its portals (a path without a part) with the levels they lead to, its event tiles, and the
        /// items its search-item game names (under Minigame).</summary>
        public static readonly Dictionary<string, (string path, Vector2 at, string levels)[]> LevelFields = new Dictionary<string, (string, Vector2, string)[]>
        {
            { "UttersonsMansion", new (string, Vector2, string)[] {
                ("Positions/Pos_Hall", new Vector2(-3f, 2f), null), ("Positions/Pos_Study", new Vector2(5f, 0f), null),
                ("Portal_Soho", new Vector2(-5f, 0f), "Soho"), ("Portal_Lab", new Vector2(0f, 4f), "JekyllsLab"),
                ("Tiles/Tile_Door", new Vector2(0f, -3f), null),
                ("Minigame/Item_Chair", new Vector2(-2f, -5f), null), ("Minigame/Item_Fireplace", new Vector2(-1f, -5f), null),
                ("Minigame/Item_Sofa", new Vector2(1f, -5f), null), ("Minigame/Item_BottomDrawer", new Vector2(2f, -5f), null) } },
        };

        /// <summary>A level scene's field and its Main Camera, as the level's scene asset holds them.</summary>
        private static void BuildField(Transform root, string level)
        {
            var field = root.Find("Field");
            // The scene holds the field inactive: the level start turns it on once its setup has begun.
            field.gameObject.SetActive(false);
            foreach (var part in new[] { "Characters", "Items", "Positions", "Tiles", "Settings", "Triggers", "Minigame" }) field.Find(part);
            field.Find("CameraBoundary").gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
            FieldObject(field, "Positions/Entrances/Entrance_" + level, Vector2.zero, typeof(IsoObject), typeof(Entrance)).GetComponent<Entrance>().direction = ObjectDirection.LeftDown;
            foreach (var (path, at, levels) in LevelFields.TryGetValue(level, out var parts) ? parts : new (string, Vector2, string)[0])
            {
                if (path.StartsWith("Positions/")) FieldObject(field, path, at, typeof(IsoObject));
                else if (path.StartsWith("Tiles/")) TriggerObject(FieldObject(field, path, at), typeof(BaseEventTileView), typeof(BaseEventTileTriggerBoxVC));
                else if (path.StartsWith("Minigame/"))
                    GameObject.CreatePlaceholder("TriggerIcon", FieldObject(field, path, at, typeof(SpriteRenderer)).transform).AddComponent<UnityEngine.UI.Button>();
                else TriggerObject(FieldObject(field, path, at), typeof(BasePortalView), typeof(BasePortalTriggerBoxVC), portal => ((BasePortalView)portal)._LevelParameter = levels);
            }
            // The field's camera as the game draws it: 100 pixels a unit of the 1920x1080 UI canvas (the kernel scene's).
            var camera = GameObject.CreatePlaceholder("Main Camera", root);
            camera.SetActive(false);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographicSize = 5.4f;
            camera.AddComponent<Skybox>();
            var mover = camera.AddComponent<CameraMoveController>();
            mover.smoothing = new Vector2(5f, 5f);
            mover.isFollowing = true;
            camera.AddComponent<CameraFilter>();
            camera.AddComponent<FieldCamControlView>();
            camera.SetActive(true);
        }

        private static GameObject FieldObject(Transform field, string path, Vector2 at, params Type[] components)
        {
            var slash = path.LastIndexOf('/');
            var go = GameObject.CreatePlaceholder(path.Substring(slash + 1), slash < 0 ? field : field.Find(path.Substring(0, slash)));
            go.transform.position = at;
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        /// <summary>A field object that the player's trigger box meets: its view (with what its inspector sets) and its
        /// trigger parts, the trigger box carrying its own view.</summary>
        private static void TriggerObject(GameObject go, Type view, Type triggerBox, Action<Component> settings = null)
        {
            go.SetActive(false);
            var component = go.AddComponent(view);
            settings?.Invoke(component);
            TriggerParts(go).AddComponent(triggerBox);
            LinkParts(go);
            go.SetActive(true);
        }

        /// <summary>What a prefab's or field object's inspector links: its components' empty references to components
        /// that its children carry (a view's trigger box, trigger icon and name text).</summary>
        private static void LinkParts(GameObject go)
        {
            var parts = go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject != go && !(c is Transform)).ToArray();
            foreach (var component in go.GetComponents<Component>())
                for (var t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var field in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (typeof(Component).IsAssignableFrom(field.FieldType) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsNotSerialized
                            && field.GetValue(component) == null && parts.FirstOrDefault(field.FieldType.IsInstanceOfType) is Component part) field.SetValue(component, part);
        }

        /// <summary>A field object's trigger icon, bark UI and trigger box (returned, for its trigger box view).</summary>
        private static GameObject TriggerParts(GameObject parent)
        {
            GameObject.CreatePlaceholder("TriggerIcon", parent.transform).AddComponent<TriggerIconNewVC>();
            GameObject.CreatePlaceholder("BarkUI", parent.transform).AddComponent<PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProBarkUI>();
            var triggerBox = GameObject.CreatePlaceholder("TriggerBox", parent.transform);
            triggerBox.AddComponent<BoxCollider2D>().isTrigger = true;
            return triggerBox;
        }

        private static bool _prefabsFilled;

        /// <summary>The prefab assets the game loads from Resources (its object pool takes characters made from them), as
        /// the host's prefabs hold them: the player's parent (tagged "Player") and the NPCs' parent, the body of each body
        /// type the data names (its SmoothMoves clips: the data's idle animation, the code's stand and walk and a bow
        /// played once, in each direction) and each item of the database.</summary>
        private static void FillPrefabs()
        {
            if (_prefabsFilled) return;
            _prefabsFilled = true;
            var player = Resources.Load<GameObject>("Prefabs/Characters/Parents/Player");
            player.tag = "Player";
            player.AddComponent<BasePlayerTouchControllerVC>();
            player.AddComponent<BasePlayerGossipVC>();
            player.AddComponent<BasePlayerView>();
            TriggerParts(player).AddComponent<BasePlayerTriggerBoxVC>();
            player.transform.Find("TriggerBox").gameObject.tag = "PlayerTriggerBox";
            LinkParts(player);

            var npc = Resources.Load<GameObject>("Prefabs/Characters/Parents/NPC");
            npc.AddComponent<PolyNav.PolyNavAgent>();
            npc.AddComponent<BaseNPCView>();
            TriggerParts(npc).AddComponent<BaseNPCTriggerBoxVC>();
            GameObject.CreatePlaceholder("TextName", npc.transform.Find("NameUI")).AddComponent<TMPro.TextMeshProUGUI>();
            var autoGossipBox = npc.transform.Find("AutoGossipTriggerBox").gameObject;
            var autoGossipCollider = autoGossipBox.AddComponent<BoxCollider2D>();
            autoGossipCollider.isTrigger = true;
            autoGossipCollider.size = new Vector2(6f, 2f);
            autoGossipBox.AddComponent<BaseNPCAutoGossipTriggerBoxVC>();
            LinkParts(npc);

            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_ObjectStatusData, out var statuses);
            foreach (var status in statuses.Select(key => new GDEGame_ObjectStatusDataData(key)).Where(s => !string.IsNullOrEmpty(s.bodyType)).GroupBy(s => s.bodyType))
            {
                var body = Resources.Load<GameObject>("Prefabs/Characters/Bodies/" + status.Key);
                body.AddComponent<SkinnedMeshRenderer>();
                body.AddComponent<SmoothMoves.BoneAnimation>().mAnimationClips = status.Select(s => s.defaultAnimationName.Split('_')[0])
                    .Concat(new[] { "Stand", "Walk", "Bow" }).Distinct().SelectMany(clip => Enumerable.Range(0, 9).Select(i => clip + "_" + i))
                    .Select(n => new SmoothMoves.AnimationClipSM { animationName = n, wrapMode = n.StartsWith("Bow") ? WrapMode.Once : WrapMode.ClampForever })
                    .ToArray();
                body.AddComponent<CharacterAutoAction>();
            }

            foreach (var actor in DialogueManager.MasterDatabase.actors.Where(a => a.LookupValue("ObjectType") == "Item"))
            {
                var item = Resources.Load<GameObject>("Prefabs/Items/" + actor.Name);
                item.AddComponent<BaseItemView>();
                var triggerBox = item.transform.Find("TriggerBox").gameObject;
                triggerBox.AddComponent<BoxCollider2D>().isTrigger = true;
                triggerBox.AddComponent<BaseItemTriggerBoxVC>();
                LinkParts(item);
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
