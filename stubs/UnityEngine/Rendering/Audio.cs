// Stand-in for Unity's audio (AudioClip, AudioSource, AudioMixer): clips keep their samples, sources keep their settings and
// report playing from Play until the clip's length has passed in real time (or Stop), mixers keep their parameters; no sound is made.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        /// <summary>
        /// Always reports success, even for a name that was never exposed, unlike Unity, which
        /// returns false for an unknown parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);

        // Groups are found by path below "Master"; a group named by the path is made the first time it is asked for.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            string path = string.IsNullOrEmpty(subPath) ? "Master" : subPath.StartsWith("Master") ? subPath : "Master/" + subPath;
            if (!groups.Exists(g => g.path == path)) groups.Add(new AudioMixerGroup { audioMixer = this, path = path, name = path.Substring(path.LastIndexOf('/') + 1) });
            return groups.FindAll(g => g.path.StartsWith(path)).ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
        internal string path = "Master";
        public AudioMixer audioMixer { get; internal set; }
    }
}

namespace UnityEngine
{
    using UnityEngine.Audio;

    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

    public sealed class AudioClip : Object
    {
        [SerializeField] private float[] m_Data = new float[0];
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Channels = 1;
        [SerializeField] private int m_Frequency = 44100;
        AudioClip() { }

        public int samples => m_Samples;
        public int channels => m_Channels;
        public int frequency => m_Frequency;
        public float length => m_Frequency > 0 ? m_Samples / (float)m_Frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("AudioClip.Create: length, channels and frequency must be greater than zero");
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency, m_Data = new float[lengthSamples * channels] };
        }

        // Offsets are in samples per channel; reads and writes past the end wrap to the start.
        public bool SetData(float[] data, int offsetSamples)
        {
            if (m_Data.Length == 0 || data == null) return false;
            int start = offsetSamples * m_Channels;
            for (int i = 0; i < data.Length; i++) m_Data[(start + i) % m_Data.Length] = data[i];
            return true;
        }
        public bool GetData(float[] data, int offsetSamples)
        {
            if (m_Data.Length == 0 || data == null) return false;
            int start = offsetSamples * m_Channels;
            for (int i = 0; i < data.Length; i++) data[i] = m_Data[(start + i) % m_Data.Length];
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public int priority = 128;
        public AudioMixerGroup outputAudioMixerGroup;
        bool playing, paused;
        float startedAt, pausedAt, oneShotsEnd;

        static float Now => Time.unscaledTime;
        float Position => ((paused ? pausedAt : Now) - startedAt) * Math.Abs(pitch);

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();

        public bool isPlaying => !paused && ((playing && clip != null && (loop || Position < clip.length)) || Now < oneShotsEnd);

        public float time
        {
            get => !playing || clip == null || clip.length <= 0f ? 0f : loop ? Position % clip.length : Math.Min(Position, clip.length);
            set => startedAt = (paused ? pausedAt : Now) - value / Math.Max(Math.Abs(pitch), 1e-6f);
        }

        public void Play() { playing = clip != null; paused = false; startedAt = Now; }
        public void Stop() { playing = paused = false; oneShotsEnd = 0f; }
        public void Pause() { if (!paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { paused = false; startedAt += Now - pausedAt; oneShotsEnd += Now - pausedAt; } }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            oneShotsEnd = Math.Max(oneShotsEnd, Now + clip.length / Math.Max(Math.Abs(pitch), 1e-6f));
        }
    }
}
