/*
 * Turns menu-screen selections into game events and scene changes. New game and continue both
 * clear the root's first-main-menu flag, publish a GameStartEvent, then publish a scene transition
 * that unloads the main-menu scene. New game always loads the fixed first level behind a black
 * screen, while continue loads the scene name stored in a Dialogue System Lua variable and falls
 * back to the first level. Choosing credits publishes a request for the root to switch to the
 * credit screen.
 */
using uFrame.IOC;
using uFrame.Json;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine;
using UniRx;

namespace Welravia
{
    public class MenuScreenController : MenuScreenControllerBase
    {
        private const string _firstSceneName = "Level_UttersonsMansion";

        [uFrame.IOC.Inject("MainMenuRoot")]
        public MainMenuRootViewModel MainMenuRoot { get; set; }

        public override void SelectNewGame(MenuScreenViewModel viewModel)
        {
            base.SelectNewGame(viewModel);

            Debug.Log("SelectNewGame");

            // Clearing the flag on either start path records that the main menu has been left
            // since the root set it to true at initialization.
            if (MainMenuRoot.IsFirstMainMenuSinceLogin == true)
            {
                MainMenuRoot.IsFirstMainMenuSinceLogin = false;
            }

            this.Publish(new GameStartEvent());

            this.Publish(new SceneTransitionCommand {
                UnloadSceneName = "MainMenuScene",
                LoadSceneName = _firstSceneName,
                LoadingType = LoadingType.BlackScreen,
                SceneSettings = new LevelSceneSettings()
                {
                    prevSceneName = "MainMenuScene",
                }
            });
        }

        public override void SelectContinue(MenuScreenViewModel viewModel)
        {
            base.SelectContinue(viewModel);

            Debug.Log("SelectContinue");

            if (MainMenuRoot.IsFirstMainMenuSinceLogin == true)
            {
                MainMenuRoot.IsFirstMainMenuSinceLogin = false;
            }

            this.Publish(new GameStartEvent());

            var nextSceneName = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastSavedSceneName").AsString;

            // An empty, null or nil-valued Lua variable sends continue to the same first level as
            // a new game.
            if (MMTools.IsNullOrEmptyOrNil(nextSceneName))
            {
                nextSceneName = _firstSceneName;
            }

            this.Publish(new SceneTransitionCommand {

                UnloadSceneName = "MainMenuScene",
                LoadSceneName = nextSceneName,
                LoadingType = LoadingType.Hint,
                SceneSettings = new LevelSceneSettings()
                {
                    prevSceneName = "MainMenuScene",
                    nextSceneName = nextSceneName,
                    isFromMainMenu = true,
                }
            });
            
        }

        public override void SelectCredit(MenuScreenViewModel viewModel)
        {
            base.SelectCredit(viewModel);

            this.Publish(new RequestMainMenuScreenCommand() { Argument = typeof(CreditScreenViewModel) });

        }
    }

    /// <summary>
    /// Carries no data: Serialize always writes an empty JSON object and Deserialize ignores its
    /// input.
    /// </summary>
    public struct GameStartEvent : IJSonSerializable
    {
        public string Serialize()
        {
            var node = new JSONClass();
            return node.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }
}
