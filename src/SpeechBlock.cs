/*
 * Drives a Klattersynth Speech component from a boolean signal. A handler that receives (bool,
 * Guid) from MultiSignalReceiver stores the value in isActive, and it calls Speech.speak with Text
 * only when that value turns from false to true. Awake calls Init, which sets _isInit and makes
 * OnSignalReceived the receiver's handler. The Connect methods install one of the other handlers
 * instead, and the guarded ones act only while _isInit is false. The Apply methods copy
 * BaseFrequency, and a voicing source chosen from Voice, onto Speech. Every handler ignores the
 * author Guid.
 */
using UnityEngine;
using Strobotnik.Klattersynth;

public class SpeechBlock : MonoBehaviour
{
	/// <summary>
	/// Passed to Speech.speak on each false-to-true change of the speaking state.
	/// </summary>
	public string Text;
	/// <summary>
	/// The Apply methods only compare this with 0, so every other value, negative included, counts
	/// as the nonzero case.
	/// </summary>
	public int Voice;
	/// <summary>
	/// The Apply methods copy this unchanged into Speech.voiceBaseFrequency, and nothing here
	/// limits its range.
	/// </summary>
	public int BaseFrequency = 220;

	/// <summary>
	/// Must be assigned before an Apply method runs or a rising signal arrives, since both
	/// dereference it.
	/// </summary>
	public Speech Speech;

	/// <summary>
	/// Its OnSignalReceived is assigned, not added to, so each wiring method replaces the handler
	/// set before it. It must be assigned before Awake runs Init.
	/// </summary>
	public MultiSignalReceiver SignalReceiver;

	/// <summary>
	/// Holds the last value received. It backs IsSpeaking and the getters, and the setters compare
	/// against it to find the false-to-true edge.
	/// </summary>
	bool isActive = false;
	/// <summary>
	/// Init and some Connect methods set this to true, and others set it to false. The guarded
	/// methods rewire only while it is false, so once it is true they do nothing.
	/// </summary>
	bool _isInit = false;

	/// <summary>
	/// Uses the same guard as Awake, so a call made after Init leaves the existing handler in
	/// place.
	/// </summary>
	public void InitIfNotReadyC()
	{
		if (!_isInit)
			Init();
	}

	public void InitIfNotReady()
	{
		if (!_isInit)
			Init();
	}

	/// <summary>
	/// Unity calls this when the component loads, so by default the receiver's handler is
	/// OnSignalReceived, which writes IsSpeaking.
	/// </summary>
	public void Awake()
	{
		if (!_isInit)
			Init();
	}

	public void InitIfNotReadyB()
	{
		if (!_isInit)
			Init();
	}

	/// <summary>
	/// Runs ConnectLatchedSignal only before initialisation. That method sets _isInit, so later
	/// guarded calls are skipped.
	/// </summary>
	public void ConnectLatchedSignalC()
	{
		if (!_isInit)
			ConnectLatchedSignal();
	}

	/// <summary>
	/// ConnectDirectSignal leaves _isInit false, so this guard keeps passing and each call
	/// reinstalls OnSignalReceived.
	/// </summary>
	public void ConnectUninitSignal()
	{
		if (!_isInit)
			ConnectDirectSignal();
	}

	/// <summary>
	/// ConnectInitSignal sets _isInit, so this wiring happens at most once.
	/// </summary>
	public void ConnectInitSignalB()
	{
		if (!_isInit)
			ConnectInitSignal();
	}

	/// <summary>
	/// ConnectUnreadySignal leaves _isInit false, so repeated calls keep reinstalling
	/// RelaySignalToDlb.
	/// </summary>
	public void ConnectPlainSignal()
	{
		if (!_isInit)
			ConnectUnreadySignal();
	}

	/// <summary>
	/// Going through IsSpeaking means speech starts only on a false-to-true change, with false as
	/// speak's second argument.
	/// </summary>
	public void LatchSpeakingFromSignalB(bool value, System.Guid author)
	{
		IsSpeaking = value;
	}

	public void LatchSpeakingFromSignal(bool value, System.Guid author)
	{
		IsSpeaking = value;
	}

	public void LatchSpeakingFromSignalD(bool value, System.Guid author)
	{
		IsSpeaking = value;
	}

