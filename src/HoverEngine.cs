/*
 * Drives a hover thruster. A signal receiver toggles the hover state, which switches audio, blade
 * visuals and side shields. While hover is active, FixedUpdate casts a ray from ForcePoint and
 * pushes the root rigidbody with distance-scaled lift plus velocity damping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
using UnityEngine.Serialization;

public class HoverEngine : MonoBehaviour
{
    public MultiSignalReceiver SignalReceiver;

    private bool initialized;

    public Transform ForcePoint;
    public MultiBlock MultiBlock;

    private Rigidbody cachedRigidbody;
    private float lastRigidbodyLookup = -10f;
    private float rigidbodyLookupInterval = 5f;

    public float Force = 120;
    public float DAMPFER = 0.1f;

    public LayerMask LayerMask;
    public float voxelHalfHeight = 0.25f;
    public float HoverLevel = 1.5f;

    public AudioSource AudioSource;

    public GameObject BladeIdle;
    public GameObject BladeRotate;

    public SideShieldsScroll SideShieldsScroll;

    private bool isHoverActive;

    public bool IsHoverActive
    {
        get
        {
            return isHoverActive;
        }
        set
        {
            isHoverActive = value;
            // Every set refreshes the visuals even if the value is unchanged, so setting false
            // again restarts a spin-down.
            UpdateState();
        }
    }

	// Methods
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
		// Assignment replaces any handler already on the receiver rather than adding to it.
		SignalReceiver.OnSignalReceived = new System.Action<bool, System.Guid>(OnSignalReceived);
	}
	public void OnSignalReceived(bool signal, System.Guid sourceId)
	{
		IsHoverActive = signal;
	}

	private void UpdateState()
	{
		if (IsHoverActive)
		{
			if (!AudioSource.isPlaying)
			{
				AudioSource.Play();
			}
			BladeIdle.SetActive(false);
			BladeRotate.SetActive(true);
			SideShieldsScroll.TurnOn();
		}
		else
		{
			if (AudioSource.isPlaying)
			{
				AudioSource.Stop();
			}
			BladeIdle.SetActive(true);
			BladeRotate.SetActive(false);
			SideShieldsScroll.TurnOff();
			StartCoroutine(SpinDownBlade());
		}
	}

	private IEnumerator SpinDownBlade()
	{
		// The idle blade starts at -2000 degrees per second and gains 2000 per second, so it slows
		// to roughly zero over the one-second loop.
		float startTime = Time.time;
		Transform blade = BladeIdle.transform;
		float speed = -2000f;
		float acceleration = 2000f;
		while (Time.time - startTime < 1f)
		{
			yield return null;
			blade.Rotate(Vector3.forward, speed * Time.deltaTime, Space.Self);
			speed += acceleration * Time.deltaTime;
		}
	}

	private void FixedUpdate()
	{
		if (isHoverActive)
		{
			float distance = HoverLevel + 1f;
			RaycastHit hit;
			if (Physics.Raycast(ForcePoint.position, ForcePoint.up, out hit, HoverLevel + 1f, LayerMask.value))
			{
				distance = hit.distance;
			}
			// Force applies only while the surface is closer than HoverLevel plus half a voxel. A
			// miss leaves distance at HoverLevel + 1, which the defaults keep outside this band.
			if (distance - voxelHalfHeight < HoverLevel)
			{
				// With HoverLevel 1.5 and half height 0.25, a distance of 1.5 gives 0.5 and a
				// distance of 1.25 gives 1.
				float factor = (HoverLevel - distance) / (2f * voxelHalfHeight) + 0.5f;
				if (factor > 1f)
				{
					factor = 1f;
				}
				else if (factor < 0f)
				{
					factor = 0f;
				}
				Rigidbody body = GetRigidbody();
				if (body)
				{
					Vector3 point = ForcePoint.position;
					Vector3 velocity = body.GetPointVelocity(point);
					Vector3 damping = -velocity * DAMPFER * body.mass;
					// Lift points opposite the ray direction, scaled by the square root of the
					// factor.
					Vector3 lift = -ForcePoint.up * Force;
					Vector3 total = damping + Mathf.Sqrt(factor) * lift;
					body.AddForceAtPosition(total, point);
				}
			}
		}
	}

	private Rigidbody GetRigidbody()
	{
		// The root rigidbody is fetched again only after more than rigidbodyLookupInterval seconds
		// have passed since lastRigidbodyLookup.
		if (Time.time - lastRigidbodyLookup > rigidbodyLookupInterval)
		{
			cachedRigidbody = MultiBlock.Root.GetComponent<Rigidbody>();
		}
		return cachedRigidbody;
	}
}
