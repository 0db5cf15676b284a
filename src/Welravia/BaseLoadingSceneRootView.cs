/*
 * Runs the loading screen. When the scene named "LoadingScene" reports loaded, it publishes a
 * start event, lets subclasses set up the UI, waits one frame and requests the next scene. When
 * any scene setup ends, it may hold the screen for a minimum time, then unloads the loading scene
 * and announces the end. Settings come from the parent LoadingScene cached in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uFrame.Kernel;
using UniRx;
using CodeStage.AntiCheat.ObscuredTypes;
namespace Welravia
{
    public class BaseLoadingSceneRootView : BaseLoadingSceneRootViewBase
    {
        /// <summary>
        /// Minimum real-time seconds the Hint screen stays up, counted from when the load command
        /// is published.
        /// </summary>
        private const float _timeLoadingMessageDuration = 2.5f;

        private LoadingScene _loadingScene;
        protected LevelInfo _nextLevelInfo;

        /// <summary>
        /// Time.realtimeSinceStartup ignores Time.timeScale, so the minimum still elapses while the
        /// game is paused.
        /// </summary>
        private float _timeSinceLoadingStart;

        protected virtual void Awake()
        {
            // The "as" cast gives null if the parent scene is not a LoadingScene, and every later
            // step reads its Settings.
            _loadingScene = ParentScene as LoadingScene;
        }
        public override void Bind()
        {
            base.Bind();

            this.OnEvent<SceneLoaderEvent>().Where(a => a.State == SceneState.Loaded && string.Equals(a.SceneRoot.Name, "LoadingScene"))
                .Subscribe(_ =>
                {
                    StartCoroutine(StartLoadingProcess());
                }).DisposeWith(this);

            // No scene-name filter here, so the end of any scene's setup starts the finishing
            // coroutine.
            this.OnEvent<SceneSetupEvent>().Where(a => a.State == SceneSetupEventState.End)
                .Subscribe(_ =>
                {
                    StartCoroutine(OnNextSceneLoaded());
                }).DisposeWith(this);

            this.OnEvent<SceneLoaderEvent>().Where(a => a.State == SceneState.Instantiating)
                .Subscribe(a =>
                {
                    OnSceneInstantiating(a);
                }).DisposeWith(this);

            this.OnEvent<SceneLoaderEvent>().Where(a => a.State == SceneState.Unloaded)
                .Subscribe(a =>
                {
                    OnSceneUnloaded(a);
                }).DisposeWith(this);
        }

        IEnumerator StartLoadingProcess()
        {
            Debug.Log("StartLoading", gameObject);
            if (_loadingScene.Settings.nextSceneName.Contains("Level_"))
            {
                // The level id is the text between the first and second underscore: "Level_3"
                // gives "3", and "Level_3_b" also gives "3".
                _nextLevelInfo = new LevelInfo(_loadingScene.Settings.nextSceneName.Split('_')[1]);
            }
            
            this.Publish(new LoadingStartEvent());

            SetLoadingUI(_loadingScene.Settings.loadingType);

            // The one-frame yield lets the UI chosen in SetLoadingUI show before loading begins.
            yield return null;

            LoadNextScene();
        }


        protected virtual void SetLoadingUI(LoadingType loadingType)
        {
        }

        void LoadNextScene()
        {
            Debug.Log("LoadNextScene", gameObject);
            _timeSinceLoadingStart = Time.realtimeSinceStartup;
            this.Publish(new LoadSceneCommand { SceneName = _loadingScene.Settings.nextSceneName, Settings = _loadingScene.Settings.sceneSettings });
        }

        protected IEnumerator OnNextSceneLoaded()
        {
            Debug.Log("OnNextSceneLoaded", gameObject);

            if (_loadingScene.Settings.loadingType == LoadingType.Hint)
            {
                Debug.Log("loding elapsed time : " + (Time.realtimeSinceStartup - _timeSinceLoadingStart));
                // If the load took 1.0 s, this waits about 1.5 s more; a load over 2.5 s continues
                // at once.
                while (Time.realtimeSinceStartup - _timeSinceLoadingStart < _timeLoadingMessageDuration)
                {
                    yield return null;
                }
            }

            this.Publish(new UnloadSceneCommand { SceneName = "LoadingScene" });

            this.Publish(new LoadingEndEvent { NextLevel = _loadingScene.Settings.nextSceneName });
        }

        protected virtual void OnSceneInstantiating(SceneLoaderEvent sceneLoaderEvent)
        {
        }

        protected virtual void OnSceneUnloaded(SceneLoaderEvent sceneLoaderEvent)
        {
        }
    }
}
