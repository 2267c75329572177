/*
 * Pushes a block assembly's root Rigidbody along ForceDir's forward axis on each physics step
 * while the engine is on. Signals from SignalReceiver switch the engine on or off, and each switch
 * or throttle change recomputes the applied force scale and turns the flame and sound on or off
 * together.
 */
using System;
using UnityEngine;

public class JetEngine : MonoBehaviour
{
	public MultiSignalReceiver SignalReceiver;

	private bool init;

	public GameObject FlameEffect;

	public Transform ForceDir;

	public AudioSource AudioSource;

	private float _initialForceScale;

	private float _forceScale;

	private bool _isOver;

	public bool IsDriverSeatConnected;

	public MultiBlock MultiBlock;

	public bool IsEngineOn
	{
		get
		{
			return _isOver;
		}
		set
		{
			_isOver = value;
			_forceScale = (_isOver ? Throttle : 0f);
			UpdateState();
		}
	}

	public float Throttle
	{
		get
		{
			return _initialForceScale;
		}
		set
		{
			_initialForceScale = value;
			// With a driver seat connected, the new throttle is stored but takes effect only at
			// the next on/off switch.
			if (!IsDriverSeatConnected)
			{
				_forceScale = (_isOver ? _initialForceScale : 0f);
				UpdateState();
			}
		}
	}

	private void UpdateState()
	{
		FlameEffect.SetActive(IsEngineOn && Throttle > 0f);
		if (IsEngineOn && Throttle > 0f)
		{
			if (!AudioSource.isPlaying)
			{
				AudioSource.Play();
			}
		}
		else if (AudioSource.isPlaying)
		{
			AudioSource.Stop();
		}
	}

	public void Init()
	{
		init = true;
		SignalReceiver.OnSignalReceived = OnSignalReceived;
	}

	public void OnSignalReceived(bool value, Guid senderID)
	{
		IsEngineOn = value;
	}

	public void Awake()
	{
		// Skips wiring the receiver again if Init already ran before Awake.
		if (!init)
		{
			Init();
		}
	}

	public void FixedUpdate()
	{
		Rigidbody component = MultiBlock.Root.GetComponent<Rigidbody>();
		if (component != null)
		{
			// With throttle 1 and a 0.02 s step, this adds 70 along ForceDir each step.
			component.AddForceAtPosition(ForceDir.forward * _forceScale * 3500f * Time.fixedDeltaTime, ForceDir.position);
		}
	}
}
