/*
 * Returns to the main menu and stops at once. In order, it publishes a data reset, a change to
 * GameToMainMenu status, and a black-screen transition from the current scene to MainMenuScene.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandGoToMainMenu : MMSequencerCommand
    {
        public void Start()
        {
            // The current scene, read before the reset reverts the Lua variables.
            string curSceneName = DialogueLua.GetVariable("CurSceneName").AsString;

            Publish(new ResetAllDataCommand());

            Publish(new GameStatusChangeCommand()
            {
                NextStatus = GameStatus.GameToMainMenu
            });

            // The scene to unload is the name captured before the reset, not one looked up
            // afterwards.
            Publish(new SceneTransitionCommand()
            {
                UnloadSceneName = curSceneName,
                LoadSceneName = "MainMenuScene",
                LoadingType = LoadingType.BlackScreen
            });

            Stop();
        }
    }
}
