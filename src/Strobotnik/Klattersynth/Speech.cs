using System;
using System.Collections.Generic;
using UnityEngine;

namespace Strobotnik.Klattersynth
{
public class Speech : MonoBehaviour
{
	private const int SAMPLE_RATE = 11025;




	[Tooltip("Type of \"voicing source\".\nCan be runtime-adjusted.")]
	public SpeechSynth.VoicingSource voicingSource;
	private bool talking = false;
	[Tooltip("When true, speech is real-time generated (played using a single small looping audio clip).\n\nNOTE: Not supported with WebGL, will be auto-disabled in Start() when running in WebGL!")]
	public bool useStreamingMode = true;
	[Tooltip("Maximum amount of speech clips to automatically cache in non-streaming mode.\n(Least recently used are discarded when going over this amount.)")]
	public int maxAutoCachedClips = 10;
	[Tooltip("Base frequency for the synthesized voice.\nCan be runtime-adjusted.")]
	public int voiceBaseFrequency = 220;
	[Tooltip("How many milliseconds to use per one \"speech frame\".")][Range(1f, 100f)]
	public int msPerSpeechFrame = 10;
	[Tooltip("Amount of flutter in voice.")][Range(0,200)]
	public int flutter = 10;
	[Tooltip("Speed of the flutter.")][Range(0.001f,100)]
	public float flutterSpeed = 1;

	AudioSource audioSource_;
	SpeechSynth speechSynth_;
	System.Text.StringBuilder text2SB;
	List<SpeechClip> cachedClips_;
	




	struct DelayedOp
	{
		public string msg;
		public int baseFrq;
		public SpeechSynth.VoicingSource voicingSource;
		public bool bRandomness;

		public SpeechClip clip;
	};
	/// <summary>
	/// FIFO of utterances waiting for the current one to end; clip ops and text ops share this one
	/// queue, so their order is kept.
	/// </summary>
	List<DelayedOp> delayedOps_ = new List<DelayedOp>(5);

	/// <summary>
	/// Only the oldest op runs per call, and Update calls this only while silent, so queued items
	/// play one after another.
	/// </summary>
	void evaluateDelayedOp()
	{
		if (delayedOps_ == null || delayedOps_.Count == 0) return;
		DelayedOp op = delayedOps_[0];
		delayedOps_.RemoveAt(0);
		// A set clip takes precedence; ops without a clip are text ops.
		if (op.clip != null)
			speak(op.clip);
		else
			speak(op.baseFrq, op.voicingSource, op.msg, op.bRandomness);
	}






	void Awake()
	{
		audioSource_ = GetComponent<AudioSource>();
		if (audioSource_ == null) {
			audioSource_ = gameObject.AddComponent<AudioSource>();
			// Priority is set only on a source added here; an existing AudioSource keeps its own.
			// Unity treats 0 as highest, so 1 ranks near the top.
			audioSource_.priority = 1;	// high prio, keep precious speech
		}
		
		speechSynth_ = new SpeechSynth();
		// msPerSpeechFrame, flutter and flutterSpeed reach the synth only here, so later changes
		// to them are not passed on by this class.
		speechSynth_.init(audioSource_, useStreamingMode, SAMPLE_RATE, msPerSpeechFrame, flutter, flutterSpeed);
	}

	// Update is called once per frame
	void Update()
	{
		// Overwrites the early true set by speak, so talking tracks the synth from the next frame
		// on.
		talking = speechSynth_.update();
		if (!talking) {
			// if delayed ops, do the oldest one
			evaluateDelayedOp();
		}
	}

	/// Schedules playing to happen after current or, if not currently playing, immediately.
	/// Played using prior runtime pronounce settings for voice, randomness, baseFrq etc.
	public void schedule(string msg, bool bRandomness=false)
	{
		schedule(voiceBaseFrequency, voicingSource, msg, bRandomness);
	}


	/// Returns true if is currently making speech sounds.
	public bool isTalking()
	{
		return talking;
	}

