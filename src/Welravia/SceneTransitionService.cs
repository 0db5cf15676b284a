/*
 * Runs a scene change in two event-driven phases. A SceneTransitionCommand starts the
 * TransitionScene coroutine, which stores the command, computes a SceneTransitionType, publishes
 * level-end and fade events, then requests the old scene's unload. When a SceneLoaderEvent reports
 * that scene destructed, OnUnloadSceneCommandFinished clears cached resources by the stored type,
 * loads LoadingScene with the real target in its settings, and resets the stored command, whose
 * default value means no transition is pending.
 */
namespace Welravia { 

    using UniRx;
    using uFrame.MVVM;
    using uFrame.Kernel;
    using UnityEngine;
    using System;
    using System.Linq;
    using System.Collections;
    using PixelCrushers.DialogueSystem;

    
    public class SceneTransitionService : SceneTransitionServiceBase {
        
        /// <summary>
        /// Set in TransitionScene and read in OnUnloadSceneCommandFinished to choose which
        /// resources to clear.
        /// </summary>
        private SceneTransitionType _sceneTransitionType;
        /// <summary>
        /// Links both phases; the unload filter compares against it, so a Destructed event with
        /// nothing pending is ignored.
        /// </summary>
        private SceneTransitionCommand _sceneTarnsitionCommandData;
        
        public SceneTransitionService() {
        }
        
        /// <summary>
        /// Setup: Called once at game start.
        /// </summary>
        public override void Setup() {
            // The Where filter reads the stored command each time an event arrives, so it matches
            // only the scene named by the latest accepted command.
            base.Setup();

            // SceneTransitionCommand를 받으면 트랜지션 실행
            this.OnEvent<SceneTransitionCommand>().Subscribe(a => StartCoroutine(TransitionScene(a))).DisposeWith(this);

            // SceneTransitionCommand Log 표시(대화 추가할 시 nsert Action -> Event SceneTransitionCommand 에서 해당 로그 발행)
            this.OnEvent<SceneTransitionCommand>().Subscribe(_ => Debug.Log("Published SceneTransitionCommand")).DisposeWith(this);            

            // 이전 씬 unload 요청 완료시 새로운 씬 로드
            this.OnEvent<SceneLoaderEvent>()
                .Where(a => (a.State == SceneState.Destructed) && (!_sceneTarnsitionCommandData.Equals(default(SceneTransitionCommand))) && (string.Equals(a.SceneRoot.Name, _sceneTarnsitionCommandData.UnloadSceneName)))
                .Subscribe(_ => OnUnloadSceneCommandFinished(_sceneTarnsitionCommandData)).DisposeWith(this);
        }


        private IEnumerator TransitionScene(SceneTransitionCommand data)
        {
            Debug.Log("[TransitionScene]");
            Debug.LogFormat("UnloadScene : {0}, LoadScene : {1}", data.UnloadSceneName, data.LoadSceneName);

            // Rejects the command before anything is stored or published, leaving any pending
            // transition untouched.
            if(string.IsNullOrEmpty(data.UnloadSceneName) || string.IsNullOrEmpty(data.LoadSceneName))
            {
                Debug.LogError("unloadscene or loadscene is null or empty. please input unloadscene and loadscene");
                yield break;
            }

            // sceneType 계산
            _sceneTarnsitionCommandData = data;

            _sceneTransitionType = CalculateSceneTransitionType(data.UnloadSceneName, data.LoadSceneName);

            Debug.Log("sceneTransitionType : " + _sceneTransitionType);

            // Both names must contain "Level_"; e.g. Level_5-1-4 to Level_5-1-5 sets LevelLoading.
            if(data.UnloadSceneName.Contains("Level_") && data.LoadSceneName.Contains("Level_"))
            {
                Publish(new GameStatusChangeCommand
                {
                    NextStatus = GameStatus.LevelLoading
                });
            }
            

            // A substring test on the unloaded name only, so any name containing Level gets both
            // Start and End events.
            if (data.UnloadSceneName.Contains("Level"))
            {
                Debug.Log("---- LevelEndReadyEvent - Start ----");

                Publish(new LevelEndReadyEvent
                {
                    State = LevelEndReadyEventState.Start,
                });
            }


            if (data.IsFadeOut)
            {
                Debug.Log("Fade Out");

                // Level End에 Fade-Out FX 연결 시 Event 핸들러 수신 순서 때문에 Level End 실행 시 Fade-Out FX를 건너 뜀. 이를 방지하기 위해 우선 fade out fx 구현.
                Publish(new UICameraFilterCommand
                {
                    Color = Color.black,
                    Duration = data.FadeOutDuration
                });

                // Waits out the filter before the End event and unload; e.g. FadeOutDuration 1.0
                // waits 1.5 seconds.
                yield return new WaitForSeconds(data.FadeOutDuration + 0.5f);
            }


            if (data.UnloadSceneName.Contains("Level"))
            {
                Debug.Log("---- LevelEndReadyEvent - End ----");

                Publish(new LevelEndReadyEvent
                {
                    State = LevelEndReadyEventState.End,
                    ShouldResetCameraFx = data.ShouldResetCameraFx,
                });                
            }

            // Unloading is requested last; the next phase runs only when the matching Destructed
            // event arrives.
            Publish(new SceneEndReadyEvent
            {
            });

            // unload scene 명령
            Publish(new UnloadSceneCommand
            {
                SceneName = data.UnloadSceneName,
            });
        }

