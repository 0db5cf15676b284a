using System.Collections.Generic;
using System.Linq;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welravia.Example;

namespace Welravia.Tests
{
    /// <summary>What the tests need around the game: the events published on the kernel, recorded; the level booted;
    /// the game manager, the loaded scenes and a view's UI child.</summary>
    public static class TestKit
    {
        /// <summary>
        /// Resolved by name from the kernel container on each read, so it follows a fresh boot.
        /// </summary>
        public static GameManagerViewModel GameManager => uFrameKernel.Container.Resolve<GameManagerViewModel>("GameManager");

        /// <summary>
        /// Names in SceneManager's index order.
        /// </summary>
        public static string[] LoadedScenes => Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();

        public static GameManagerViewModel BootLevel()
        {
            StartNewGame();
            return GameManager;
        }

        /// <summary>The story's first quest (Poole's, as the story starts it) played to its end.</summary>
        public static void PlayFirstQuest()
        {
            PixelCrushers.DialogueSystem.DialogueManager.PlaySequence("StartEvent(Quest/Poole)");
            EngineLoop.RunFor(1.5f);
            ReadToTheEnd();
        }

        public static MenuScreenView BootToMenu(bool restart = false)
        {
            Program.Boot(restart: restart);
            EngineLoop.Step();
            return Object.FindObjectOfType<MenuScreenView>();
        }

        /// <summary>Runs the frame loop until the level has started (LevelStartReadyEvent End and the status back to Normal).</summary>
        public static void RunUntilLevelStarted(List<LevelStartReadyEvent> starts, int count = 1)
        {
            // The count covers every End in the list, earlier ones included; the status check also
            // waits for Normal after the End.
            Xunit.Assert.True(EngineLoop.RunUntil(() => starts.Count(s => s.State == LevelStartReadyEventState.End) >= count && GameManager.GameStatus == GameStatus.Normal, 20f));
        }

        /// <summary>New game from the main menu (on a restart, with the device's saves), run until the first level has started.</summary>
        public static List<LevelStartReadyEvent> StartNewGame(bool restart = false)
        {
            var menu = BootToMenu(restart);
            var starts = Record<LevelStartReadyEvent>();
            menu._playGameButton.onClick.Invoke();
            RunUntilLevelStarted(starts);
            return starts;
        }

        /// <summary>The player reads each line to its end and continues (the dialogue UI's continue).</summary>
        public static void ReadToTheEnd()
        {
            // At most 20 lines, so a conversation that never ends cannot hold the test.
            for (int i = 0; i < 20 && PixelCrushers.DialogueSystem.DialogueManager.IsConversationActive; i++)
            {
                EngineLoop.RunFor(1.5f);
                Publish(new OnContinueDialogueCommand());
            }
            // Lets the conversation's end settle before the caller asserts.
            EngineLoop.RunFor(0.5f);
        }

        public static T Child<T>(Component view, string path) where T : Component
        {
            return view.transform.Find("UIContainer/" + path).GetComponent<T>();
        }

        public static List<T> Record<T>()
        {
            var list = new List<T>();
            // The subscription is never disposed; the list keeps filling while this aggregator
            // lives.
            uFrameKernel.EventAggregator.GetEvent<T>().Subscribe(list.Add);
            return list;
        }

        public static void Publish<T>(T message)
        {
            // Subscribers run inside this call, so the tests assert right after publishing without
            // stepping.
            uFrameKernel.EventAggregator.Publish(message);
        }
    }
}
