/*
 * Connects Unity scene objects to uFrame view models and runs a level's start-up when a level
 * scene loads. The three view base classes copy inspector-serialized values into their view model
 * and expose it as a typed property. BaseLevelManagerView listens on the event aggregator. A
 * loaded "Level_" scene root is stored in _levelScene, and a coroutine publishes the setup stages,
 * writes dialogue variables, places the player and runs level object settings. A later
 * LoadingEndEvent changes game status, may first play a chapter direction, then runs
 * StartLevelScene. That relies on the same _levelScene, so the scene-loaded event must come first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using uFrame.MVVM.Attributes;
using uFrame.IOC;
using PixelCrushers.DialogueSystem;
namespace Welravia
{
    /// <summary>
    /// The inspector values below are pushed into a new BaseLevelManagerViewModel in
    /// InitializeViewModel.
    /// </summary>
    public class BaseLevelManagerViewBase : ViewBase
    {
        
        #region Properties
        
		/// <summary>
		/// Hidden from the default inspector but still serialized, so its value reaches
		/// viewModel.LevelScene at initialization.
		/// </summary>
		[HideInInspector]
		[UFGroup("View Model Properties")]
		[SerializeField]
        public LevelScene _LevelScene;
		
		[SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public bool _IsFirstLevelSincePlay;
        #endregion

        public BaseLevelManagerViewBase()
        {
            
        }
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        public override Type ViewModelType
        {
            get
            {
                return typeof(BaseLevelManagerViewModel);
            }
        }
        /// <summary>
        /// An explicit cast: a bound view model of any other type throws InvalidCastException, and
        /// a null ViewModelObject gives null.
        /// </summary>
        public BaseLevelManagerViewModel BaseLevelManager
        {
            get
            {
                return (BaseLevelManagerViewModel)this.ViewModelObject;
            }
        }
        /// <summary>
        /// The base runs first, so the two serialized values below overwrite whatever the base
        /// initialization left in these properties.
        /// </summary>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            var viewModel = (BaseLevelManagerViewModel)model;

            viewModel.LevelScene = this._LevelScene;
            viewModel.IsFirstLevelSincePlay = this._IsFirstLevelSincePlay;
        }
        
        public override void Bind()
        {
            base.Bind();                        
        }
    }
    

    /// <summary>
    /// Same pattern as the level manager view base, carrying the loading progress and loaded flag
    /// into the view model.
    /// </summary>
    public class BaseLoadingSceneRootViewBase : ViewBase
    {
        
        #region Properties
        
		[SerializeField]
		[HideInInspector]
		[UFGroup("View Model Properties")]
		public float _Progress;
		
		[HideInInspector]
		[UFGroup("View Model Properties")]
		[SerializeField]
        public bool _IsLevelLoaded;
        #endregion

        public BaseLoadingSceneRootViewBase()
        {
            
        }
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        public override Type ViewModelType
        {
            get
            {
                return typeof(BaseLoadingSceneRootViewModel);
            }
        }
        public BaseLoadingSceneRootViewModel BaseLoadingSceneRoot
        {
            get
            {
                return (BaseLoadingSceneRootViewModel)this.ViewModelObject;
            }
        }
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            var viewModel = (BaseLoadingSceneRootViewModel)model;

            viewModel.Progress = this._Progress;
            viewModel.IsLevelLoaded = this._IsLevelLoaded;
        }
        
        public override void Bind()
        {
            base.Bind();                        
        }
    }
    

    /// <summary>
    /// Has no serialized properties; it only ties the view to ChapterSceneRootViewModel.
    /// </summary>
    public class ChapterSceneRootViewBase : ViewBase
    {
        
        #region Properties
        
        #endregion

        public ChapterSceneRootViewBase()
        {
            
        }
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        public override Type ViewModelType
        {
            get
            {
                return typeof(ChapterSceneRootViewModel);
            }
        }
        public ChapterSceneRootViewModel ChapterSceneRoot
        {
            get
            {
                return (ChapterSceneRootViewModel)this.ViewModelObject;
            }
        }
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
       }
        
        public override void Bind()
        {
            base.Bind();                        
        }
    }
    
    /// <summary>
    /// All work is driven by aggregator events subscribed in Bind; DisposeWith ties each
    /// subscription's lifetime to this view.
    /// </summary>
    public class BaseLevelManagerView : BaseLevelManagerViewBase
    {
        #region Properties

        /// <summary>
        /// Resolved by the name "GameManager"; StartLevelScene reads its GameStatus to decide
        /// whether to run the sequence trigger and switch to Normal.
        /// </summary>
        [Inject("GameManager")] public GameManagerViewModel gameManager;
        [Inject("ConversationManager")] public ConversationManagerViewModel conversationManager;

        /// <summary>
        /// Set on every level scene load and read by every later setup and start step, so those
        /// steps assume a load has already happened.
        /// </summary>
        LevelScene _levelScene;
        /// <summary>
        /// Seconds to wait between the Start and End LevelStartReadyEvents. It defaults to 0 and is
        /// reset to 0 after each start, so a SetTimeBetweenLevelReadyStartAndEndCommand affects
        /// only the next level start.
        /// </summary>
        float _timeBetweenLevelReadyStartAndEnd;
        #endregion

        /// <summary>
        /// Stays true until the first StartLevelScene finishes, then is sent as
        /// IsFirstLevelSincePlay only on that first End event.
        /// </summary>
        bool _isFirstLevelLaunchGame = true;

        public override void Bind()
        {
            base.Bind();

            // Only loaded scenes whose root name contains "Level_" are handled; other scenes pass
            // through untouched.
            this.OnEvent<SceneLoaderEvent>()
                .Where(a => a.State == SceneState.Loaded && a.SceneRoot.Name.Contains("Level_"))
                .Subscribe(a =>
                {
                    LevelSceneRootLoaded(a.SceneRoot as LevelScene);
                })
                .DisposeWith(this);

            // Level start-up begins only when loading ends for a next level whose name contains
            // "Level_".
            this.OnEvent<LoadingEndEvent>()
                .Where(a => a.NextLevel.Contains("Level_"))
                .Subscribe(_ =>
                {
                    OnLoadingEnd();
                })
                .DisposeWith(this);

            this.OnEvent<SetTimeBetweenLevelReadyStartAndEndCommand>()
                .Subscribe(a =>
                {
                    _timeBetweenLevelReadyStartAndEnd = a.DurationTime;
                })
                .DisposeWith(this);

            // After game data finishes loading, the level's dialogue variables are written again
            // from the current _levelScene.
            this.OnEvent<LoadGameDataEvent>()
                .Where(a => a.State == LoadGameDataEventState.Completed)
                .Subscribe(_ =>
                {
                    OnLoadGameDataCompleted();
                })
                .DisposeWith(this);
        }


        void LevelSceneRootLoaded(LevelScene scene)
        {
            Debug.Log("---- LevelSceneRootLoaded ----", gameObject);

            if (scene.Settings != null)
            {
                Debug.Log(string.Format("scene.Settings.prevScene : {0}", scene.Settings.prevSceneName), gameObject);
                Debug.Log(string.Format("scene.Settings.nextScene : {0}", scene.Settings.nextSceneName), gameObject);
                Debug.Log(string.Format("scene.Settings.playerCharacterType : {0}", scene.Settings.playerCharacterType), gameObject);
                Debug.Log(string.Format("scene.Settings.sceneParameter : {0}", scene.Settings.sceneParameter), gameObject);
            }

            _levelScene = scene;

            // Run as a coroutine so instantiation can be spread over frames.
            StartCoroutine(SetupLevelScene());
        }

        /// <summary>
        /// Publishes LevelSceneSetupEvent in the order SetupStart, SetupEnd, Instantiating,
        /// Instantiated, then SceneSetupEvent End. Listeners can rely on dialogue variables being
        /// set before SetupEnd and on the player existing before Instantiated.
        /// </summary>
        IEnumerator SetupLevelScene()
        {
            Debug.Log("---- SetupStart ----", gameObject);

            this.Publish(new LevelSceneSetupEvent() { State = LevelSceneSetupEventState.SetupStart });

            SetDialogueVariableAboutLevel();

            Debug.Log("---- SetupEnd ----", gameObject);

            this.Publish(new LevelSceneSetupEvent() { State = LevelSceneSetupEventState.SetupEnd });


            Debug.Log("---- Instantiating ----", gameObject);

            this.Publish(new LevelSceneSetupEvent() { State = LevelSceneSetupEventState.Instantiating });

            // The field is activated before the player is placed. GameObject.Find, used by
            // GetValidEntranceName, returns only active objects.
            _levelScene.levelField.SetActive(true);

            // The character type is published before the player object is created.
            SetPlayerCharacterType();
            InstantiatePlayerAtStartingPosition();

            // Waits one frame between player creation and level object settings.
            yield return null;

            InstantiateLevelObjectSetting();

            yield return null;

            Debug.Log("---- Instantiated ----", gameObject);

            // Only the Instantiated stage carries the LevelScene reference.
            this.Publish(new LevelSceneSetupEvent() { State = LevelSceneSetupEventState.Instantiated, LevelScene = _levelScene });

            Debug.Log("---- SetupSceneEvent - End ----", gameObject);

            this.Publish(new SceneSetupEvent() { State = SceneSetupEventState.End });
        }

        void OnLoadingEnd()
        {
            this.Publish(new GameStatusChangeCommand() { NextStatus = GameStatus.LevelLoaded });

            // Check Dialogue is Runnning when scene is loaded
            if (PixelCrushers.DialogueSystem.DialogueManager.IsConversationActive)
            {
                // If a conversation is already running when loading ends, the status is set to
                // Event after LevelLoaded. StartLevelScene then skips the sequence trigger and the
                // switch to Normal.
                this.Publish(new GameStatusChangeCommand() { NextStatus = GameStatus.Event });
            }

            ReadyToStartLevelScene();
        }

        /// <summary>
        /// If CheckAndPlayChapterDirection started a chapter scene, the level start waits for the
        /// first ChapterDirectionEndEvent (Take(1)), unloads ChapterScene, then starts. Otherwise
        /// the level starts at once.
        /// </summary>
        protected virtual void ReadyToStartLevelScene()
        {
            Debug.Log("---- ReadyToStartLevelScene ----", gameObject);
            if (CheckAndPlayChapterDirection())
            {
                // The level starts once the chapter direction has ended.
                this.OnEvent<ChapterDirectionEndEvent>().Take(1).Subscribe(_ =>
                {
                    this.Publish(new UnloadSceneCommand() { SceneName = "ChapterScene" });
                    StartCoroutine(StartLevelScene());
                }).DisposeWith(this);
                return;
            }
            StartCoroutine(StartLevelScene());


        }

        protected virtual IEnumerator StartLevelScene()
        {
            Debug.Log("---- StartLevelScene ----", gameObject);
            Debug.Log("---- LevelStartReadyEvent - Start ----", gameObject);
            this.Publish(new LevelStartReadyEvent() { State = LevelStartReadyEventState.Start, LevelScene = _levelScene });

            Debug.Log(string.Format("_timeBetweenLevelReadyStartAndEnd : {0}", _timeBetweenLevelReadyStartAndEnd));
            // For example, after a command with DurationTime 1.5, the End event follows the Start
            // event by about 1.5 seconds; with the default 0 there is no timed wait.
            yield return new WaitForSeconds(_timeBetweenLevelReadyStartAndEnd);

            Debug.Log("---- LevelStartReadyEvent - End ----", gameObject);
            this.Publish(new LevelStartReadyEvent() { LevelScene = _levelScene, State = LevelStartReadyEventState.End, IsFirstLevelSincePlay = _isFirstLevelLaunchGame });


            yield return null;

            // The status is checked again one frame after RunSequenceTriggerCommand. It switches
            // to Normal only if the sequence did not move the status away from LevelLoaded or
            // EventEnd in the meantime.
            if (gameManager.GameStatus == GameStatus.LevelLoaded || gameManager.GameStatus == GameStatus.EventEnd)
            {
                // Publish command to run timeline when game status is GameStatus.LevelLoaded or GameStatus.EventEnd
                // Because View is deactivated, timeline is not executed.
                this.Publish(new RunSequenceTriggerCommand());

                yield return null;


                if (gameManager.GameStatus == GameStatus.LevelLoaded || gameManager.GameStatus == GameStatus.EventEnd)
                {
                    this.Publish(new GameStatusChangeCommand() { NextStatus = GameStatus.Normal });
                }
            }


            // Resetting here means a later level without a new duration command starts without
            // delay.
            _timeBetweenLevelReadyStartAndEnd = 0f;
            _isFirstLevelLaunchGame = false;
        }

        /// <summary>
        /// NotDefined, or no Settings, leaves the current player character type unchanged.
        /// </summary>
        void SetPlayerCharacterType()
        {
            if (_levelScene.Settings != null && _levelScene.Settings.playerCharacterType != FellowName.NotDefined)
            {
                this.Publish(new SetPlayerCharacterTypeCommand() { CharacterType = _levelScene.Settings.playerCharacterType });
            }
        }

        /// <summary>
        /// Chooses a spawn point in priority order. First, when resuming from MainMenuScene into
        /// the scene last saved, it uses the saved position, or a valid entrance if none is saved.
        /// Next it uses Settings.playerPosName, then a non-zero Settings.playerPos, and finally a
        /// valid entrance. Example: arriving from "Level_Town" with no position settings falls
        /// through to the entrance branch.
        /// </summary>
        void InstantiatePlayerAtStartingPosition()
        {
            Debug.Log("---- InstantiatePlayerAtStartingPosition ----", gameObject);

            var lastSavedSceneName = DialogueLua.GetVariable("LastSavedSceneName").AsString;
            var lastSavedPalyerPosition = DialogueLua.GetVariable("LastSavedPlayerPosition").AsString;
            Vector3 lastSavedPalyerPositionVector = Vector3.zero;
            // Vector3.zero stands for "no saved position", so a position saved exactly at the
            // origin is treated as missing and the player is sent to an entrance.
            if (!MMTools.IsNullOrEmptyOrNil(lastSavedPalyerPosition))
            {
                lastSavedPalyerPositionVector = lastSavedPalyerPosition.ToVector3();
            }
            Debug.LogFormat("lastSavedSceneName : {0}, lastSavedPalyerPosition : {1}"
                            , lastSavedSceneName, lastSavedPalyerPositionVector);

            if (_levelScene.Settings != null && String.Equals(_levelScene.Settings.prevSceneName, "MainMenuScene") && string.Equals(_levelScene.sceneName, lastSavedSceneName))
            {
                if (lastSavedPalyerPositionVector == Vector3.zero)
                {
                    string validEntrance = GetValidEntranceName();
                    // The facing direction comes from the chosen entrance's Entrance component.
                    MMTools.CreateObject(ObjectType.Character, "Player", ObjectType.Position_Entrance, validEntrance, false, GetEntranceDirection(validEntrance));
                }
                else
                {
                    MMTools.CreateObject(ObjectType.Character, "Player", lastSavedPalyerPositionVector, false, ObjectDirection.LeftDown);
                }
            }
            else if (_levelScene.Settings != null && !String.IsNullOrEmpty(_levelScene.Settings.playerPosName))
            {
                MMTools.CreateObject(ObjectType.Character, "Player", MMTools.GetObjectType(_levelScene.Settings.playerPosName), _levelScene.Settings.playerPosName, false, ObjectDirection.LeftDown);
            }
            else if (_levelScene.Settings != null && _levelScene.Settings.playerPos != Vector3.zero)
            {
                MMTools.CreateObject(ObjectType.Character, "Player", _levelScene.Settings.playerPos, false, ObjectDirection.LeftDown);
            }
            else
            {
                string validEntrance = GetValidEntranceName();
                MMTools.CreateObject(ObjectType.Character, "Player", ObjectType.Position_Entrance, validEntrance, false, GetEntranceDirection(validEntrance));
            }
        }

        /// <summary>
        /// Creates the last companion only when LastCompanionName is set and the
        /// resume-from-main-menu condition holds. If no position was saved, the companion is placed
        /// at Vector3.zero.
        /// </summary>
        void InstantiateCompanionAtLastPosition()
        {
            Debug.Log("---- InstantiateCompanionAtLastPosition ----", gameObject);

            var lastCompanionName = DialogueLua.GetVariable("LastCompanionName").AsString;
            if (MMTools.IsNullOrEmptyOrNil(lastCompanionName))
            {
                Debug.Log("No companion to create.");
                return;
            }

            var lastSavedSceneName = DialogueLua.GetVariable("LastSavedSceneName").AsString;
            var lastSavedCompanionPosition = DialogueLua.GetVariable("LastSavedCompanionPosition").AsString;
            Vector3 lastSavedCompanionPositionVector = Vector3.zero;
            if (!MMTools.IsNullOrEmptyOrNil(lastSavedCompanionPosition))
            {
                lastSavedCompanionPositionVector = lastSavedCompanionPosition.ToVector3();
            }
            Debug.LogFormat("lastSavedSceneName : {0}, lastSavedCompanionPosition : {1}"
                            , lastSavedSceneName, lastSavedCompanionPositionVector);

            if (_levelScene.Settings != null && String.Equals(_levelScene.Settings.prevSceneName, "MainMenuScene") && string.Equals(_levelScene.sceneName, lastSavedSceneName))
            {
                MMTools.CreateObject(ObjectType.Character, lastCompanionName, lastSavedCompanionPositionVector, false, ObjectDirection.LeftDown);
            }
        }

        /// <summary>
        /// Runs every Game_LevelObjectSetting entry whose key's first '_'-separated part equals the
        /// level name. For example, level "Forest" picks "Forest_Door1" but not "ForestB_Door1".
        /// </summary>
        void InstantiateLevelObjectSetting()
        {
            Debug.Log("---- InstantiateLevelObjectSetting ----", gameObject);
            string levelName = _levelScene.levelName;

            List<string> keys;
            GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("Game_LevelObjectSetting", out keys);
            keys = keys.FindAll(key =>
            {
                string[] keyAry = key.Split('_');
                return String.Equals(keyAry[0], levelName);
            });

            for (int i = 0; i < keys.Count; i++)
            {
                GameDataEditor.GDEGame_LevelObjectSettingData itemData = new GameDataEditor.GDEGame_LevelObjectSettingData(keys[i]);
                // The condition is evaluated as Lua. Entries marked onlyOnce are skipped once
                // didAction is true. The action is played as a sequence, and the script is run as
                // Lua; either may be empty.
                if (Lua.IsTrue(itemData.condition))
                {
                    // Equivalent to !onlyOnce || !didAction.
                    if (!itemData.onlyOnce || (itemData.onlyOnce && !itemData.didAction))
                    {
                        Debug.Log("key : " + keys[i], gameObject);
                        Debug.LogFormat("condition : {0}", itemData.condition, gameObject);
                        Debug.LogFormat("action : {0}", itemData.action, gameObject);

                        if (!string.IsNullOrEmpty(itemData.action))
                        {
                            DialogueManager.PlaySequence(itemData.action);
                        }
                        if (!string.IsNullOrEmpty(itemData.script))
                        {
                            Lua.Run(itemData.script);
                        }

                        if (itemData.onlyOnce)
                        {
                            itemData.didAction = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the Lua variable IsChapterChanged is true. It takes the first
        /// Game_ChapterDirection key, in the order returned by GetAllDataKeysBySchema, whose Lua
        /// condition holds. It loads ChapterScene with that key and returns true, so the caller
        /// waits for the direction to end. If no condition holds, it returns false.
        /// </summary>
        bool CheckAndPlayChapterDirection()
        {
            Debug.Log("CheckAndPlayChapterDirection", gameObject);

            var isCompleteChapter = DialogueLua.GetVariable("IsChapterChanged").AsBool;
            Debug.Log("IsChapterChanged : " + isCompleteChapter, gameObject);

            if (isCompleteChapter)
            {
                string chapterDirectionKey = null;
                if (MMTools.IsNullOrEmptyOrNil(chapterDirectionKey))
                {
                    List<string> keys;
                    GameDataEditor.GDEDataManager.GetAllDataKeysBySchema(GameDataEditor.GDESchemaKeys.Game_ChapterDirection, out keys);
                    for (int i = 0; i < keys.Count; i++)
                    {
                        GameDataEditor.GDEGame_ChapterDirectionData gdeData = new GameDataEditor.GDEGame_ChapterDirectionData(keys[i]);

                        Debug.LogFormat(gameObject, "key : {0}, condition : {1}", gdeData.Key, gdeData.condition);
                        if (Lua.IsTrue(gdeData.condition))
                        {
                            Debug.Log("condition == true", gameObject);
                            chapterDirectionKey = keys[i];
                            break;
                        }

                    }
                }

                if (!MMTools.IsNullOrEmptyOrNil(chapterDirectionKey))
                {
                    this.Publish(new LoadSceneCommand()
                    {
                        SceneName = "ChapterScene",
                        Settings = new ChapterSceneSettings()
                        {
                            gdeChapterDirectionKey = chapterDirectionKey
                        }
                    });

                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns early when no level has loaded yet, which can happen if game data finishes
        /// loading first. PrevSceneName keeps its old value when Settings is null. The group names
        /// come from the location fields of the entry named after the level.
        /// </summary>
        void SetDialogueVariableAboutLevel()
        {
            Debug.Log("SetDialogueVariableAboutLevel", gameObject);

            if (_levelScene == null)
                return;

            if (_levelScene.Settings != null)
                DialogueLua.SetVariable("PrevSceneName", _levelScene.Settings.prevSceneName);
            DialogueLua.SetVariable("CurSceneName", _levelScene.sceneName);
            DialogueLua.SetVariable("CurLevelName", _levelScene.levelName);

            DialogueLua.SetVariable("CurLevelGroupName"
                                    , DialogueLua.GetLocationField(_levelScene.levelName, "LevelGroup").AsString);
            DialogueLua.SetVariable("CurWorldGroupName"
                                    , DialogueLua.GetLocationField(_levelScene.levelName, "WorldGroup").AsString);
        }


        /// <summary>
        /// First looks under Entrances for a child whose name, after dropping its first two
        /// '_'-parts, contains the second part of a previous "Level" scene name. Example: prev
        /// "Level_Town" gives "Town", and child "Entrance_Forest_Town" leaves ["Town"], so it
        /// matches. The fallback is "Entrance_" plus the level name.
        /// </summary>
        string GetValidEntranceName()
        {
            Debug.Log("GetValidEntranceName", gameObject);

            string entranceName = "Entrance_" + _levelScene.levelName;
            Debug.Log("entranceName : " + entranceName, gameObject);

            GameObject entrance = null;
            GameObject root = GameObject.Find("_GameSceneRoot/Field/Positions/Entrances");
            #region Finding block
            // Find prevLevel's entrance
            if (_levelScene.Settings != null
                && !String.IsNullOrEmpty(_levelScene.Settings.prevSceneName)
                && _levelScene.Settings.prevSceneName.Contains("Level"))
            {
                Debug.Log("prevLevel : " + _levelScene.Settings.prevSceneName, gameObject);

                for (int i = 0; i < root.transform.childCount; i++)
                {
                    var objNameAry = root.transform.GetChild(i).name.Split('_').ToList();
                    objNameAry.RemoveRange(0, 2);
                    if (objNameAry.Contains(_levelScene.Settings.prevSceneName.Split('_')[1]))
                    {
                        entrance = root.transform.GetChild(i).gameObject;
                        break;
                    }
                }
            }

            // Cannot found prevScene
            if (entrance == null)
            {
                // Found entranceName same with "Entrance_xxxxx"
                entrance = GameObject.Find("_GameSceneRoot/Field/Positions/Entrances/" + entranceName);

                // Only debug builds fall back to the first child of Entrances; other builds just
                // log the error.
                if (Debug.isDebugBuild)
                {
                    // When not found entrance
                    if (entrance == null)
                    {
                        // When the sceneParameter is debug
                        if (_levelScene.Settings != null && String.Equals(_levelScene.Settings.sceneParameter, "DEBUG"))
                        {
                            entrance = root.transform.GetChild(0).gameObject;
                            if (entrance == null)
                            {
                                Debug.LogError("Should make entrance in this level as Entrance_xxxxx", gameObject);
                            }
                        }
                    }

                    if (entrance == null)
                    {
                        Debug.LogError("Could not find valid entrance. this is DebugBuild code. please make correct entrance", gameObject);
                        entrance = root.transform.GetChild(0).gameObject;
                        if (entrance == null)
                        {
                            Debug.LogError("Should make entrance in this level as Entrance_xxxxx", gameObject);
                        }
                    }
                }
                else
                {
                    Debug.LogError("Could not find valid entrance : " + entranceName, gameObject);
                }
            }
            #endregion
            Debug.Log("entrance : " + entrance.name, gameObject);

            // The name is returned rather than the object, and callers resolve it again through
            // MMTools.
            return entrance.name;
        }

        /// <summary>
        /// Falls back to Down when the entrance object or its Entrance component cannot be found,
        /// logging an error.
        /// </summary>
        ObjectDirection GetEntranceDirection(string entranceName)
        {
            GameObject entranceObj = MMTools.GetObject(ObjectType.Position_Entrance, entranceName);
            if (entranceObj == null)
            {
                Debug.LogError("should not occur!!. entrance gameObject is null. ");
                return ObjectDirection.Down;
            }

            Entrance entrance = entranceObj.GetComponent<Entrance>();
            if (entrance == null)
            {
                Debug.LogError("should not occur!!. entrance component doesnt exist. ");
                return ObjectDirection.Down;
            }

            return entrance.direction;
        }

        void OnLoadGameDataCompleted()
        {
            SetDialogueVariableAboutLevel();
        }
    }
}
