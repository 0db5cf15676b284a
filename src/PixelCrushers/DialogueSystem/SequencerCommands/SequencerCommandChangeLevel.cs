/*
 * Loads another level scene from a sequence and ends the command once the new level reports it is
 * ready. Start reads the parameters through SetParameter and subscribes to LevelStartReadyEvent.
 * It then publishes a SceneTransitionCommand that unloads the current LevelScene and loads
 * "Level_" plus the given name, with the chosen player character and position. OnLevelLoaded calls
 * Stop when the ready event arrives in its End state. If a level-change conversation is running,
 * Start stops at once instead of waiting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using System;
using Welravia;
using UniRx;
using uFrame.Kernel;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandChangeLevel : MMSequencerCommand
    {
        /// <summary>
        /// These are filled by SetParameter; the character and position fields stay null unless the
        /// matching parameter is given.
        /// </summary>
        private string _nextLevelName;
        private string _characterName;
        private string _posName;

        public void Start()
        {
            Debug.Log("[ChangeLevel]");

            SetParameter();
            string curSceneName = FindObjectOfType<LevelScene>().sceneName;
            
            // The subscription is made before the transition is published, so an End event raised
            // while publishing is still caught; DisposeWith ties the subscription to this
            // component's lifetime.
            this.OnEvent<LevelStartReadyEvent>()
            .Where(a => a.State == LevelStartReadyEventState.End)
            .Subscribe(_ => { OnLevelLoaded(); })
            .DisposeWith(this);

            SceneTransitionCommand stc = new SceneTransitionCommand();
            Debug.LogFormat("curSceneName : {0}, nextLevelName : {1}, nextCharacter : {2}, posName : {3}", 
                curSceneName, _nextLevelName, _characterName, _posName);
            stc.UnloadSceneName = curSceneName;
            stc.LoadSceneName = "Level_" + _nextLevelName;
            stc.LoadingType = LoadingType.BlackScreen;
            stc.IsFadeOut = true;
            stc.FadeOutDuration = 1.5f;  //페이드꺼지는데 걸리는시간
            LevelSceneSettings sceneSettings = new LevelSceneSettings() { prevSceneName = curSceneName };
            // The character type is applied only when the name is a FellowName member; this also
            // screens the three-parameter case, which SetParameter takes unchecked.
            if (string.IsNullOrEmpty(_characterName) == false &&
                Enum.IsDefined(typeof(FellowName), _characterName))
            {
                sceneSettings.playerCharacterType =
                    _characterName.ConvertStringToEnum<FellowName>();
            }
            if (string.IsNullOrEmpty(_posName) == false)
            {
                sceneSettings.playerPosName = _posName;
            }
            stc.SceneSettings = sceneSettings;
            Publish(stc);
            
            // In a level-change conversation the command ends here, without waiting for
            // OnLevelLoaded.
            if (MMTools.ConversationManager.IsOnConversation &&
                MMTools.ConversationManager.CurConversationInfo.Type == ConversationType.LevelChange)
            {
                Debug.Log("ChangeLevel End");
                Stop();
            }
        }

        /// <summary>
        /// A lone second parameter is a character when it names a FellowName member and a position
        /// otherwise; with three parameters, the second and third are character and position.
        /// Example: (X, Pos_1), where Pos_1 is not a FellowName, sets only _posName, and the scene
        /// loaded is Level_X. One parameter, or more than three, sets neither field.
        /// </summary>
        private void SetParameter()
        { 
            _nextLevelName = GetParameter(0);
            if(Parameters.Length == 2)  // ChangeLevel/KISS_1/PersonA
            {
                if(Enum.IsDefined(typeof(FellowName), GetParameter(1)))
                {
                    _characterName = GetParameter(1);
                }
                else
                {
                    _posName = GetParameter(1);
                }
            }
            else if(Parameters.Length == 3) // ChangeLevel/KISS_1/PersonA/Pos_1
            {
                _characterName = GetParameter(1);
                _posName = GetParameter(2);
            }
        }

        private void OnLevelLoaded()
        {
            Debug.Log("ChangeLevel End");
            Stop();
        }
    }
}
