// Replacement for DOTween's DOTweenAnimation component: a tween of its own GameObject set up in the inspector,
// which the game plays, restarts and rewinds. The settings are scene content (serialized fields); with the
// defaults (no animation type) it animates nothing.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        private enum AnimationKind
        {
            None,
            LocalMove,
            Scale,
            Fade,
        }

        [SerializeField] private AnimationKind animationType = AnimationKind.None;
        [SerializeField] private float duration = 1f;
        [SerializeField] private float delay;
        [SerializeField] private Ease easeType = Ease.OutQuad;
        [SerializeField] private int loops = 1;
        [SerializeField] private LoopType loopType = LoopType.Restart;
        [SerializeField] private Vector3 endValueV3;
        [SerializeField] private float endValueFloat;
        [SerializeField] private bool autoPlay = true;

        private Tween _tween;

        private void Start()
        {
            if (autoPlay) DOPlay();
        }

        private void OnDestroy()
        {
            if (_tween != null) _tween.KillNow(false);
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            _tween = null;
        }

        /// <summary>Plays the tween (made on first use) from where it is.</summary>
        public void DOPlay()
        {
            var t = GetTween();
            if (t != null && !t.complete) t.playing = true;
        }

        /// <summary>Plays the tween again from its start values; fromHere makes it anew from the current values.</summary>
        public void DORestart(bool fromHere = false)
        {
            if (fromHere && _tween != null)
            {
                _tween.KillNow(false);
                _tween = null;
            }
            var t = GetTween();
            if (t == null) return;
            t.Rewind();
            t.playing = true;
        }

        /// <summary>Back to the start values, paused.</summary>
        public void DORewind()
        {
            if (_tween == null || !_tween.active) return;
            _tween.Rewind();
            _tween.playing = false;
        }

        private Tween GetTween()
        {
            if (_tween != null && _tween.active) return _tween;
            _tween = Create();
            if (_tween == null) return null;
            _tween.SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(false);
            _tween.delay = Mathf.Max(0f, delay);
            _tween.playing = false;
            return _tween;
        }

        private Tween Create()
        {
            switch (animationType)
            {
                case AnimationKind.LocalMove:
                    return transform.DOLocalMove(endValueV3, duration);
                case AnimationKind.Scale:
                    return transform.DOScale(endValueFloat, duration);
                case AnimationKind.Fade:
                    var group = GetComponent<CanvasGroup>();
                    if (group != null) return group.DOFade(endValueFloat, duration);
                    var image = GetComponent<Image>();
                    if (image != null) return image.DOFade(endValueFloat, duration);
                    return null;
                default:
                    return null;
            }
        }
    }
}
