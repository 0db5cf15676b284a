using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using Welravia.Example;
using Xunit;
using Xunit.Abstractions;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class JournalTests
    {
        private readonly ITestOutputHelper _out;
        public JournalTests(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void Probe()
        {
            System.Action<string, LogType> h = (c, t) => { if (t != LogType.Log) _out.WriteLine(t + ": " + c); }; Debug.Logged += h;
            JournalKit.BootLevel();
            EngineLoop.RunFor(1f);
            _out.WriteLine("actor " + (PixelCrushers.DialogueSystem.DialogueManager.MasterDatabase.GetActor("Utterson") != null) + " names " + (uFrameKernel.Container.Resolve<CharacterJournalViewModel>("CharacterJournal")?.CharacterNames == null));
            foreach (var root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                _out.WriteLine("  " + root.name + ": " + string.Join(", ", root.GetComponentsInChildren<MonoBehaviour>().Select(c => c.GetType().Name)));
            Debug.Logged -= h;
        }
    }
}
