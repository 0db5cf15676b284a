/*
 * Checks the uFrame kernel boot and the game manager's status stack. The first test boots,
 * resolves controllers and named view models from the kernel container, then loads the main menu
 * scene additively and steps the engine once so the menu view binds. The second pushes and pops
 * game statuses with commands and queues normal-status actions. It shows that a queued action runs
 * only after the status returns to Normal, and one action per return.
 */
using System.Collections.Generic;
using System.Linq;
using uFrame.Kernel;
using UnityEngine;
using Welravia.Example;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class KernelTests
    {
        [Fact]
        public void BootLoadsEveryLoaderAndBindsTheMainMenu()
        {
            // Boots the whole program with a null argument before anything is resolved from the
            // container.
            Program.Boot(null);
            Assert.True(uFrameKernel.IsKernelLoaded);
            var container = uFrameKernel.Container;
            Assert.NotNull(container.Resolve<GameManagerController>());
            Assert.NotNull(container.Resolve<MenuScreenController>());
            Assert.NotNull(container.Resolve<DebugUIRootController>());
            Assert.IsType<GameManagerViewModel>(container.Resolve<GameManagerViewModel>("GameManager"));
            var conversationManager = container.Resolve<ConversationManagerViewModel>("ConversationManager");
            Assert.NotNull(conversationManager.QuestManager);
            Assert.NotNull(container.Resolve<MainMenuRootViewModel>("MainMenuRoot"));

            // Additive loading keeps the already loaded scenes, including the booted kernel,
            // alive.
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenuScene", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            // One engine step is enough for the menu view to bind to its view model.
            EngineLoop.Step();
            var menu = Object.FindObjectOfType<MenuScreenView>();
            Assert.True(menu.IsBound);
            Assert.IsType<MenuScreenViewModel>(menu.ViewModelObject);
            Assert.True(container.Resolve<MainMenuRootViewModel>("MainMenuRoot").IsFirstMainMenuSinceLogin);
        }

        [Fact]
        public void GameStatusChangesReturnAndRunQueuedActionsOneAtATime()
        {
            Program.Boot(null);
            var gameManager = TestKit.GameManager;
            var changes = TestKit.Record<GameStatusChangedEvent>();
            var ran = new List<string>();

            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            // Pushing Popup over Normal records Normal as the previous status.
            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup, NextPopupType = PopupType.OnScreen });
            Assert.Equal(GameStatus.Popup, gameManager.GameStatus);
            Assert.Equal(GameStatus.Normal, gameManager.PrevGameStatus);
            Assert.Equal(GameStatusChangeType.Push, changes.Last().ChangeType);
            Assert.Equal(PopupType.OnScreen, changes.Last().PopupType);

            // Queues two RateApp actions around one Tutorial action while the status is still
            // Popup, so none of them runs yet.
            foreach (var (type, name) in new[] { (NormalStatusActionType.RateApp, "rate"), (NormalStatusActionType.Tutorial, "tutorial"), (NormalStatusActionType.RateApp, "second rate") })
            {
                TestKit.Publish(new AddActionToNormalStatusActionCommand
                {
                    NormalStatusActionInfo = new NormalStatusActionInfo { NormalStatusActionType = type, Action = () => ran.Add(name) }
                });
            }

            TestKit.Publish(new GameStatusChangeToPrevStatusCommand());
            Assert.Equal(GameStatus.Normal, gameManager.GameStatus);
            Assert.Equal(GameStatusChangeType.Pop, changes.Last().ChangeType);
            // After the pop and one step, only the tutorial has run, although it was queued
            // second.
            EngineLoop.Step();
            Assert.Equal(new[] { "tutorial" }, ran);

            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            TestKit.Publish(new GameStatusChangeToPrevStatusCommand());
            EngineLoop.Step();
            // The next return to Normal runs the first rate action, while the second rate action
            // has still not run.
            Assert.Equal(new[] { "tutorial", "rate" }, ran);
        }
    }
}
