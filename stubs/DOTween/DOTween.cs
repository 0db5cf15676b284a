// Replacement for DOTween (DG.Tweening): the DOTween entry points, the tween manager that moves every playing tween
// once a simulated frame (on UnityEngine.EngineLoop.Updating, by Time.deltaTime), and the tween settings and
// controls the game calls (SetEase, SetLoops, SetAutoKill, OnComplete, Play, Kill, WaitForCompletion).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>A new empty sequence; it plays (from the next frame) once filled.</summary>
        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        /// <summary>A tween of a plain value: the setter gets the value from start to end over the duration.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return TweenManager.Add(new Tweener(null, duration, () => p => setter(Interp.Float(startValue, endValue, p))));
        }
    }

    /// <summary>The playing tweens, moved on once a frame; a reset engine drops them.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.Updating += Tick;
            EngineLoop.Resetting += Clear;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            _tweens.Add(tween);
            return tween;
        }

        private static void Clear()
        {
            foreach (var old in _tweens)
            {
                old.active = false;
                old.playing = false;
            }
            _tweens.Clear();
        }

        internal static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        /// <summary>One frame: each playing tween moves on by the frame's delta time; tweens of destroyed targets die.</summary>
        private static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var t in _tweens.ToArray())
            {
                if (!t.active || t.owner != null) continue;
                if (t.TargetDestroyed)
                {
                    t.KillNow(false);
                    continue;
                }
                if (!t.playing || t.complete) continue;
                try
                {
                    t.Goto(t.position + dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.KillNow(false);
                    continue;
                }
                if (t.complete && t.autoKill) t.KillNow(false);
            }
            _tweens.RemoveAll(t => !t.active || t.owner != null);
        }

        /// <summary>Kills the tweens of a target, nested ones too; returns how many.</summary>
        internal static int KillTarget(object target, bool complete)
        {
            int count = 0;
            foreach (var t in _tweens.ToArray()) count += KillIn(t, target, complete);
            return count;
        }

        private static int KillIn(Tween t, object target, bool complete)
        {
            if (!t.active) return 0;
            if (ReferenceEquals(t.target, target))
            {
                t.KillNow(complete);
                return 1;
            }
            int count = 0;
            if (t is Sequence s)
            {
                foreach (var child in s.Children) count += KillIn(child, target, complete);
            }
            return count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        /// <summary>Loops: -1 endless; 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Plays a paused tween (tweens play on their own once made).</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.owner == null) t.playing = true;
            return t;
        }

        /// <summary>Kills the tween; with complete it first goes to its end and fires OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.KillNow(complete);
        }

        /// <summary>For a coroutine: waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            // This stub gives a CustomYieldInstruction, which stops waiting at once for a null
            // tween. DOTween returns a YieldInstruction.
            return new TweenCompletion(t);
        }
    }

    internal sealed class TweenCompletion : CustomYieldInstruction
    {
        private readonly Tween _tween;

        internal TweenCompletion(Tween tween)
        {
            _tween = tween;
        }

        public override bool keepWaiting => _tween != null && _tween.active && !_tween.complete;
    }
}
