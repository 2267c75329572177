/*
 * Measures frame timing and shows it in UI Text fields. Update adds up each frame's delta time,
 * and FixedUpdate sets a flag so that physics frames are counted too. Once every PollingRate
 * seconds of unscaled time, Update turns the sums into average, minimum, maximum and physics FPS,
 * writes them via GetNumberString, raises OnPhysicsFPSReady and resets the sums.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
namespace KinematicCharacterController.Examples
{
	public class FrameratePanel : MonoBehaviour
	{
		private void Update()
		{
			this._framesCount++;
			this._framesDeltaSum += Time.deltaTime;
			if (Time.deltaTime < this._minDeltaTimeForAvg)
			{
				this._minDeltaTimeForAvg = Time.deltaTime;
			}
			if (Time.deltaTime > this._maxDeltaTimeForAvg)
			{
				this._maxDeltaTimeForAvg = Time.deltaTime;
			}
			// The old flag is checked before it is set from this frame. This means the delta of
			// the frame after a FixedUpdate frame is the one counted.
			if (this._wasFixedUpdateLastFrame)
			{
				this._wasFixedUpdateLastFrame = false;
				this._fixedFramesCount++;
				this._fixedFramesDeltaSum += Time.deltaTime;
			}
			if (this._isFixedUpdateThisFrame)
			{
				this._wasFixedUpdateLastFrame = true;
				this._isFixedUpdateThisFrame = false;
			}
			float num = Time.unscaledTime - this._timeOfLastPoll;
			if (num > this.PollingRate)
			{
				// Physics FPS is the reciprocal of the mean counted delta. For example, 0.1 s over
				// 5 frames gives 50.
				float num2 = 1f / (this._fixedFramesDeltaSum / (float)this._fixedFramesCount);
				this.AvgFPS.text = this.GetNumberString(Mathf.RoundToInt(1f / (this._framesDeltaSum / (float)this._framesCount)));
				// The minimum FPS comes from the largest delta, so 0.05 s gives 20.
				this.AvgFPSMin.text = this.GetNumberString(Mathf.RoundToInt(1f / this._maxDeltaTimeForAvg));
				this.AvgFPSMax.text = this.GetNumberString(Mathf.RoundToInt(1f / this._minDeltaTimeForAvg));
				this.PhysicsFPS.text = this.GetNumberString(Mathf.RoundToInt(num2));
				if (this.OnPhysicsFPSReady != null)
				{
					this.OnPhysicsFPSReady(num2);
				}
				this._fixedFramesDeltaSum = 0f;
				this._fixedFramesCount = 0;
				this._framesDeltaSum = 0f;
				this._framesCount = 0;
				// The infinities let the next window's first delta replace both extremes.
				this._minDeltaTimeForAvg = float.PositiveInfinity;
				this._maxDeltaTimeForAvg = float.NegativeInfinity;
				this._timeOfLastPoll = Time.unscaledTime;
			}
			// This is refreshed every frame. A fixedDeltaTime of 0.02 gives 50.
			this.PhysicsRate.text = this.GetNumberString(Mathf.RoundToInt(1f / Time.fixedDeltaTime));
		}

		private void FixedUpdate()
		{
			this._isFixedUpdateThisFrame = true;
		}

		/// <summary>
		/// With 4 strings, fps 0–2 index directly, while 3, 120 or -1 return the last entry.
		/// </summary>
		public string GetNumberString(int fps)
		{
			if (fps < this.FramerateStrings.Length - 1 && fps >= 0)
			{
				return this.FramerateStrings[fps];
			}
			return this.FramerateStrings[this.FramerateStrings.Length - 1];
		}

		public float PollingRate = 1f;

		public Text PhysicsRate;

		public Text PhysicsFPS;

		public Text AvgFPS;

		public Text AvgFPSMin;

		public Text AvgFPSMax;

		public Action<float> OnPhysicsFPSReady;

		public string[] FramerateStrings = new string[0];

		private bool _isFixedUpdateThisFrame;

		private bool _wasFixedUpdateLastFrame;

		private int _fixedFramesCount;

		private float _fixedFramesDeltaSum;

		private int _framesCount;

		private float _framesDeltaSum;

		private float _timeOfLastPoll;

		private float _minDeltaTimeForAvg = float.PositiveInfinity;

		private float _maxDeltaTimeForAvg = float.NegativeInfinity;
	}
}
