/*
 * Drives a text-entry speech demo in which UI callbacks choose a voice, a voicing source and a
 * base pitch, and speak() passes text through a delegate to the chosen Speech. Settings are held
 * here and copied onto the voice only when speaking, so changes affect the next utterance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Strobotnik.Klattersynth.Examples {

/// <summary>
/// Example controller for the TextEntry scene.
/// </summary>
public class KlattersynthTTS_Example_TextEntry_Controller : MonoBehaviour {

	public Text baseFreqHzLabel;
	private int baseFreqHz = 220;

	public Speech[] voices;
	private Speech voice;  // active voice
	private int voiceNum;  // active voice index

	private SpeechSynth.VoicingSource voicingSource;

	public delegate void SpeakHandler(string text);
	public SpeakHandler speakEvent;


	public int getActiveVoiceNum() { return voiceNum; }
	public int getVoiceBaseFrequency() { return baseFreqHz; }
	public SpeechSynth.VoicingSource getVoicingSource() { return voicingSource; }


	// us english
	void Start() {
		speakEvent += speakEnglish;
		// speakEnglish reads voice, which only setVoice assigns, so index 0 is selected here
		// before any speak call.
		if(voices.Length > 0) setVoice(0);
		else { Debug.LogError("Empty voices array!", this); gameObject.SetActive(false); }
	}

	public void speak(string text)
	{
		speakEvent(text);
	}


	void speakEnglish(string text) {
		voice.voiceBaseFrequency = baseFreqHz;
		voice.voicingSource      = voicingSource;
		voice.speak(text, false);
		Debug.Log("Phonemes: " + voice.getPhonemes());
	}


	public void setVoice(int index) {
		if (index >= 0 && index < voices.Length) {
			voice = voices[index];
			voiceNum = index;
		} else {
			Debug.LogWarning("Invalid voice: " + index, this);
		}
	}

	public void stop() {
		for (int i = 0; i < voices.Length; i++) {
			voices[i].stop(false);
		}
	}

	public void setVoicingSource(int setting) {
		// The integer from the UI is cast without a range check, so the control's option order
		// must match the enum order.
		this.voicingSource = (SpeechSynth.VoicingSource)setting;
	}

	public void setVoiceBaseFrequency(float value) {
		baseFreqHzLabel.text = value.ToString() + " Hz";
		// The label shows the raw float, but the stored frequency is truncated, so 220.7 is
		// displayed while 220 Hz is used.
		this.baseFreqHz = (int)value;
	}


}   // class
}   // namespace
