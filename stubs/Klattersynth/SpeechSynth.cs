// Stand-in for Klattersynth's synthesiser core: turns a text into a silent clip one speech frame per letter long, plays it on
// the speaker's AudioSource (talking lasts as long as the clip plays) and logs each spoken text in SpeechSynth.Spoken.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Strobotnik.Klattersynth
{
    public class SpeechClip
    {
        public ulong hash;
        public string text;
        public AudioClip clip;
    }

    public class SpeechSynth
    {
        public enum VoicingSource { John, Noise }

        public static readonly List<string> Spoken = new List<string>();

        AudioSource source;
        int sampleRate, msPerFrame;
        string phonemes = "";

        public void init(AudioSource audioSource, bool streamingMode, int sampleRate, int msPerSpeechFrame, int flutter, float flutterSpeed)
        {
            source = audioSource;
            this.sampleRate = sampleRate;
            msPerFrame = msPerSpeechFrame;
        }

        public static ulong makeHashCode(StringBuilder msg, int baseFrq, VoicingSource voicingSource, bool bRandomness)
        {
            ulong hash = 14695981039346656037UL;
            foreach (char c in msg.ToString() + "|" + baseFrq + "|" + voicingSource + "|" + bRandomness) hash = (hash ^ c) * 1099511628211UL;
            return hash;
        }

        public SpeechClip pregenerate(StringBuilder msg, int baseFrq, VoicingSource voicingSource, bool bRandomness, bool async)
        {
            int samples = System.Math.Max(1, msg.Length) * msPerFrame * sampleRate / 1000;
            return new SpeechClip { hash = makeHashCode(msg, baseFrq, voicingSource, bRandomness), text = msg.ToString(), clip = AudioClip.Create(msg.ToString(), System.Math.Max(1, samples), 1, sampleRate, false) };
        }

        public void speak(StringBuilder msg, int baseFrq, VoicingSource voicingSource, bool bRandomness)
        {
            speak(pregenerate(msg, baseFrq, voicingSource, bRandomness, false));
        }

        public void speak(SpeechClip c)
        {
            // getPhonemes gives back this lowercased text, whereas Klattersynth gives the phonemes
            // it converts the text into.
            phonemes = c.text.ToLowerInvariant();
            Spoken.Add(c.text);
            source.clip = c.clip;
            source.Play();
        }

        public bool update() => source != null && source.isPlaying;

        public void stop() => source?.Stop();

        public string getPhonemes() => phonemes;

        /// <summary>
        /// Loudness is 1 while the clip plays and 0 otherwise, whereas Klattersynth reports the
        /// loudness of the speech frame being played.
        /// </summary>
        public float getCurrentLoudness() => update() ? 1f : 0f;
    }
}
