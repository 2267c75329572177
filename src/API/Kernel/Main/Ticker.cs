/*
 * Runs a coroutine that dispatches OnFirstTick once, then OnTick repeatedly, shortening each wait
 * when the rolling average gap between ticks exceeds the 0.025 s target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ticker : MonoBehaviour
{
	private WaitForSeconds tickWait;

	private float lastTickTime;

	private float tickInterval = 0.025f;

	private List<float> tickDurations = new List<float>();

	private void Start()
	{
		tickWait = new WaitForSeconds(tickInterval);
		StartCoroutine(TickRoutine());
	}

	private void OnDestroy()
	{
		StopAllCoroutines();
	}

	private IEnumerator TickRoutine()
	{
		yield return tickWait;
		EventBus.DispatchEvent("OnFirstTick", (System.EventArgs)null);
		lastTickTime = Time.time;
		yield return tickWait;
		while (true)
		{
			float elapsed = Time.time - lastTickTime;
			tickDurations.Add(elapsed);
			// Keeps only the last 50 gaps for the average.
			if (tickDurations.Count > 50)
			{
				tickDurations.RemoveAt(0);
			}
			float average = 0f;
			foreach (float item in tickDurations)
			{
				average += item;
			}
			average /= (float)tickDurations.Count;
			lastTickTime = Time.time;
			EventBus.DispatchEvent("OnTick", (System.EventArgs)null);
			float delta = average - tickInterval;
			if (delta < 0f)
			{
				delta = 0f;
			}
			// Overshoot is multiplied by 50, so an average of 0.0255 s gives delta 0.0005 and a
			// wait of 0.025 - 0.025 = 0; any larger overshoot is clamped to zero below.
			float nextWait = tickInterval - delta * 50f;
			if (nextWait < 0f)
			{
				nextWait = 0f;
			}
			yield return new WaitForSeconds(nextWait);
		}
	}

	public Ticker()
	{
	}
}
