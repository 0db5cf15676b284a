/*
 * Moves the game to its ending and stops at once. It publishes a change to Ending status, then a
 * black-screen transition that unloads the current LevelScene's scene and loads EndingScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandShowEnding : MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("ShowEnding");
            Publish(new GameStatusChangeCommand()
            {
                NextStatus = GameStatus.Ending
            });

            // A LevelScene must exist among the loaded objects, because its sceneName is read
            // here.
            Publish(new SceneTransitionCommand()
            {
                UnloadSceneName = FindObjectOfType<LevelScene>().sceneName,
                LoadSceneName = "EndingScene",
                LoadingType = LoadingType.BlackScreen
            });
            
            Stop();
        }
    }
}