	// Cancel all scheduled/queued speaking, and stop the current one (if currently speaking).
	public void stop(bool bClearDelayed=false)
	{
		// The queue is kept by default, so the next queued item starts once the synth reports it
		// has stopped.
		if (bClearDelayed)
			delayedOps_.Clear();
		speechSynth_.stop();
	}


	public string getPhonemes()
	{
		return speechSynth_.getPhonemes();
	}


	public float getCurrentLoudness()
	{
		return speechSynth_.getCurrentLoudness();
	}


	public void speak(SpeechClip c)
	{
		speechSynth_.speak(c);
		// Set at once, so schedule calls made before the next Update queue behind this clip
		// instead of starting over it.
		talking = true;
	}
	


	/// Schedules playing to happen after current or, if not currently playing, immediately.
	/// options, like voicing frequency, are already global and runtime-changeable.
	public void schedule(int baseFrq, SpeechSynth.VoicingSource voicingSource, string msg, bool bRandomness=false)
	{
		// Speaks now only when nothing is playing and nothing is queued; otherwise it appends, so
		// order is preserved.
		if (!talking && delayedOps_.Count == 0) {
			speak(baseFrq, voicingSource, msg, bRandomness);
		} else {
			DelayedOp op = new DelayedOp();
			op.baseFrq = baseFrq;
			op.voicingSource = voicingSource;
			op.msg = msg;
			op.bRandomness = bRandomness;
			delayedOps_.Add(op);
		}
	}

	/// Schedules playing to happen after current or, if not currently playing, immediately.
	/// options, like voicing frequency, are already global and runtime-changeable.
	public void schedule(SpeechClip c)
	{
		// A clip is always queued, even when idle, and starts at the next Update that finds the
		// synth silent.
		DelayedOp op = new DelayedOp();
		op.clip = c;
		delayedOps_.Add(op);
	}


	/// Parse text to speech and voice it.
	public void speak(string msg, bool bRandomness=false)
	{
		speak(voiceBaseFrequency, voicingSource, msg, bRandomness);
	}

	/// Parse text to speech and voice it.
	public void speak(System.Text.StringBuilder msg, bool bRandomness=false)
	{
		speak(voiceBaseFrequency, voicingSource, msg, bRandomness);
	}

	/// Generates the speech clip for the text and adds it to the cache.
	public void pregenerate(string msg, bool bRandomness=false)
	{
		SpeechClip c;
		pregenerate(out c, msg, bRandomness, true);
	}
	
	private SpeechClip findUsableSpeechClipFromCache(System.Text.StringBuilder msg, int baseFrq, SpeechSynth.VoicingSource voicingSource, bool bRandomness)
	{
		
		// Returns no clip until the first clip has been added to the cache.
		if (cachedClips_ == null) return null;
		ulong hash = SpeechSynth.makeHashCode(msg, baseFrq, voicingSource, bRandomness);
		// Clips are matched only by the hash of text, base frequency, voicing source and
		// randomness, so a change to any of these misses.
		int ind = cachedClips_.FindIndex(delegate(SpeechClip a) { return a.hash == hash; } );
		if (ind < 0) return null;

		var e = cachedClips_[ind];

		// move it to last (so will be cached the longest / removed last)
		if (ind < cachedClips_.Count-1) {
			cachedClips_.RemoveAt(ind);
			cachedClips_.Add(e);
		}

		return e;
	}

	private void addToClipCache(SpeechClip clip)
	{
		// Zero or a negative limit turns automatic caching off.
		if (maxAutoCachedClips <= 0) return;

		if (cachedClips_ == null) {
			cachedClips_ = new List<SpeechClip>(maxAutoCachedClips);
		} else {

			// A clip with the same hash replaces the old entry in place, keeping its position and
			// the count.
			int i = cachedClips_.FindIndex(delegate(SpeechClip a) { return a.hash == clip.hash; } );
			// it's already in the cache? replace it
			if (i >= 0) {
				cachedClips_[i] = clip;
				return;
			}

			// Leaves room for exactly one more. With max 10 and count 10, one is removed. If max
			// drops to 5 while 10 are held, six are removed.
			int clipsToRemove = cachedClips_.Count - (maxAutoCachedClips-1);
			if (clipsToRemove > 0) {

				// remove clipsToRemove oldest clips, from the start of the list

				cachedClips_.RemoveRange(0, clipsToRemove);
			}
		}
		cachedClips_.Add(clip);
	}

