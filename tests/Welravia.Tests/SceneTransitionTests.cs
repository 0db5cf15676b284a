using System.Collections.Generic;
using System.Linq;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welravia.Example;
using Xunit;
using Xunit.Abstractions;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class SceneTransitionTests
    {
        private readonly ITestOutputHelper _out;
        public SceneTransitionTests(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void Explore()
        {
            Program.Boot();
            EngineLoop.Step();
            var menu = Object.FindObjectOfType<MenuScreenView>();
            var scenes = TestKit.Record<SceneLoaderEvent>();
            var loadingEnd = TestKit.Record<LoadingEndEvent>();
            menu._playGameButton.onClick.Invoke();
            EngineLoop.RunUntil(() => loadingEnd.Count > 0, 20f);
            EngineLoop.RunFor(2f);
            foreach (var e in scenes) _out.WriteLine(e.State + " " + e.Name);
            _out.WriteLine("status " + uFrameKernel.Container.Resolve<GameManagerViewModel>("GameManager").GameStatus);
            for (int i = 0; i < SceneManager.sceneCount; i++) _out.WriteLine("scene " + SceneManager.GetSceneAt(i).name);
        }
    }
}
