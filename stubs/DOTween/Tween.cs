// Replacement for DOTween (DG.Tweening): the tween types. A Tweener changes its target's value over simulated time,
// eased, after its delay, loop after loop, and ends on the end value exactly; a Sequence plays tweens, intervals and
// callbacks on one timeline. Both fire OnComplete once they end; the tween manager (TweenManager.cs) moves them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void DOSetter<T>(T value);

    /// <summary>The easing curves the game names, and OutQuad, the default of every tweener.</summary>
    public enum Ease
    {
        Linear,
        OutQuad,
    }

    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Odd loops run backwards, from the end value to the start value.</summary>
        Yoyo,
    }

    /// <summary>Easing curves: progress 0..1 in, eased progress out; 0 and 1 stay exact.</summary>
    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float x)
        {
            if (x <= 0f) return 0f;
            if (x >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear:
                    return x;
                case Ease.OutQuad:
                default:
                    return x * (2f - x);
            }
        }
    }

    /// <summary>Interpolation that gives the end value exactly at progress 1 (and the start value at 0).</summary>
    internal static class Interp
    {
        internal static float Float(float a, float b, float p)
        {
            if (p >= 1f) return b;
            if (p <= 0f) return a;
            return a + (b - a) * p;
        }

        internal static Vector2 Vector(Vector2 a, Vector2 b, float p)
        {
            return new Vector2(Float(a.x, b.x, p), Float(a.y, b.y, p));
        }

        internal static Vector3 Vector(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Float(a.x, b.x, p), Float(a.y, b.y, p), Float(a.z, b.z, p));
        }

        internal static Color Colour(Color a, Color b, float p)
        {
            return new Color(Float(a.r, b.r, p), Float(a.g, b.g, p), Float(a.b, b.b, p), Float(a.a, b.a, p));
        }
    }

    /// <summary>A tween: its timing (delay, loops, ease), its state (playing, complete, killed) and its callbacks.</summary>
    public abstract class Tween
    {
        /// <summary>Time slack when a tween's end is reached (sums of float times are not exact).</summary>
        internal const float Epsilon = 1e-5f;

        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true;
        internal TweenCallback onComplete;

        /// <summary>False once killed.</summary>
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool complete;

        /// <summary>The sequence it plays in; a nested tween is moved by its sequence, not by the manager.</summary>
        internal Sequence owner;

        /// <summary>Time since the tween began, delay included.</summary>
        internal float position;
        private int _loop;

        /// <summary>The length of one loop.</summary>
        internal abstract float Duration { get; }

        /// <summary>The loops it plays (-1: endless). In a sequence an endless tween plays once.</summary>
        internal int LoopCount => owner != null && loops < 0 ? 1 : loops;

        internal float FullDuration => LoopCount < 0 ? float.PositiveInfinity : delay + Duration * LoopCount;

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        /// <summary>Called once, when the delay is over: a tweener takes its start values here.</summary>
        protected abstract void Startup();

        /// <summary>Puts the target where the given (uneased) progress of one loop puts it.</summary>
        protected abstract void Apply(float fraction);

        /// <summary>A Restart loop begins again.</summary>
        protected virtual void OnLoopRestart()
        {
        }

        /// <summary>Back to the start values (only called once started).</summary>
        protected virtual void OnRewind()
        {
        }

        protected virtual void OnKilled()
        {
        }

        /// <summary>Moves the tween to the given time (delay included): loops, eases, applies, completes.</summary>
        internal void Goto(float pos)
        {
            if (!active) return;
            if (pos < 0f) pos = 0f;
            position = pos;
            if (pos < delay) return;
            if (!started)
            {
                started = true;
                _loop = 0;
                Startup();
                if (!active) return;
            }
            float t = pos - delay;
            float d = Duration;
            int n = LoopCount;
            if (n >= 0 && t >= d * n - Epsilon)
            {
                CrossLoopsTo(n - 1);
                if (!active) return;
                Apply(EndFraction(n - 1));
                if (!complete && active)
                {
                    complete = true;
                    Invoke(onComplete);
                }
                return;
            }
            complete = false;
            if (d <= 0f)
            {
                Apply(1f);
                return;
            }
            int loop = (int)(t / d);
            if (n >= 0 && loop > n - 1) loop = n - 1;
            CrossLoopsTo(loop);
            if (!active) return;
            float frac = Mathf.Clamp01((t - loop * d) / d);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) frac = 1f - frac;
            Apply(frac);
        }

        private float EndFraction(int loop)
        {
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? 0f : 1f;
        }

        /// <summary>Finishes each loop passed since the last update; a Restart loop then begins from the start.</summary>
        private void CrossLoopsTo(int loop)
        {
            while (_loop < loop && active)
            {
                Apply(EndFraction(_loop));
                _loop++;
                if (loopType == LoopType.Restart) OnLoopRestart();
            }
        }

        /// <summary>Back to the beginning, start values applied; it keeps the start values it took.</summary>
        internal void Rewind()
        {
            if (started && active) OnRewind();
            position = 0f;
            _loop = 0;
            complete = false;
        }

        /// <summary>Kills the tween; with completeFirst a tween of finite loops first goes to its end (OnComplete fires).</summary>
        internal void KillNow(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst && !complete && LoopCount >= 0) Goto(FullDuration);
            active = false;
            playing = false;
            OnKilled();
        }

        /// <summary>Runs a callback as the engine would: an exception is logged, the tweens go on.</summary>
        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>A tween of one value: at start it asks its setup for an applier (which reads the start values), then
    /// feeds it the eased progress.</summary>
    public class Tweener : Tween
    {
        private readonly float _duration;
        private readonly Func<Action<float>> _setup;
        private Action<float> _apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            _duration = Mathf.Max(0f, duration);
            _setup = setup;
        }

        internal override float Duration => _duration;

        protected override void Startup()
        {
            _apply = _setup();
        }

        protected override void Apply(float fraction)
        {
            _apply?.Invoke(Easing.Evaluate(ease, fraction));
        }

        protected override void OnRewind()
        {
            _apply?.Invoke(0f);
        }
    }

    /// <summary>Tweens, intervals and callbacks on one timeline. Nested tweens take their start values when the
    /// timeline reaches them, so a later tween of the same value starts where the earlier one ended.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float start;
            public float length;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastStart;
        private float _time;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal IEnumerable<Tween> Children
        {
            get
            {
                foreach (var item in _items)
                {
                    if (item.tween != null) yield return item.tween;
                }
            }
        }

        internal override float Duration
        {
            get
            {
                float d = 0f;
                foreach (var item in _items)
                {
                    d = Math.Max(d, item.start + (item.tween != null ? item.tween.FullDuration : item.length));
                }
                return d;
            }
        }

        /// <summary>Adds a tween at the end of the timeline.</summary>
        public Sequence Append(Tween t)
        {
            return Add(t, Duration);
        }

        /// <summary>Adds a tween at the start time of the last thing added.</summary>
        public Sequence Join(Tween t)
        {
            return Add(t, _lastStart);
        }

        public Sequence AppendInterval(float interval)
        {
            _lastStart = Duration;
            _items.Add(new Item { start = _lastStart, length = Mathf.Max(0f, interval) });
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _lastStart = Duration;
            _items.Add(new Item { start = _lastStart, callback = callback });
            return this;
        }

        private Sequence Add(Tween t, float start)
        {
            if (t == null || !t.active || t.owner != null || ReferenceEquals(t, this))
            {
                Debug.LogWarning("DOTween: a null, killed or already nested tween cannot be added to a Sequence");
                return this;
            }
            TweenManager.Remove(t);
            t.owner = this;
            t.playing = false;
            _lastStart = start;
            _items.Add(new Item { start = start, tween = t });
            return this;
        }

        protected override void Startup()
        {
        }

        protected override void Apply(float fraction)
        {
            float time = Easing.Evaluate(ease, fraction) * Duration;
            bool end = fraction >= 1f;
            bool backwards = time < _time;
            _time = time;
            if (backwards)
            {
                for (int i = _items.Count - 1; i >= 0 && active; i--) UpdateItem(_items[i], time, false);
            }
            else
            {
                for (int i = 0; i < _items.Count && active; i++) UpdateItem(_items[i], time, end);
            }
        }

        private static void UpdateItem(Item item, float time, bool end)
        {
            bool reached = end || time >= item.start;
            if (item.callback != null)
            {
                if (reached && !item.fired)
                {
                    item.fired = true;
                    Invoke(item.callback);
                }
                else if (!reached && item.fired)
                {
                    item.fired = false;
                }
                return;
            }
            var t = item.tween;
            if (t == null || !t.active) return;
            if (t.TargetDestroyed)
            {
                t.KillNow(false);
                return;
            }
            if (end) t.Goto(float.MaxValue);
            else if (reached) t.Goto(time - item.start);
            else if (t.started && (t.position > 0f || t.complete)) t.Rewind();
        }

        protected override void OnLoopRestart()
        {
            RewindItems();
        }

        protected override void OnRewind()
        {
            RewindItems();
        }

        /// <summary>Rewinds the nested tweens last to first, so each value ends at the start value of its first tween.</summary>
        private void RewindItems()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var item = _items[i];
                item.fired = false;
                if (item.tween != null && item.tween.active) item.tween.Rewind();
            }
            _time = 0f;
        }

        protected override void OnKilled()
        {
            foreach (var item in _items)
            {
                if (item.tween != null) item.tween.KillNow(false);
            }
        }
    }
}
