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
            Publish(new ResetAllDataCommand());

            Publish(new GameStatusChangeCommand()
            {
                NextStatus = GameStatus.GameToMainMenu
            });

            Publish(new SceneTransitionCommand()
            {
                UnloadSceneName = DialogueLua.GetVariable("CurSceneName").AsString,
                LoadSceneName = "MainMenuScene",
                LoadingType = LoadingType.BlackScreen
            });

            Stop();
        }
    }
}