        // unload scene 완료시
        private void OnUnloadSceneCommandFinished(SceneTransitionCommand data)
        {
            Debug.Log("[OnUnloadSceneCommandFinished]");

            // unload scene 완료시 
            // sceneType 에 따라 cachefolder clear
            ResourceManager.ClearResources(_sceneTransitionType);

            // Always loads LoadingScene; the real target, previous scene, loading type and
            // settings travel in LoadingSceneSettings.
            Publish(new LoadSceneCommand
            {
                SceneName = "LoadingScene",
                Settings = new LoadingSceneSettings
                {
                    prevSceneName = data.UnloadSceneName,
                    nextSceneName = data.LoadSceneName,
                    loadingType = data.LoadingType,
                    sceneSettings = data.SceneSettings,
                },
            });

            // 초기화
            _sceneTarnsitionCommandData = new SceneTransitionCommand();
            // Ends any coroutine still running on this behaviour.
            StopAllCoroutines();
        }

        // Scene의 Props를 가져와서 필요시 cachefolder clear
        private SceneTransitionType CalculateSceneTransitionType(string prevScene, string nextScene)
        {
            // Splitting on '_' turns Level_5-1-4 into ["Level", "5-1-4"]; segment counts pick the
            // branch otherwise.
            string[] prevSceneCeil = prevScene.Split('_');
            string[] nextSceneCeil = nextScene.Split('_');

            if (string.Equals(prevSceneCeil[0], "Level") && string.Equals(nextSceneCeil[0], "Level"))
            {
                // 로비, 챕터, 노말/하드 모드인지 체크

                string prevSceneProps = DialogueLua.GetLocationField(prevSceneCeil[1], "LevelGroup").AsString;      // Level_5-1-4 -> LevelGroup
                string nextSceneProps = DialogueLua.GetLocationField(nextSceneCeil[1], "LevelGroup").AsString;

                if (string.Equals(prevSceneProps, nextSceneProps) == true)
                {
                    return SceneTransitionType.LevelToLevel;
                }
                

                return SceneTransitionType.LevelToLevel;
            }
            else if (prevSceneCeil.Length == 1 && nextSceneCeil.Length == 1)
            {
                // Neither name has an underscore, e.g. A to B.
                return SceneTransitionType.None;
            } 
            else if (prevSceneCeil.Length == 1 && nextSceneCeil.Length > 1)
            {
                // e.g. A to B_C.
                return SceneTransitionType.MenuToGame;                
            }
            else if (prevSceneCeil.Length > 1 && nextSceneCeil.Length == 1)
            {
                // e.g. B_C to A.
                return SceneTransitionType.GameToMenu;
            }

            // Reached when both names have underscores but are not both Level, e.g. Level_1 to
            // Chapter_2.
            Debug.LogErrorFormat("Should not occur!!. please scene name check!!. prevScene : {0}, nextScene : {1}", prevScene, nextScene);


            return SceneTransitionType.None;
        }
    }
}