	public void pregenerate(out SpeechClip c, string msg, bool bRandomness=false, bool addToCache=false)
	{
		c = null;
		if (msg==null) {
			Debug.LogError("null text", this);
			return;
		}
		if (text2SB == null) {
			// The builder is sized to 1.5 times the first message and is then reused and cleared
			// for every later text.
			text2SB = new System.Text.StringBuilder(msg.Length*3/2);
		}
		text2SB.Length = 0;
		text2SB.Append(msg);
		pregenerate(out c, text2SB, bRandomness, addToCache);
	}

	public void pregenerate(out SpeechClip c, System.Text.StringBuilder msg, bool bRandomness=false, bool addToCache=false)
	{
		pregenerate(out c, voiceBaseFrequency, voicingSource, msg, bRandomness, addToCache);
	}

	/// Parse the text and speak it.
	/// Options, like voicing frequency, are already global and runtime-changeable.
	public void speak(int baseFrq, SpeechSynth.VoicingSource voicingSource, string msg, bool bRandomness=false)
	{
		if (msg==null) {
			Debug.LogError("null text", this);
			return;
		}
		if (text2SB == null) {
			text2SB = new System.Text.StringBuilder(msg.Length*3/2);
		}
		text2SB.Length = 0;
		text2SB.Append(msg);
		
		speak(baseFrq, voicingSource, text2SB, bRandomness);
	}

	// parse+pronounce
	// If not threading, this blocks (potentially for a considerable time...)
	public void pregenerate(out SpeechClip c, int baseFrq, SpeechSynth.VoicingSource voicingSource, System.Text.StringBuilder msg, bool bRandomness=false, bool addToCache=false)
	{
		c = null;
		if (msg==null) {
			Debug.LogError("null text (SB)", this);
			return;
		}
		c = speechSynth_.pregenerate(msg, baseFrq, voicingSource, bRandomness, true);
		if (c != null && addToCache) {
			addToClipCache(c);
		}
	}


	/// Schedules playing to happen after current or, if not currently playing, immediately.
	/// Options, like voicing frequency, are already global and runtime-changeable.
	public void schedule(int baseFrq, SpeechSynth.VoicingSource voicingSource, System.Text.StringBuilder msg, bool bRandomness=false)
	{
		if (!talking && delayedOps_.Count == 0) {
			speak(baseFrq, voicingSource, msg, bRandomness);
		} else {
			// ToString snapshots the text, so later reuse of the shared builder cannot change what
			// was queued.
			schedule(baseFrq, voicingSource, msg.ToString(), bRandomness);
		}
	}

	/// Schedules playing to happen after current or, if not currently playing, immediately.
	/// Played using prior runtime pronounce settings for voice, randomness, baseFrq etc.
	public void schedule(System.Text.StringBuilder msg, bool bRandomness=false)
	{
		schedule(voiceBaseFrequency, voicingSource, msg, bRandomness);
	}

	/// Parse text to speech and play.
	/// Options, like voicing frequency, are already global and runtime-changeable.
	public void speak(int baseFrq, SpeechSynth.VoicingSource voicingSource, System.Text.StringBuilder msg, bool bRandomness=false)
	{
		if (msg==null) {
			Debug.LogError("null text (SB)", this);
			return;
		}
		// Non-streaming uses a cached clip or generates and caches one; streaming hands the text
		// to the synth with no cache.
		if (!useStreamingMode) {
			SpeechClip c = findUsableSpeechClipFromCache(msg, baseFrq, voicingSource, bRandomness);
			if (c == null) {
				pregenerate(out c, baseFrq, voicingSource, msg, bRandomness, true);
			}
			// If generation yields no clip, nothing plays and talking keeps its previous value.
			if (c != null) {
				talking = true;
				speechSynth_.speak(c);
			}
		} else {
			talking = true;
			speechSynth_.speak(msg, baseFrq, voicingSource, bRandomness);
		}
	}
}



}
