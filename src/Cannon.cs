/*
 * Fires a cannon while a received signal holds its trigger: each shot shows the muzzle effect,
 * pushes the root body backward at the muzzle, plays a sound and dispatches an event, then a
 * cooldown coroutine hides the effect and fires again if the trigger is still held.
 */
using UnityEngine;
using System.Collections;

public class Cannon : MonoBehaviour
{
	public MultiSignalReceiver SignalReceiver;

	public GameObject MuzzleEffect;

	public AudioClip ShootSound;

	public AudioSource AudioSource;

	public Transform Muzzle;

	public float ShootCullDown = 1f;

	public float RecoilForce = 10000f;

	public float RayLength = 100f;

	private bool triggerHeld;

	private bool initialized;

	private bool coolingDown;

	public bool Trigger
	{
		get
		{
			return triggerHeld;
		}
		set
		{
			triggerHeld = value;
			// During cooldown a true value is only recorded, and the coroutine fires when the
			// cooldown ends.
			if (value && !coolingDown)
			{
				Shoot();
			}
		}
	}

	public void Awake()
	{
		if (!initialized)
		{
			Init();
		}
	}

	public void Init()
	{
		initialized = true;
		// Assignment replaces any handler already set on the receiver.
		SignalReceiver.OnSignalReceived = OnSignalReceived;
	}

	public void OnSignalReceived(bool signal, System.Guid senderId)
	{
		Trigger = signal;
	}

	public void Shoot()
	{
		MuzzleEffect.SetActive(value: true);
		coolingDown = true;
		StartCoroutine(ShootCooldown());
		MultiBlock component = GetComponent<MultiBlock>();
		Rigidbody component2 = component.Root.GetComponent<Rigidbody>();
		if (component2)
		{
			// With the default, 10000 force acts along negative forward at the muzzle, so it can
			// also spin the body.
			component2.AddForceAtPosition(-base.transform.forward * RecoilForce, Muzzle.transform.position);
		}
		AudioSource.clip = ShootSound;
		AudioSource.Play();
		// Recoil travels as Offset and ray length as Speed.
		EventBus.DispatchEvent("OnCannonShoot", new DragArgs
		{
			Offset = RecoilForce,
			Anchor = Muzzle,
			Speed = RayLength,
			Owner = this
		});
	}

	private IEnumerator ShootCooldown()
	{
		yield return new WaitForSeconds(ShootCullDown);
		MuzzleEffect.SetActive(value: false);
		coolingDown = false;
		// Holding the trigger repeats a shot every ShootCullDown seconds.
		if (triggerHeld)
		{
			Shoot();
		}
	}
}