	/// <summary>
	/// Forwards to SetActiveSpeakDlbC, which passes true as speak's second argument on a rising
	/// edge.
	/// </summary>
	public void RelaySignalToDlb(bool value, System.Guid author)
	{
		SetActiveSpeakDlbC(value);
	}

	/// <summary>
	/// ConnectLatchedSignalG sets _isInit and installs LatchSpeakingFromSignalC.
	/// ConnectReadySignalB and ConnectReadySignalC do exactly the same.
	/// </summary>
	public void ConnectReadySignal()
	{
		if (!_isInit)
			ConnectLatchedSignalG();
	}

	public void ConnectReadySignalB()
	{
		if (!_isInit)
			ConnectLatchedSignalG();
	}

	public void ConnectReadySignalC()
	{
		if (!_isInit)
			ConnectLatchedSignalG();
	}

	/// <summary>
	/// Has no _isInit check, so it always replaces the current handler, routing signals through
	/// RelaySignalToDlbC to SetActiveSpeakDlbD.
	/// </summary>
	public void ConnectGatedSignal()
	{
		_isInit = true;
		SignalReceiver.OnSignalReceived = RelaySignalToDlbC;
	}

	/// <summary>
	/// ConnectDeferredSignal clears _isInit, so this guard still passes on the next call.
	/// </summary>
	public void ConnectDeferredSignalB()
	{
		if (!_isInit)
			ConnectDeferredSignal();
	}

	public void ConnectRelaySignal()
	{
		if (!_isInit)
			ConnectLatchedSignal();
	}

	/// <summary>
	/// Clears _isInit while installing RelaySignalToDlbB, so any later guarded call will install
	/// its own handler over this one.
	/// </summary>
	public void ConnectDeferredSignal()
	{
		_isInit = false;
		SignalReceiver.OnSignalReceived = RelaySignalToDlbB;
	}

	/// <summary>
	/// Init installs this as the default handler. Because it goes through IsSpeaking, a repeated
	/// true does not call speak again.
	/// </summary>
	public void OnSignalReceived(bool value, System.Guid author)
	{
		IsSpeaking = value;
	}

	/// <summary>
	/// Has no guard and sets _isInit, so guarded methods called after it leave
	/// LatchSpeakingFromSignalB in place.
	/// </summary>
	public void ConnectInitSignal()
	{
		_isInit = true;
		SignalReceiver.OnSignalReceived = LatchSpeakingFromSignalB;
	}

	public void ConnectKnownSignalB()
	{
		if (!_isInit)
			ConnectUnlatchedSignal();
	}

	/// <summary>
	/// Installs the same handler as ConnectLatchedSignalG but leaves _isInit false.
	/// </summary>
	public void ConnectUnlatchedSignal()
	{
		_isInit = false;
		SignalReceiver.OnSignalReceived = LatchSpeakingFromSignalC;
	}

	public void ConnectKnownSignal()
	{
		if (!_isInit)
			ConnectUnlatchedSignal();
	}

	/// <summary>
	/// ConnectCueSignalD sets _isInit, so this and ConnectCueSignalB and ConnectCueSignalC wire
	/// RelaySignalToDlbD at most once.
	/// </summary>
	public void ConnectCueSignal()
	{
		if (!_isInit)
			ConnectCueSignalD();
	}

	/// <summary>
	/// Has no guard. Calling it directly overrides any handler a Connect method installed and marks
	/// the component initialised.
	/// </summary>
	public void Init()
	{
		_isInit = true;
		SignalReceiver.OnSignalReceived = OnSignalReceived;
	}

