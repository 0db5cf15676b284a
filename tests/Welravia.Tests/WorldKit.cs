using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using Welravia.Example;

namespace Welravia.Tests
{
    /// <summary>
    /// The host's part for a level: the level scene's field (as the scene asset holds it), the prefabs of the player,
    /// an NPC and a body (as the host's prefab assets hold them).
    /// </summary>
    public static class WorldKit
    {
        /// <summary>Boots the kernel (its dialogue manager with the game's database), names the level current and lays out the level's field.</summary>
        public static GameObject BootLevel()
        {
            Program.Boot(null);
            // A new play session: the game's static caches of scene objects start empty, as after Unity's domain reload.
            foreach (var type in new[] { typeof(MMTools), typeof(AutoSingletonManager<MMHelper>) })
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
                    if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? System.Activator.CreateInstance(field.FieldType) : null);
            DialogueLua.SetVariable("CurLevelName", "Level_Test");

            PreparePrefabs();
            var root = GameObject.CreatePlaceholder("_GameSceneRoot");
            var levelScene = root.AddComponent<LevelScene>();
            levelScene.sceneName = "Level_Test";
            levelScene.levelName = "Test";
            foreach (var part in new[] { "Characters", "Items", "Positions", "Tiles", "Settings", "Triggers" })
                GameObject.CreatePlaceholder(part, root.transform.Find("Field"));
            GameObject.CreatePlaceholder("CameraBoundary", root.transform.Find("Field")).AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
            var camera = GameObject.CreatePlaceholder("Main Camera", root.transform);
            camera.SetActive(false);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<Skybox>();
            camera.AddComponent<CameraMoveController>().smoothing = new Vector2(5f, 5f);
            camera.AddComponent<CameraFilter>();
            camera.AddComponent<FieldCamControlView>();
            camera.SetActive(true);
            // The kernel scene's UI camera, with its camera, sepia filter and view.
            var uiCamera = GameObject.Find("UICamera");
            uiCamera.SetActive(false);
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<CameraFilterPack_Color_Sepia>().enabled = false;
            uiCamera.AddComponent<UICamControlView>();
            uiCamera.SetActive(true);
            EngineLoop.Step();
            return root;
        }

        /// <summary>The player and NPC parents the host's prefabs hold, kept in the object pool the game takes
        /// characters from; the bodies are the host's body prefabs with their clips.</summary>
        private static void PreparePrefabs()
        {
            var player = new GameObject("Player");
            player.SetActive(false);
            player.AddComponent<BasePlayerTouchControllerVC>();
            player.AddComponent<BasePlayerGossipVC>();
            player.AddComponent<BasePlayerView>();
            AddTriggerParts(player).AddComponent<BasePlayerTriggerBoxVC>();
            player.transform.Find("TriggerBox").gameObject.tag = "PlayerTriggerBox";
            ObjectPoolingManager.Instance.PushToObjectPool("Player", player, "Player");

            var npc = new GameObject("Poole");
            npc.SetActive(false);
            npc.AddComponent<PolyNav.PolyNavAgent>();
            npc.AddComponent<BaseNPCView>();
            AddTriggerParts(npc).AddComponent<BaseNPCTriggerBoxVC>();
            GameObject.CreatePlaceholder("NameUI", npc.transform);
            var autoGossipBox = GameObject.CreatePlaceholder("AutoGossipTriggerBox", npc.transform);
            var autoGossipCollider = autoGossipBox.AddComponent<BoxCollider2D>();
            autoGossipCollider.isTrigger = true;
            autoGossipCollider.size = new Vector2(6f, 2f);
            autoGossipBox.AddComponent<BaseNPCAutoGossipTriggerBoxVC>();
            ObjectPoolingManager.Instance.PushToObjectPool("NPC", npc, "Poole");

            foreach (var bodyType in new[] { "Utterson", "Hyde", "Poole", "Poole_Sad" })
            {
                var body = Resources.Load<GameObject>("Prefabs/Characters/Bodies/" + bodyType);
                if (body.GetComponents<CharacterAutoAction>().Length > 0) continue;
                body.AddComponent<SkinnedMeshRenderer>();
                body.AddComponent<SmoothMoves.BoneAnimation>().mAnimationClips = Enumerable.Range(0, 9)
                    .SelectMany(i => new[] { "Stand_" + i, "Walk_" + i, "Bow_" + i })
                    .Select(n => new SmoothMoves.AnimationClipSM { animationName = n, wrapMode = n.StartsWith("Bow") ? WrapMode.Once : WrapMode.ClampForever })
                    .ToArray();
                body.AddComponent<CharacterAutoAction>();
            }
        }

