/*
 * Spins this object about its vertical axis at a random speed while a coroutine speaks the text
 * over and over, and moves the jaw up by a smoothed speech loudness. FixedUpdate updates the
 * smoothed value and Update applies it.
 */
using System.Collections;
using UnityEngine;

namespace Strobotnik.Klattersynth.Examples
{
	public class KlattersynthTTS_Example_TalkingRobot : MonoBehaviour
	{
		public string textToSpeak;
		public Transform jaw;
		public float restartDelay = 0.5f;

		public float jawTranslateScale = 1f;
		public float jawSmoothing = 0.5f;
		Speech speech;
		Coroutine startTalkingCoroutine;
		Vector3 jawStartPosition;
		float jawFactor;

		float startYaw, angularSpeed;

		void Start()
		{
			startYaw = transform.rotation.eulerAngles.y;
			// The integer Random.Range(0, 2) gives 0 or 1, so the sign is -1 or +1, giving 1 to 16
			// degrees per second either way.
			angularSpeed = Random.Range(1f, 16f) * (Random.Range(0, 2) * 2 - 1);
			// At 1, new loudness would never enter jawFactor.
			jawSmoothing = Mathf.Clamp(jawSmoothing, 0, 0.99f);


			speech = GetComponent<Speech>();
			if (speech == null)
			{
				speech = gameObject.AddComponent<Speech>();
			}
			startTalkingCoroutine = StartCoroutine(repeatedSpeech()); // Loop speech

			jawStartPosition = jaw.localPosition;
		}

		void FixedUpdate()
		{
			float currentLoudness = speech.getCurrentLoudness();
			// Smoothing 0.5, previous 0, loudness 0.4 and scale 1 give 0.2.
			jawFactor = jawSmoothing * jawFactor + (1 - jawSmoothing) * currentLoudness * jawTranslateScale;
		}

		void Update()
		{
			transform.rotation = Quaternion.Euler(0, startYaw + Time.time * angularSpeed, 0);
			jaw.localPosition = new Vector3(jawStartPosition.x, jawStartPosition.y + jawFactor, jawStartPosition.z);
		}


		IEnumerator repeatedSpeech()
		{
			while (true)
			{
				speech.speak(textToSpeak, false);
				while (speech.isTalking())
				{
					yield return new WaitForEndOfFrame();
				}
				yield return new WaitForSeconds(restartDelay);
			}
		}

		void OnDisable()
		{
			if (startTalkingCoroutine != null)
				StopCoroutine(startTalkingCoroutine);
			startTalkingCoroutine = null;
		}
	}
}
