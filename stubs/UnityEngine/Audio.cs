// Stand-in for the Unity engine's audio: AudioClip, AudioSource, AudioListener and (UnityEngine.Audio) the mixer.
// Nothing is heard: a source plays for its clip's length in simulated (unscaled) time, or until stopped when it
// loops; a blank clip (made by Resources for a name) lasts no time. A mixer keeps its exposed parameters' values. Sources
// record the clips they play as one-shots, and the last snapshot transition (snapshot and time) is kept.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float length;

        internal AudioClip() { }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        private bool _playing;
        private float _playEnd, _oneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying =>
            isActiveAndEnabled && ((_playing && (loop || Time.unscaledTime < _playEnd)) || Time.unscaledTime < _oneShotEnd);

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            _playing = clip != null;
            _playEnd = Time.unscaledTime + (clip != null ? clip.length : 0f);
        }

        /// <summary>The clips played as one-shots, in order (the stand-in's record: nothing is heard).</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            if (!isActiveAndEnabled || clip == null) return;
            oneShots.Add(clip);
            _oneShotEnd = Math.Max(_oneShotEnd, Time.unscaledTime + clip.length);
        }

        public void Stop()
        {
            _playing = false;
            _oneShotEnd = float.NegativeInfinity;
        }
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();
        private readonly Dictionary<string, AudioMixerGroup> _groups = new Dictionary<string, AudioMixerGroup>();
        internal AudioMixerSnapshot snapshot;

        internal AudioMixer() { }

        /// <summary>Sets an exposed parameter; every name is taken to be exposed.</summary>
        public bool SetFloat(string name, float value)
        {
            // Unity returns false for a name that is not exposed.
            _parameters[name] = value;
            return true;
        }

        /// <summary>An exposed parameter's value; one never set is at 0 (dB: full volume).</summary>
        public bool GetFloat(string name, out float value)
        {
            // Unity gives the mixer asset's value, and false for an unexposed name.
            _parameters.TryGetValue(name, out value);
            return true;
        }

        /// <summary>The group at a path ("BGM/MainBGM"): the mixer has whatever group it is asked for.</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!_groups.TryGetValue(subPath, out var group))
            {
                // Unity returns an empty array when no group matches.
                var last = subPath.LastIndexOf('/');
                group = new AudioMixerGroup { name = last < 0 ? subPath : subPath.Substring(last + 1), audioMixer = this };
                _groups[subPath] = group;
            }
            return new[] { group };
        }
    }

    public sealed class AudioMixerGroup : Object
    {
        internal AudioMixer audioMixer;

        internal AudioMixerGroup() { }
    }

    public sealed class AudioMixerSnapshot : Object
    {
        internal AudioMixer audioMixer;

        internal AudioMixerSnapshot() { }

        /// <summary>The snapshot last transitioned to, and the time it was given to reach it (the stand-in's record).</summary>
        public static AudioMixerSnapshot lastTransitioned { get; private set; }
        public static float lastTimeToReach { get; private set; }

        /// <summary>Makes this the mixer's snapshot (at once: nothing is heard to blend).</summary>
        public void TransitionTo(float timeToReach)
        {
            if (audioMixer != null) audioMixer.snapshot = this;
            lastTransitioned = this;
            lastTimeToReach = timeToReach;
        }
    }
}
