// Stand-in for the Unity engine: MonoBehaviour, coroutines, Invoke and the simulated frame loop (EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Starts the routine even when the GameObject is inactive, where Unity logs an error and
        /// starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Call(methodName)); }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in coroutines.Where(c => c.Root == routine).ToArray()) co.Stop();
        }

        /// <summary>
        /// Stops nothing in this stub, unlike Unity, which stops the coroutines started under that
        /// method name.
        /// </summary>
        public void StopCoroutine(string methodName) { }

        public void StopAllCoroutines() { foreach (var co in coroutines.ToArray()) co.Stop(); }

        public void Invoke(string methodName, float time)
        {
            // The scheduled call still runs at its time if this behaviour has been destroyed by
            // then, whereas Unity drops the pending Invoke calls of a destroyed MonoBehaviour.
            EngineLoop.Schedule(this, Time.time + time, () => CallMessage(methodName, null));
        }

        internal void CallMessage(string methodName, object value)
        {
            var m = FindMethod(GetType(), methodName, 1);
            if (value != null && m != null) Call(methodName, value);
            else Call(methodName);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;
        public WaitForSecondsRealtime(float time) { _until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < _until;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => !_predicate();
    }

    /// <summary>A running coroutine: a stack of enumerators advanced once a frame while its wait holds.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private float _waitUntilTime = -1f;
        private Coroutine _waitFor;
        private CustomYieldInstruction _custom;
        internal bool endOfFrame;
        internal int lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            Root = routine;
            if (routine != null) _stack.Push(routine);
        }

        internal IEnumerator Root { get; }
        /// <summary>
        /// Unity's Coroutine exposes no public members; IsDone exists only in this stub.
        /// </summary>
        public bool IsDone { get; private set; }

        internal void Stop()
        {
            IsDone = true;
            _owner.coroutines.Remove(this);
        }

        internal bool Waiting =>
            (_waitUntilTime >= 0 && Time.time < _waitUntilTime) ||
            (_waitFor != null && !_waitFor.IsDone) ||
            (_custom != null && _custom.keepWaiting);

        internal void Advance()
        {
            lastFrame = Time.frameCount;
            _waitUntilTime = -1f;
            _waitFor = null;
            _custom = null;
            endOfFrame = false;
            while (!IsDone)
            {
                if (_stack.Count == 0) { Stop(); return; }
                var top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (IsDone) return;
                if (!moved) { _stack.Pop(); continue; }
                var y = top.Current;
                switch (y)
                {
                    case null:
                        return;
                    case WaitForSeconds w:
                        _waitUntilTime = Time.time + w.seconds;
                        return;
                    case Coroutine c:
                        _waitFor = c;
                        return;
                    case CustomYieldInstruction cy:
                        _custom = cy;
                        return;
                    case WaitForEndOfFrame _:
                        endOfFrame = true;
                        return;
                    case IEnumerator nested:
                        _stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }
    }

    /// <summary>The simulated frame loop: each Step advances Time by a fixed step, then runs Start, Update,
    /// coroutines, Invoke calls, tweens, LateUpdate and the destroys of the frame. Nothing sleeps.</summary>
    public static class EngineLoop
    {
        public const float FixedStep = 1f / 30f;
        private static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        private static readonly List<(object owner, float time, Action action)> _scheduled = new List<(object, float, Action)>();
        private static readonly List<(Object obj, float time)> _destroys = new List<(Object, float)>();

        /// <summary>Runs once a frame after coroutines (the tween engine hooks in here).</summary>
        public static event Action Updating;

        /// <summary>Runs at the start of Reset (the tween engine drops its tweens here).</summary>
        public static event Action Resetting;

        internal static void Register(Behaviour b) { _behaviours.Add(b); }
        internal static void Unregister(Behaviour b) { _behaviours.Remove(b); }

        internal static void Schedule(object owner, float time, Action action) { _scheduled.Add((owner, time, action)); }
        internal static void ScheduleDestroy(Object obj, float t) { _destroys.Add((obj, Time.time + t)); }

        public static void Step()
        {
            Time.Advance(FixedStep);
            foreach (var b in _behaviours.ToArray())
            {
                if (b.destroyed || !b.isActiveAndEnabled || b.started) continue;
                b.started = true;
                b.Call("Start");
            }
            Collider2D.UpdateTriggers();
            foreach (var b in _behaviours.ToArray())
            {
                if (b.destroyed || !b.isActiveAndEnabled || !b.started) continue;
                b.Call("Update");
            }
            foreach (var mb in _behaviours.OfType<MonoBehaviour>().ToArray())
            {
                foreach (var co in mb.coroutines.ToArray())
                {
                    if (co.IsDone || co.endOfFrame || co.lastFrame == Time.frameCount || co.Waiting) continue;
                    co.Advance();
                }
            }
            foreach (var s in _scheduled.Where(s => s.time <= Time.time).ToArray())
            {
                _scheduled.Remove(s);
                s.action();
            }
            Updating?.Invoke();
            foreach (var b in _behaviours.ToArray())
            {
                if (b.destroyed || !b.isActiveAndEnabled || !b.started) continue;
                b.Call("LateUpdate");
            }
            foreach (var mb in _behaviours.OfType<MonoBehaviour>().ToArray())
            {
                foreach (var co in mb.coroutines.Where(c => c.endOfFrame).ToArray()) co.Advance();
            }
            FlushDestroys();
        }

        private static void FlushDestroys()
        {
            foreach (var d in _destroys.Where(d => d.time <= Time.time).ToArray())
            {
                _destroys.Remove(d);
                d.obj.DestroyNow();
            }
        }

        /// <summary>Steps for the given game seconds. While the game's time stands still (timeScale 0) it stops after
        /// ten times as many frame seconds instead of running forever.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds, frameEnd = Time.unscaledTime + 10f * seconds;
            while (Time.time < end - 0.0001f && Time.unscaledTime < frameEnd) Step();
        }

        /// <summary>Steps until the condition holds; false if it did not within the given simulated seconds (nor, while
        /// the game's time stands still, within ten times as many frame seconds).</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            float end = Time.time + maxSeconds, frameEnd = Time.unscaledTime + 10f * maxSeconds;
            while (!condition())
            {
                if (Time.time >= end || Time.unscaledTime >= frameEnd) return false;
                Step();
            }
            return true;
        }

        /// <summary>Destroys every object and resets time, prefs and scenes: a fresh engine for the next run (the prefs
        /// kept when the game only restarts on the same device).</summary>
        public static void Reset(bool keepPrefs = false)
        {
            Resetting?.Invoke();
            foreach (var root in GameObject.roots.ToArray()) root.DestroyNow();
            _behaviours.Clear();
            _scheduled.Clear();
            _destroys.Clear();
            Time.Reset();
            if (!keepPrefs) PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager.Reset();
            NetworkStandIn.Reset();
        }
    }
}
