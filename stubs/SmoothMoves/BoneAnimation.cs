// Plain stand-in for SmoothMoves (bone animation): BoneAnimation plays and reports its clips by name over
// simulated time. The clips are data (name, wrap mode, length); no bones move and no mesh is drawn; no real
// service behind it.
using System;
using UnityEngine;

namespace SmoothMoves
{
    /// <summary>One clip of a BoneAnimation: its name, how it ends and its length in seconds.</summary>
    [Serializable]
    public class AnimationClipSM
    {
        public string animationName;
        public WrapMode wrapMode = WrapMode.Once;
        public float length = 1f;
    }

    public class BoneAnimation : MonoBehaviour
    {
        /// <summary>The clips of the animation (serialized in the asset; filled by whoever builds the body).</summary>
        public AnimationClipSM[] mAnimationClips = new AnimationClipSM[0];

        /// <summary>Whether mesh colours are pushed to the mesh each frame.</summary>
        public bool updateColors;

        private AnimationClipSM _playing;
        private float _clipTime;
        private Color _meshColor = Color.white;

        public bool AnimationClipExists(string clipName)
        {
            return GetAnimationClipIndex(clipName) >= 0;
        }

        /// <summary>The index of the clip in mAnimationClips; -1 if there is none of that name.</summary>
        public int GetAnimationClipIndex(string clipName)
        {
            for (int i = 0; i < mAnimationClips.Length; i++)
            {
                if (mAnimationClips[i] != null && mAnimationClips[i].animationName == clipName) return i;
            }
            return -1;
        }

        /// <summary>Plays the clip from its start; a name that is no clip stops the animation.</summary>
        public void Play(string clipName)
        {
            int index = GetAnimationClipIndex(clipName);
            _playing = index >= 0 ? mAnimationClips[index] : null;
            _clipTime = 0f;
        }

        public void Stop()
        {
            _playing = null;
            _clipTime = 0f;
        }

        /// <summary>True while the named clip plays. A clip that plays once ends after its length; the other
        /// wrap modes (loop, clamp forever) keep playing until stopped.</summary>
        public bool IsPlaying(string clipName)
        {
            return _playing != null && _playing.animationName == clipName;
        }

        public void SetMeshColor(Color color)
        {
            _meshColor = color;
        }

        private void Update()
        {
            if (_playing == null) return;
            _clipTime += Time.deltaTime;
            if (_playing.wrapMode == WrapMode.Once && _clipTime >= _playing.length) _playing = null;
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            mAnimationClips = (AnimationClipSM[])mAnimationClips.Clone();
            _playing = null;
            _clipTime = 0f;
        }
    }
}
