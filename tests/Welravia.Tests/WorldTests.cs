/*
 * Plays the game's field as a player would, through WorldKit's taps and walks. It also drives
 * sequencer commands, object helpers and behavior tree tasks directly, and checks where
 * characters, the camera and effects end up. Each test starts a new game in the mansion level.
 * Tests record published commands with TestKit before acting, so Single() sees only what the
 * action publishes. Positions used: Pos_Hall reads back as (-3, 2) and Pos_Study as (5, 0).
 */
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class WorldTests
    {
        [Fact]
        public void PlayerWalksWhereTheScreenIsTappedOnlyWhenControllable()
        {
            TestKit.StartNewGame();
            var player = MMTools.Player;
            Assert.Equal("Utterson", player.BasePlayer.NameInDB);

            // WalkTo taps the screen at the world point and runs frames until the player is within
            // 0.01 of it or 10 s pass.
            WorldKit.WalkTo(player, new Vector2(2f, -1f));
            Assert.Equal(2f, player.transform.position.x, 2);

            // In the Event status the player is not controllable, so the next tap leaves it at x =
            // 2; that WalkTo runs its full 10 s before returning.
            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            Assert.False(player.BasePlayer.IsControllable);
            WorldKit.WalkTo(player, new Vector2(-2f, -1f));
            Assert.Equal(2f, player.transform.position.x, 2);
        }

        // From the start: New game's level has the player, Poole and the portals where its scene and data put them.
        [Fact]
        public void NewGamesPlayerWalksToATapTalksToPooleAndLeavesByTheOpenPortal()
        {
            // The recorder of level starts lets the portal's level change be awaited below as the
            // second start.
            var starts = TestKit.StartNewGame();
            var player = MMTools.Player;
            var popups = TestKit.Record<ShowQuestPopupUICommand>();
            var transitions = TestKit.Record<SceneTransitionCommand>();
            var pooleIcon = WorldKit.Icon(WorldKit.Character<BaseNPCView>("Poole"));
            // The talk icon is off at the start position; it is expected on after walking to (4.5,
            // 0).
            Assert.False(pooleIcon.IsTriggerIconActive);

            WorldKit.WalkTo(player, new Vector2(0f, 3.5f));
            Assert.Equal(new Vector2(0f, 3.5f), (Vector2)player.transform.position);
            // Without the Lua unlock used by the lab-portal test, the lab portal's icon stays off
            // at this spot, where that test expects it on.
            Assert.False(WorldKit.Icon(GameObject.Find("_GameSceneRoot/Field/Portal_Lab").transform).IsTriggerIconActive);

            WorldKit.WalkTo(player, new Vector2(4.5f, 0f));
            Assert.True(pooleIcon.IsTriggerIconActive);
            Assert.Equal("Quest/Poole", pooleIcon.ConversationInfo.Name);
            // Tapping the icon publishes one quest popup, for the quest's entry 1.
            WorldKit.Tap(pooleIcon.gameObject);
            var popup = Object.FindObjectOfType<BaseQuestPopupUIView>();
            Assert.Equal(1, popups.Single().QuestInfo.EntryNum);
            Assert.True(popup.BaseQuestPopupUI.IsActive);
            // Cancel closes the popup, and the walk then goes on to the Soho portal.
            TestKit.Child<UnityEngine.UI.Button>(popup, "ButtonCancel").onClick.Invoke();

            WorldKit.WalkTo(player, new Vector2(-4.5f, 0f));
            var portalIcon = WorldKit.Icon(GameObject.Find("_GameSceneRoot/Field/Portal_Soho").transform);
            Assert.True(portalIcon.IsTriggerIconActive);
            WorldKit.Tap(portalIcon.gameObject);
            // Exactly one transition is published, unloading the mansion and loading Soho.
            Assert.Equal(("Level_UttersonsMansion", "Level_Soho"), (transitions.Single().UnloadSceneName, transitions.Single().LoadSceneName));
            TestKit.RunUntilLevelStarted(starts, 2);
            // After the second level start, only Soho remains loaded.
            Assert.Equal(new[] { "Level_Soho" }, TestKit.LoadedScenes);
        }

        // From the start: the lab's portal, unlocked by Lua typed in the debug console, shows its icon and leads to the lab.
        [Fact]
        public void ThePortalThatLuaUnlocksShowsItsIconAndTakesThePlayerToItsLevel()
        {
            var starts = TestKit.StartNewGame();
            // Opens the debug UI's Lua console; onEndEdit runs the typed line as if the player had
            // submitted it.
            Object.FindObjectOfType<DebugUIRootView>().transform.Find("_SelectLuaConsoleButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Object.FindObjectOfType<LuaConsoleDebugUIView>().inputLuaCommand.onEndEdit.Invoke("SetPortalUnlocked(\"Portal_Lab\", true)");

            // At (0, 3.5), where the new-game test saw this icon off, the unlocked portal's icon
            // is on.
            WorldKit.WalkTo(MMTools.Player, new Vector2(0f, 3.5f));
            var icon = WorldKit.Icon(GameObject.Find("_GameSceneRoot/Field/Portal_Lab").transform);
            Assert.True(icon.IsTriggerIconActive);
            WorldKit.Tap(icon.gameObject);
            TestKit.RunUntilLevelStarted(starts, 2);
            Assert.Equal(new[] { "Level_JekyllsLab" }, TestKit.LoadedScenes);
        }

        [Fact]
        public void ComingNearAnNPCShowsItsNameAndItsAutoGossip()
        {
            TestKit.StartNewGame();
            var npc = WorldKit.Character<BaseNPCView>("Poole");
            var bark = npc.transform.Find("BarkUI").GetComponent<PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProBarkUI>();
            // The name and bark show at (1.5, 0) while the talk icon stays off.
            Assert.False(npc.BaseNPC.TextName.enabled);

            WorldKit.WalkTo(MMTools.Player, new Vector2(1.5f, 0f));
            Assert.True(npc.BaseNPC.TextName.enabled);
            Assert.Equal("Evening, sir.", bark.textMeshProUGUI.text);
            Assert.False(WorldKit.Icon(npc).IsTriggerIconActive);
        }

        [Fact]
        public void ATapOnThePlayersGossipIconBarksItsLineAndHidesTheIconWhileItShows()
        {
            TestKit.StartNewGame();
            var player = MMTools.Player;
            var icon = WorldKit.Icon(player);
            Assert.True(icon.IsTriggerIconActive);

            // One frame after the tap, the icon is hidden and the bark text is the gossip line.
            WorldKit.Tap(icon.gameObject);
            EngineLoop.Step();
            Assert.False(icon.IsTriggerIconActive);
            Assert.Equal("A quiet house.", player.transform.Find("BarkUI").GetComponent<PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProBarkUI>().textMeshProUGUI.text);
        }

        [Fact]
        public void AnItemsIconStartsItsActionConversation()
        {
            TestKit.StartNewGame();
            // The letter is placed at Pos_Hall, (-3, 2); walking to (-3, 1.5) brings the player
            // 0.5 from it, close enough for its icon to show.
            DialogueManager.PlaySequence("Appear(Item, Letter, Position, Pos_Hall)");
            EngineLoop.RunFor(0.2f);
            var item = MMTools.GetObject(ObjectType.Item, "Letter");
            var actions = TestKit.Record<StartActionConversationCommand>();
            var icon = WorldKit.Icon(item.transform);

            WorldKit.WalkTo(MMTools.Player, new Vector2(-3f, 1.5f));
            Assert.True(icon.IsTriggerIconActive);
            WorldKit.Tap(icon.gameObject);
            // One StartActionConversationCommand is published, for the letter's action
            // conversation.
            Assert.Equal("Action/Letter", actions.Single().ConversationInfo.Name);
        }

        [Fact]
        public void SteppingOnAnEventTileStartsItsEvent()
        {
            TestKit.StartNewGame();
            var events = TestKit.Record<StartEventCommand>();

            // The walk ends on an event tile; stepping on it publishes one StartEventCommand, with
            // no tap.
            WorldKit.WalkTo(MMTools.Player, new Vector2(0f, -2.8f));
            Assert.Equal("Direction/Tile_Door", events.Single().ConversationInfo.Name);
        }

        [Fact]
        public void TheFieldCameraTakesTheLevelsBackgroundAndFollowsThePlayerUntilTheLevelEnds()
        {
            TestKit.StartNewGame();
            var player = MMTools.Player;
            var camera = Camera.main;
            Assert.Equal("UttersonsMansion_Background", camera.GetComponent<Skybox>().material.name);
            // The camera starts centred on the player in x and y.
            Assert.Equal((Vector2)player.transform.position, (Vector2)camera.transform.position);

            WorldKit.WalkTo(player, new Vector2(8f, 1f));
            // Two more seconds let the following camera catch up past x = 4.
            EngineLoop.RunFor(2f);
            Assert.True(camera.transform.position.x > 4f);

            // After the level-end event, the camera stays put even when the player is moved to x =
            // -8.
            TestKit.Publish(new LevelEndReadyEvent { State = LevelEndReadyEventState.End });
            float x = camera.transform.position.x;
            player.transform.position = new Vector3(-8f, 1f, 0f);
            EngineLoop.RunFor(1f);
            Assert.Equal(x, camera.transform.position.x);
        }

        [Fact]
        public void CameraSequencerCommandsZoomAndFilterTheViewAndStop()
        {
            TestKit.StartNewGame();
            var size = Camera.main.orthographicSize;

            // All commands finish within the 3 s run: the last one, UICameraFade at 2.1 s, takes
            // 0.3 s and ends at 2.4 s.
            var sequencer = DialogueManager.PlaySequence("CameraZoom(2, 0.5); CameraFade(out, 0.3); CameraShake(0.2, 0.2, 1, 0.3); " +
                "CameraFixAt(Character, Poole, 10)@1; UICameraFade(out, 0.3)@2.1; UICamFlashback(true); UICamPastSceneFilter(true)");
            EngineLoop.RunFor(3f);
            // CameraZoom with 2 is expected to halve the orthographic size; for example, 5 becomes
            // 2.5.
            Assert.Equal(size / 2f, Camera.main.orthographicSize, 3);
            Assert.Equal(Color.black, Camera.main.GetComponent<CameraFilter>().screenColor);
            // After CameraFixAt on Poole at 1 s, the camera is expected at (5, 0).
            Assert.Equal(5f, Camera.main.transform.position.x, 2);
            Assert.Equal(0f, Camera.main.transform.position.y, 2);
            Assert.Equal(Color.black, GameObject.Find("UICamera").GetComponent<UICameraFilter>().screenColor);
            Assert.True(GameObject.Find("UICamera").GetComponent<CameraFilterPack_Color_Sepia>().enabled);
            Assert.False(sequencer.IsPlaying);
        }

        [Fact]
        public void FxSequencerCommandsRainOnTheFieldAndGeneratePlayStopAndClearTheirFx()
        {
            TestKit.StartNewGame();
            var player = MMTools.Player;
            // Timeline: PlayFx at 0.1 s, StopFx at 0.2 s and ClearFx at 0.3 s, so the checks at
            // 0.15 s, 0.25 s and 1.0 s fall between them.
            var sequencer = DialogueManager.PlaySequence("ControlRainFx(40, 0.5); GenerateFx(Smoke, Fx_Smoke, 1, 2); GenerateFxToTarget(Glow, Fx_Glow, Character, Player, true); PlayFx(Smoke)@0.1; StopFx(Smoke)@0.2; ClearFx()@0.3");
            EngineLoop.RunFor(0.15f);
            var smoke = GameObject.Find("Smoke").GetComponent<ParticleSystem>();
            // GenerateFx places the Smoke effect at the given (1, 2).
            Assert.Equal(new Vector3(1f, 2f, 0f), smoke.transform.position);
            Assert.True(smoke.isPlaying);
            // GenerateFxToTarget puts Glow under the player's transform.
            Assert.True(player.transform.Find("Glow").GetComponent<ParticleSystem>().isPlaying);
            EngineLoop.RunFor(0.1f);
            Assert.False(smoke.isPlaying);
            EngineLoop.RunFor(0.75f);
            Assert.Null(GameObject.Find("Smoke"));
            Assert.Null(GameObject.Find("Glow"));
            // The rain is one particle system under the main camera, emitting 40 per second from
            // ControlRainFx(40, ...).
            var rain = Camera.main.GetComponentsInChildren<ParticleSystem>().Single();
            Assert.Equal(40f, rain.emission.rateOverTime.constant);
            Assert.False(sequencer.IsPlaying);

            // ClearRainFx removes the rain system within 0.2 s.
            DialogueManager.PlaySequence("ClearRainFx()");
            EngineLoop.RunFor(0.2f);
            Assert.Empty(Camera.main.GetComponentsInChildren<ParticleSystem>());
        }

        [Fact]
        public void CharacterSequencerCommandsTurnAndHideACharacterAndStop()
        {
            TestKit.StartNewGame();
            var npc = WorldKit.Character<BaseNPCView>("Poole");

            // Direction index 6 turns Poole to face right, and Disappear at 0.1 s deactivates it;
            // both are done by 0.5 s.
            var sequencer = DialogueManager.PlaySequence("CharacterDirection(Poole, 6); Disappear(Character, Poole, true, false)@0.1");
            EngineLoop.RunFor(0.5f);
            Assert.True(npc.characterAutoAction.flipToRight);
            Assert.False(npc.gameObject.activeSelf);
            Assert.False(sequencer.IsPlaying);
        }

        [Fact]
        public void SequencerCommandsBringACharacterWalkItAndChangeThePlayer()
        {
            TestKit.StartNewGame();
            var player = MMTools.Player;
            var changes = TestKit.Record<PlayerCharacterChangedEvent>();

            // ChangePlayer runs at 0.1 s and CharacterMove at 0.2 s; after 5 s, Poole has walked
            // from Pos_Hall to Pos_Study, (5, 0).
            var sequencer = DialogueManager.PlaySequence("Appear(Character, Poole, Position, Pos_Hall, false); CharacterMove(Poole, Position, Pos_Study)@0.2; ChangePlayer(Hyde)@0.1");
            EngineLoop.RunFor(5f);
            var poole = MMTools.GetObject(ObjectType.Character, "Poole");
            Assert.Equal(new Vector2(5f, 0f), (Vector2)poole.transform.position);
            // The player change shows in the view, in the Lua actor field, in one
            // PlayerCharacterChangedEvent, and in the speed of 4 the test expects for Hyde.
            Assert.Equal(FellowName.Hyde, player.BasePlayer.CharacterType);
            Assert.Equal("Hyde", DialogueLua.GetActorField("Player", "CharacterType").AsString);
            Assert.Equal("Hyde", changes.Single().nextPlayerName);
            Assert.Equal(4f, player.BasePlayer.Speed);
            Assert.False(sequencer.IsPlaying);
        }

        [Fact]
        public void AnimationSequencerCommandsPlayAClipToItsEndAndPlaceACharacter()
        {
            TestKit.StartNewGame();
            var npc = WorldKit.Character<BaseNPCView>("Poole");
            var bones = npc.body.GetComponent<SmoothMoves.BoneAnimation>();

            // Bow with 1 plays the clip Bow_1, and the sequencer keeps playing until the clip
            // ends; CharacterPosition places Poole at once.
            var sequencer = DialogueManager.PlaySequence("CharacterAnimation(Poole, Bow, 1); CharacterPosition(Poole, Position, Pos_Hall)");
            EngineLoop.RunFor(0.3f);
            Assert.True(bones.IsPlaying("Bow_1"));
            Assert.Equal(new Vector2(-3f, 2f), (Vector2)npc.transform.position);
            Assert.True(sequencer.IsPlaying);
            // At 1.5 s in all, the clip has ended, animEnd is set and the sequencer is done.
            EngineLoop.RunFor(1.2f);
            Assert.False(bones.IsPlaying("Bow_1"));
            Assert.True(npc.characterAutoAction.animEnd);
            Assert.False(sequencer.IsPlaying);
        }

        [Fact]
        public void CharactersAppearFadingInAndFadeOutBackToThePool()
        {
            TestKit.StartNewGame();
            var helper = MMHelper.Instance;

            // Appear with fade: at 0.5 s Hyde is active at Pos_Hall's x = -3 but the fade has not
            // ended; by 2 s it has.
            helper.StartCoroutine(helper.Appear(ObjectType.Character, "Hyde", ObjectType.Position, "Pos_Hall", true));
            EngineLoop.RunFor(0.5f);
            var hyde = MMTools.GetObject(ObjectType.Character, "Hyde");
            var autoAction = hyde.GetComponent<BaseNPCView>().characterAutoAction;
            Assert.True(hyde.activeSelf);
            Assert.Equal(-3f, hyde.transform.position.x);
            Assert.False(autoAction.fadeEnd);
            EngineLoop.RunFor(1.5f);
            Assert.True(autoAction.fadeEnd);
            // The player's object is what the lookup returns for Utterson.
            Assert.Same(MMTools.Player.gameObject, MMTools.GetObject(ObjectType.Character, "Utterson"));

            // Disappear takes Hyde off the field lookup, and the pool's GetObject returns the same
            // instance.
            helper.StartCoroutine(helper.Disappear("Hyde"));
            EngineLoop.RunFor(2f);
            Assert.False(hyde.activeSelf);
            Assert.Null(MMTools.GetObject(ObjectType.Character, "Hyde"));
            Assert.Same(hyde, ObjectPoolingManager.Instance.GetObject("Hyde", "Hyde"));
        }

        [Fact]
        public void SetCharacterDirectionTaskFailsWithoutATargetAndTurnsOne()
        {
            TestKit.StartNewGame();
            var npc = WorldKit.Character<BaseNPCView>("Poole");
            var tree = npc.gameObject.AddComponent<BehaviorTree>();

            // With no target set, the task returns Failure.
            Assert.Equal(TaskStatus.Failure,
                TaskRunner.Run(new SetCharacterDirection(), tree));

            var task = new SetCharacterDirection
            {
                target = new SharedGameObject { Value = npc.gameObject },
                directionIndex = new SharedInt { Value = 6 },
            };
            // With Poole as the target and index 6, the task succeeds and Poole faces right.
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(task, tree));
            Assert.True(npc.characterAutoAction.flipToRight);
        }

        [Fact]
        public void WorldConditionTasksAnswerForPlacesQuestsTouchesAndThePlayer()
        {
            TestKit.StartNewGame();
            var player = MMTools.Player;
            var npc = WorldKit.Character<BaseNPCView>("Poole");
            var tree = npc.gameObject.AddComponent<BehaviorTree>();
            var playerObject = new SharedGameObject { Value = player.gameObject };
            var near = new SharedBool();
            // The hall rect spans -1 to 1 on both axes.
            var hall = new SharedRect { Value = new Rect(-1f, -1f, 2f, 2f) };

            // Radius 4 fails and leaves the flag false, while radius 6 succeeds and sets it, so
            // the player starts between the two radii from Poole.
            Assert.Equal(TaskStatus.Failure, TaskRunner.Run(new TargetIsNearby { target = playerObject, result = near, searchRadious = 4f }, tree));
            Assert.False(near.Value);
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new TargetIsNearby { target = playerObject, result = near, searchRadious = 6f }, tree));
            Assert.True(near.Value);
            // The player is inside the rect, while IsInBoundary, given no target, fails for the
            // same rect.
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new TargetIsInBoundary { target = playerObject, boundary = hall }, tree));
            Assert.Equal(TaskStatus.Failure, TaskRunner.Run(new IsInBoundary { boundary = hall }, tree));
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new IsPlayerCharacterMatch { character = FellowName.Utterson }, tree));
            Assert.Equal(TaskStatus.Failure, TaskRunner.Run(new IsPlayerCharacterMatch { character = FellowName.Hyde }, tree));

            // Lua sets Quest_1 active, with entry 1 a success and entry 2 active, and the quest
            // checks below answer from these fields.
            Lua.Run("Item[\"Quest_1\"].State = \"active\"; Item[\"Quest_1\"].Entry_1_State = \"success\"; Item[\"Quest_1\"].Entry_2_State = \"active\"");
            var quest = new SharedString { Value = "Quest_1" };
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new IsQuestActive { questName = quest }, tree));
            Assert.Equal(TaskStatus.Failure, TaskRunner.Run(new IsQuestSuccess { questName = quest }, tree));
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new IsQuestEntrySuccess { questName = quest, questEntry = new SharedInt { Value = 1 } }, tree));
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new IsQuestEntryActive { questName = quest, questEntry = new SharedInt { Value = 2 } }, tree));
            // With no quest name, the check fails.
            Assert.Equal(TaskStatus.Failure, TaskRunner.Run(new IsQuestActive(), tree));

            // TouchReceived is driven by hand: owner, OnAwake, then OnUpdate before and after a
            // touch start on Poole, with OnBehaviorComplete last. The nearby flag is already true
            // from the radius-6 run.
            var touch = new TouchReceived { targetIsNearby = near };
            touch.Owner = tree;
            touch.OnAwake();
            Assert.Equal(TaskStatus.Failure, touch.OnUpdate());
            HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchStart(new HedgehogTeam.EasyTouch.Gesture { pickedObject = npc.gameObject });
            Assert.Equal(TaskStatus.Success, touch.OnUpdate());
            touch.OnBehaviorComplete();
        }

        [Fact]
        public void WorldActionTasksReadPositionsAndChangeTheField()
        {
            TestKit.StartNewGame();
            var npc = WorldKit.Character<BaseNPCView>("Poole");
            var tree = npc.gameObject.AddComponent<BehaviorTree>();
            var positions = new SharedVector3List { Value = new System.Collections.Generic.List<Vector3>() };
            var count = new SharedInt();
            var position = new SharedVector3();

            var names = new SharedStringList { Value = new System.Collections.Generic.List<string> { "Pos_Hall", "Pos_Study" } };
            // Names map to positions in order, so index 1 is Pos_Study, (5, 0, 0).
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new GetPositionByName { names = names, posType = ObjectType.Position, result = positions }, tree));
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new GetSharedVector3ListCount { target = positions, result = count }, tree));
            Assert.Equal(2, count.Value);
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new GetVector3FromVector3List { seed = positions, index = new SharedInt { Value = 1 }, result = position }, tree));
            Assert.Equal(new Vector3(5f, 0f, 0f), position.Value);

            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new SetCharacterDirectionByName { targetName = new SharedString { Value = "Poole" }, directionIndex = new SharedInt { Value = 6 } }, tree));
            Assert.True(npc.characterAutoAction.flipToRight);
            // An unknown name makes the task fail.
            Assert.Equal(TaskStatus.Failure, TaskRunner.Run(new SetCharacterDirectionByName { targetName = new SharedString { Value = "Nobody" } }, tree));

            var obstacle = npc.GetComponentInChildren<PolyNav.PolyNavObstacle>();
            // Disables the PolyNav obstacle under the tree's object, Poole.
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new DisablePolyNav2D(), tree));
            Assert.False(obstacle.enabled);

            // The UI element is made here with the category and name the tasks look up; the show
            // and hide tasks toggle its visibility.
            var element = new GameObject("Journal").AddComponent<DoozyUI.UIElement>();
            element.elementName = "Journal";
            element.elementCategory = "Game";
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new DoozyShowUIElement { category = new SharedString { Value = "Game" }, elemntName = new SharedString { Value = "Journal" } }, tree));
            Assert.True(element.isVisible);
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new DoozyHideUIElement { category = new SharedString { Value = "Game" }, elemntName = new SharedString { Value = "Journal" } }, tree));
            Assert.False(element.isVisible);

            // Disappear takes effect over frames: Poole is inactive after 2 s.
            Assert.Equal(TaskStatus.Success, TaskRunner.Run(new Disappear { objType = ObjectType.Character, objName = new SharedString { Value = "Poole" } }, tree));
            EngineLoop.RunFor(2f);
            Assert.False(npc.gameObject.activeSelf);
        }
    }
}