	/// <summary>
	/// Both branches select John, so this source is John for every Voice value. BaseFrequency is
	/// written either way.
	/// </summary>
	public void ApplyFrequencyVoicingZeroH()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.John : SpeechSynth.VoicingSource.John;
	}

	public void ApplyFrequencyVoicingZeroA()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.John : SpeechSynth.VoicingSource.John;
	}

	public void ApplyFrequencyVoicingZeroB()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.John : SpeechSynth.VoicingSource.John;
	}

	public void ApplyFrequencyVoicingZeroD()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.John : SpeechSynth.VoicingSource.John;
	}

	/// <summary>
	/// Both branches select Noise, so Voice has no effect on the source set here.
	/// </summary>
	public void ApplyFrequencyVoicingOneB()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.Noise : SpeechSynth.VoicingSource.Noise;
	}

	public void ApplyFrequencyVoicingOneA()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.Noise : SpeechSynth.VoicingSource.Noise;
	}

	public void ApplyFrequencyVoicingOneC()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.Noise : SpeechSynth.VoicingSource.Noise;
	}

	/// <summary>
	/// Example: Voice 0 gives John, while Voice 1 or -3 gives Noise. With the default
	/// BaseFrequency, 220 goes straight into voiceBaseFrequency.
	/// </summary>
	public void Apply()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.John : SpeechSynth.VoicingSource.Noise;
	}

	public void ApplyFrequencyVoicingZeroC()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.John : SpeechSynth.VoicingSource.John;
	}

	/// <summary>
	/// Reverses Apply: Voice 0 gives Noise, and any other value gives John.
	/// </summary>
	public void ApplyFrequencyVoicingMixA()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.Noise : SpeechSynth.VoicingSource.John;
	}

	/// <summary>
	/// Gives the same mapping as Apply: John for 0, Noise otherwise.
	/// </summary>
	public void ApplyFrequencyVoicingMixB()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.John : SpeechSynth.VoicingSource.Noise;
	}

	public void ApplyFrequencyVoicingZeroE()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.John : SpeechSynth.VoicingSource.John;
	}

	public void ApplyFrequencyVoicingZeroF()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.John : SpeechSynth.VoicingSource.John;
	}

	public void ApplyFrequencyVoicingZeroG()
	{
		Speech.voiceBaseFrequency = BaseFrequency;
		Speech.voicingSource = (Voice == 0) ? SpeechSynth.VoicingSource.John : SpeechSynth.VoicingSource.John;
	}

	public void ConnectCueSignalC()
	{
		if (!_isInit)
			ConnectCueSignalD();
	}

	/// <summary>
	/// Has no guard. It sets _isInit and installs RelaySignalToDlbD, whose rising edge calls speak
	/// with true.
	/// </summary>
	public void ConnectCueSignalD()
	{
		_isInit = true;
		SignalReceiver.OnSignalReceived = RelaySignalToDlbD;
	}

	/// <summary>
	/// Forwards to SetActiveSpeakSilent, which passes false as speak's second argument on a rising
	/// edge.
	/// </summary>
	public void RelaySignalToActive(bool value, System.Guid author){ SetActiveSpeakSilent(value); }

	public void ConnectLatchedSignalG()
	{
		_isInit = true;
		SignalReceiver.OnSignalReceived = LatchSpeakingFromSignalC;
	}

	/// <summary>
	/// Installs RelaySignalToFlagB, so a rising signal calls speak with false.
	/// ConnectLatchedSignalF does the same.
	/// </summary>
	public void ConnectLatchedSignal()
	{
		_isInit = true;
		SignalReceiver.OnSignalReceived = RelaySignalToFlagB;
	}

	public void RelaySignalToFlag(bool value, System.Guid author){ SetActiveSpeakSilentF(value); }

	public void RelaySignalToFlagC(bool value, System.Guid author){ SetActiveSpeakSilentF(value); }

	public void RelaySignalToSilent(bool value, System.Guid author){ SetActiveSpeakSilentD(value); }

	/// <summary>
	/// Both setter relays forward to SetActiveSpeakJopD, which passes true on a rising edge.
	/// </summary>
	public void RelaySignalToSetter(bool value, System.Guid author){ SetActiveSpeakJopD(value); }

	public void RelaySignalToSetterB(bool value, System.Guid author){ SetActiveSpeakJopD(value); }

	public void RelaySignalToJop(bool value, System.Guid author){ SetActiveSpeakJop(value); }

	public void RelaySignalToDlbD(bool value, System.Guid author)
	{
		SetActiveSpeakDlb(value);
	}

	public void RelaySignalToDlbB(bool value, System.Guid author)
	{
		SetActiveSpeakDlbB(value);
	}

	public void RelaySignalToDlbC(bool value, System.Guid author)
	{
		SetActiveSpeakDlbD(value);
	}

	/// <summary>
	/// Behaves like OnSignalReceived. ConnectLatchSignal installs it and leaves _isInit false.
	/// </summary>
	public void OnSignalReceivedLatch(bool value, System.Guid author)
	{
		IsSpeaking = value;
	}

	public void LatchSpeakingFromSignalC(bool value, System.Guid author)
	{
		IsSpeaking = value;
	}

	public void RelaySignalToFlagB(bool value, System.Guid author)
	{
		SetActiveSpeakSilentF(value);
	}

	/// <summary>
	/// Leaves _isInit false while installing RelaySignalToDlb, so the guarded ConnectPlainSignal
	/// can keep reinstalling it.
	/// </summary>
	public void ConnectUnreadySignal()
	{
		_isInit = false;
		SignalReceiver.OnSignalReceived = RelaySignalToDlb;
	}

	/// <summary>
	/// Installs the same handler as Init but clears _isInit, so guarded methods called later will
	/// still rewire.
	/// </summary>
	public void ConnectDirectSignal()
	{
		_isInit = false;
		SignalReceiver.OnSignalReceived = OnSignalReceived;
	}

	public void ConnectLatchSignal()
	{
		_isInit = false;
		SignalReceiver.OnSignalReceived = OnSignalReceivedLatch;
	}

	/// <summary>
	/// Installs the same handler as ConnectInitSignal but with _isInit false.
	/// </summary>
	public void ConnectSetterSignal()
	{
		_isInit = false;
		SignalReceiver.OnSignalReceived = LatchSpeakingFromSignalB;
	}

	public void ConnectLatchedSignalF()
	{
		_isInit = true;
		SignalReceiver.OnSignalReceived = RelaySignalToFlagB;
	}

	/// <summary>
	/// ConnectLatchedSignalF sets _isInit, so RelaySignalToFlagB is wired at most once through this
	/// guard.
	/// </summary>
	public void ConnectRelaySignalB()
	{
		if (!_isInit)
			ConnectLatchedSignalF();
	}

	public void ConnectCueSignalB()
	{
		if (!_isInit)
			ConnectCueSignalD();
	}

	public void ConnectLatchedSignalD()
	{
		if (!_isInit)
			ConnectLatchedSignal();
	}

	public void ConnectLatchedSignalE()
	{
		if (!_isInit)
			ConnectLatchedSignal();
	}

	/// <summary>
	/// The setter stores the new value first, then calls speak only on a false-to-true change. True
	/// after false speaks, while true after true and any false stay silent. Setting false calls
	/// nothing on Speech.
	/// </summary>
	public bool IsSpeaking                                                                  { get => isActive; set { bool temp = isActive; isActive = value; if (value && !temp) Speech.speak(Text, false); } }
	/// <summary>
	/// The test value != wasActive &amp;&amp; value reduces to value &amp;&amp; !wasActive, which
	/// is the same rising edge as IsSpeaking. This group passes true as speak's second argument.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakDlb(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, true); }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakVoicedB(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, true); }
	/// <summary>
	/// Each getter returns the last value stored by any setter or handler.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagL() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagD() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagG() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagP() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagN() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagA() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagE() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagO() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagJ() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagK() { return isActive; }
	/// <summary>
	/// Follows the same edge rule but passes false as speak's second argument. SetActiveSpeakSilent
	/// and its lettered variants do the same.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakJopC(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, false); }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagH() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakSilentB(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, false); }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagF() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakJop(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, true); }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagI() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagM() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakSilentC(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, false); }
	/// <summary>
	/// The Dlb, Jop and Voiced setters all pass true as speak's second argument.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakDlbB(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, true); }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakDlbC(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, true); }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakJopD(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, true); }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakSilent(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, false); }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagB() { return isActive; }
	/// <summary>
	/// RelaySignalToFlag, RelaySignalToFlagB and RelaySignalToFlagC all target this setter.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakSilentF(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, false); }
	[System.Runtime.CompilerServices.SpecialName] public bool                               GetActiveFlagC() { return isActive; }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakVoiced(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, true); }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakJopB(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, true); }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakSilentD(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, false); }
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakSilentE(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, false); }
	/// <summary>
	/// Reached through RelaySignalToDlbC once ConnectGatedSignal has installed it.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName] public void                               SetActiveSpeakDlbD(bool value) { bool wasActive = isActive; isActive = value; if (value != wasActive && value) Speech.speak(Text, true); }
}
