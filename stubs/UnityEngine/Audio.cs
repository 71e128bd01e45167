// Stand-in for Unity's API: AudioSource (nothing is heard: a clip plays for its length in unscaled time),
// the audio mixer, and Animator, which stores its parameters for the host to read.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        public float dopplerLevel = 1f;
        public float spatialBlend;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float playEnd;
        [System.NonSerialized] float oneShotEnd;

        /// <summary>True while a clip plays (its length in unscaled time) or while a looping source plays.</summary>
        public bool isPlaying
        {
            get { return (playing && (loop || Engine.unscaledTime < playEnd)) || Engine.unscaledTime < oneShotEnd; }
        }

        public void Play()
        {
            playing = clip != null;
            playEnd = Engine.unscaledTime + (clip == null ? 0f : clip.length);
            if (clip != null) { Host.sounds.Add(new Host.Sound(this, clip, mute)); }
        }

        public void PlayOneShot(AudioClip in_clip)
        {
            if (in_clip == null) { return; }
            oneShotEnd = System.Math.Max(oneShotEnd, Engine.unscaledTime + in_clip.length);
            Host.sounds.Add(new Host.Sound(this, in_clip, mute));
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = 0f;
        }
    }

    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>Host API: the bool parameters as set, and the triggers in the order they were set.</summary>
        [System.NonSerialized] public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] public readonly List<string> triggers = new List<string>();

        public void SetBool(string in_name, bool in_value) { bools[in_name] = in_value; }

        public void SetTrigger(string in_name) { triggers.Add(in_name); }
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixerGroup : Object
    {
    }

    /// <summary>Blank art: every name asked for is one group of that name.</summary>
    public sealed class AudioMixer : Object
    {
        readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

        public AudioMixerGroup[] FindMatchingGroups(string in_name)
        {
            if (!groups.TryGetValue(in_name, out var group)) { groups[in_name] = group = new AudioMixerGroup { name = in_name }; }
            return new[] { group };
        }
    }
}
