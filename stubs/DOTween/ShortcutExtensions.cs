// Replacement for DOTween (DG.Tweening): the shortcut tweens the game calls on Transform, RectTransform, Camera,
// CanvasGroup, Image and TextMeshProUGUI. Each takes its start value when it starts and changes its target's
// property every frame until it ends on the end value (punch and shake end where they started).
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Offsets of the oscillating tweens (punch, shake, jump) for a progress 0..1.</summary>
    internal static class Wobble
    {
        private static readonly System.Random _random = new System.Random(7);

        /// <summary>Punch: vibrato oscillations that die out; the back swings are scaled by elasticity.</summary>
        internal static Vector3 Punch(Vector3 punch, int vibrato, float elasticity, float p)
        {
            if (p <= 0f || p >= 1f) return Vector3.zero;
            float wave = (float)Math.Sin(2.0 * Math.PI * Math.Max(1, vibrato) * p);
            if (wave < 0f) wave *= Mathf.Clamp01(elasticity);
            return punch * (wave * (1f - p));
        }

        /// <summary>
        /// Shake: a path through vibrato random offsets (each turned about half a turn from the last, give or take
        /// randomness degrees) and back to zero; with fadeOut the offsets shrink toward the end.
        /// </summary>
        internal static Func<float, Vector3> Shake(Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int count = Math.Max(1, vibrato);
            var points = new Vector3[count + 2];
            double angle = _random.NextDouble() * 2.0 * Math.PI;
            for (int i = 1; i <= count; i++)
            {
                float size = fadeOut ? 1f - (float)(i - 1) / count : 1f;
                points[i] = new Vector3(
                    (float)Math.Cos(angle) * strength.x * size,
                    (float)Math.Sin(angle) * strength.y * size,
                    (float)(_random.NextDouble() * 2.0 - 1.0) * strength.z * size);
                angle += Math.PI + (_random.NextDouble() * 2.0 - 1.0) * randomness * Math.PI / 180.0;
            }
            return p =>
            {
                if (p <= 0f || p >= 1f) return Vector3.zero;
                float at = p * (count + 1);
                int k = Math.Min(count, (int)at);
                return Interp.Vector(points[k], points[k + 1], at - k);
            };
        }

        /// <summary>Jump: numJumps arcs of the given height.</summary>
        internal static float Jump(float power, int numJumps, float p)
        {
            if (p <= 0f || p >= 1f) return 0f;
            float at = p * Math.Max(1, numJumps);
            float f = at - (float)Math.Floor(at);
            return power * 4f * f * (1f - f);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Kills the tweens of this target (nested ones too); with complete they first go to their end.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillTarget(target, complete);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                var start = target.position;
                return p => target.position = Interp.Vector(start, endValue, p);
            }));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                var start = target.localPosition;
                return p => target.localPosition = Interp.Vector(start, endValue, p);
            }));
        }

        /// <summary>Moves the local y only; x and z stay free for others.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                float start = target.localPosition.y;
                return p =>
                {
                    var v = target.localPosition;
                    target.localPosition = new Vector3(v.x, Interp.Float(start, endValue, p), v.z);
                };
            }));
        }

        /// <summary>Moves by an amount, step by step, so that it adds up with other moves of the same transform.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                float done = 0f;
                return p =>
                {
                    target.localPosition += byValue * p - byValue * done;
                    done = p;
                };
            }));
        }

        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                var start = target.localPosition;
                return p => target.localPosition = Interp.Vector(start, endValue, p) + Vector3.up * Wobble.Jump(jumpPower, numJumps, p);
            }));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            var end = new Vector3(endValue, endValue, endValue);
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                var start = target.localScale;
                return p => target.localScale = Interp.Vector(start, end, p);
            }));
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                var start = target.localScale;
                return p => target.localScale = start + Wobble.Punch(punch, vibrato, elasticity, p);
            }));
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                var start = target.localScale;
                var shake = Wobble.Shake(new Vector3(strength, strength, strength), vibrato, randomness, true);
                return p => target.localScale = start + shake(p);
            }));
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                float start = target.orthographicSize;
                return p => target.orthographicSize = Interp.Float(start, endValue, p);
            }));
        }

        /// <summary>Shakes the camera's local position.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                var transform = target.transform;
                var start = transform.localPosition;
                var shake = Wobble.Shake(strength, vibrato, randomness, fadeOut);
                return p => transform.localPosition = start + shake(p);
            }));
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                float start = target.alpha;
                return p => target.alpha = Interp.Float(start, endValue, p);
            }));
        }

        /// <summary>Fades the colour's alpha; the colour's r, g, b stay free for others.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                float start = target.color.a;
                return p =>
                {
                    var c = target.color;
                    target.color = new Color(c.r, c.g, c.b, Interp.Float(start, endValue, p));
                };
            }));
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                var start = target.color;
                return p => target.color = Interp.Colour(start, endValue, p);
            }));
        }

        /// <summary>With snapping the size moves in whole units.</summary>
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                var start = target.sizeDelta;
                return p =>
                {
                    var v = Interp.Vector(start, endValue, p);
                    target.sizeDelta = snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;
                };
            }));
        }
    }

    public static class ShortcutExtensionsTextMeshProUGUI
    {
        public static Tweener DOFade(this TextMeshProUGUI target, float endValue, float duration)
        {
            return TweenManager.Add(new Tweener(target, duration, () =>
            {
                float start = target.alpha;
                return p => target.alpha = Interp.Float(start, endValue, p);
            }));
        }
    }
}