        private static GameObject AddTriggerParts(GameObject parent)
        {
            GameObject.CreatePlaceholder("TriggerIcon", parent.transform).AddComponent<TriggerIconNewVC>();
            GameObject.CreatePlaceholder("BarkUI", parent.transform).AddComponent<PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProBarkUI>();
            var triggerBox = GameObject.CreatePlaceholder("TriggerBox", parent.transform);
            triggerBox.AddComponent<BoxCollider2D>().isTrigger = true;
            return triggerBox;
        }

        /// <summary>A portal of the level's field, as the scene holds it: it leads to the levels named.</summary>
        public static BasePortalView PlacePortal(string name, string levels, Vector3 position)
        {
            var portal = new GameObject(name);
            portal.SetActive(false);
            portal.transform.SetParent(GameObject.Find("_GameSceneRoot/Field").transform, false);
            portal.transform.position = position;
            var view = portal.AddComponent<BasePortalView>();
            view._LevelParameter = levels;
            GameObject.CreatePlaceholder("NameUI", portal.transform);
            GameObject.CreatePlaceholder("Arrow", portal.transform);
            AddTriggerParts(portal).AddComponent<BasePortalTriggerBoxVC>();
            portal.SetActive(true);
            EngineLoop.RunFor(0.2f);
            return view;
        }

        /// <summary>A named position of the level's field.</summary>
        public static void AddPosition(string name, Vector3 position)
        {
            var go = new GameObject(name, typeof(IsoObject));
            go.transform.SetParent(GameObject.Find("_GameSceneRoot/Field/Positions").transform, false);
            go.transform.position = position;
        }

        /// <summary>An event tile of the level's field, as the scene holds it.</summary>
        public static BaseEventTileView PlaceEventTile(string name, Vector3 position)
        {
            var tile = new GameObject(name);
            tile.SetActive(false);
            tile.transform.SetParent(GameObject.Find("_GameSceneRoot/Field/Tiles").transform, false);
            tile.transform.position = position;
            var view = tile.AddComponent<BaseEventTileView>();
            AddTriggerParts(tile).AddComponent<BaseEventTileTriggerBoxVC>();
            tile.SetActive(true);
            EngineLoop.RunFor(0.2f);
            return view;
        }

        /// <summary>Places an item as the level's setup does (its prefab as the host's item prefab holds it).</summary>
        public static BaseItemView PlaceItem(string name, Vector3 position)
        {
            var prefab = Resources.Load<GameObject>("Prefabs/Items/" + name);
            if (prefab.GetComponents<BaseItemView>().Length == 0)
            {
                prefab.AddComponent<BaseItemView>();
                var triggerBox = prefab.transform.Find("TriggerBox").gameObject;
                triggerBox.AddComponent<BoxCollider2D>().isTrigger = true;
                triggerBox.AddComponent<BaseItemTriggerBoxVC>();
            }
            var go = MMTools.CreateObject(ObjectType.Item, name, position, false, ObjectDirection.LeftDown);
            EngineLoop.RunFor(0.2f);
            return go.GetComponent<BaseItemView>();
        }

        /// <summary>Places a character as the level's setup does, and lets its view bind and set up.</summary>
        public static T Place<T>(string name, Vector3 position) where T : Component
        {
            var go = MMTools.CreateObject(ObjectType.Character, name, position, false, ObjectDirection.LeftDown);
            EngineLoop.RunFor(0.2f);
            return go.GetComponent<T>();
        }

        /// <summary>A tap on the screen where the world point is; the player walks there.</summary>
        public static void WalkTo(BasePlayerView player, Vector2 point)
        {
            var screen = Camera.main.WorldToScreenPoint(point);
            HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchUp(new HedgehogTeam.EasyTouch.Gesture { position = screen });
            EngineLoop.RunUntil(() => Vector2.Distance(player.transform.position, point) < 0.01f, 10f);
            EngineLoop.Step();
        }

        /// <summary>A tap on a scene object (touch down and up over it).</summary>
        public static void Tap(GameObject target)
        {
            var gesture = new HedgehogTeam.EasyTouch.Gesture { pickedObject = target };
            HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchDown(gesture);
            HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchUp(gesture);
        }

        /// <summary>The level starts as the level manager announces it (the cameras take the field).</summary>
        public static void StartLevel()
        {
            TestKit.Publish(new LevelStartReadyEvent { State = LevelStartReadyEventState.Start, LevelScene = Object.FindObjectOfType<LevelScene>() });
            EngineLoop.Step();
        }

        public static void SetStatus(GameStatus status)
        {
            TestKit.Publish(new GameStatusChangeCommand { NextStatus = status });
        }
    }
}
