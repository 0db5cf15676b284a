// Replacement for the TaskManager coroutine helper (Util.Task): a coroutine that can be started, paused,
// unpaused, stopped and restarted, run by a hidden MonoBehaviour of the Unity stand-in.
using System.Collections;
using UnityEngine;

namespace Util
{
    public class Task
    {
        private static TaskRunner _runner;
        private IEnumerator _routine;
        private Coroutine _coroutine;
        private bool _paused;

        public Task(IEnumerator routine, bool autoStart = true)
        {
            _routine = routine;
            if (autoStart) Start();
        }

        public bool Running { get; private set; }

        public void Start()
        {
            if (_runner == null)
            {
                // The task manager's runner lives through scene changes.
                _runner = new GameObject("TaskManager").AddComponent<TaskRunner>();
                Object.DontDestroyOnLoad(_runner.gameObject);
            }
            Running = true;
            _coroutine = _runner.StartCoroutine(Wrap(_routine));
        }

        public void Stop()
        {
            Running = false;
            if (_coroutine != null && _runner != null) _runner.StopCoroutine(_coroutine);
        }

        public void Pause() { _paused = true; }

        public void Unpause() { _paused = false; }

        public void Restart(IEnumerator routine)
        {
            Stop();
            _paused = false;
            _routine = routine;
            Start();
        }

        private IEnumerator Wrap(IEnumerator routine)
        {
            while (Running)
            {
                if (_paused)
                {
                    yield return null;
                    continue;
                }
                if (!routine.MoveNext()) break;
                yield return routine.Current;
            }
            Running = false;
        }

        private sealed class TaskRunner : MonoBehaviour
        {
        }
    }
}
