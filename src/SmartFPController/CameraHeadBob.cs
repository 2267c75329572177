using UnityEngine;
using SmartFPController;

namespace SmartFPController
{
    /// <summary>
    /// Moves camera to emulate head movements, while walking.
    /// </summary>
	public class CameraHeadBob : MonoBehaviour
	{
        // /// <summary>
        // /// Head bob intensity/speed.
        // /// </summary>
        [Range(1f, 3f)]
        [SerializeField] float headBobFrequency = 1.5f;

        // /// <summary>
        // /// Head bob height.
        // /// </summary>
        [SerializeField, Range(0.1f, 2f)] float headBobHeight = 0.35f;

        // /// <summary>
        // /// Head bob swaying angle.
        // /// </summary>
        [SerializeField, Range(0.1f, 2f)] float headBobSwayAngle = 0.5f;

        // /// <summary>
        // /// Head bob side movement.
        // /// </summary>
        [SerializeField, Range(0.01f, 0.1f)] float headBobSideMovement = 0.075f;

        // /// <summary>
        // /// Multiplier for making head bob height relative to player's speed.
        // /// </summary>
        [SerializeField, Range(0.1f, 2f)] float bobHeightSpeedMultiplier = 0.35f;

        // /// <summary>
        // /// Relative stride speed based on player's current speed.
        // /// </summary>
        [SerializeField, Range(0.1f, 2f)] float bobStrideSpeedLengthen = 0.35f;

        // /// <summary>
        // /// Movement intensity when player lands after jump.
        // /// </summary>
        [SerializeField, Range(0.1f, 5f)] float jumpLandMove = 2f;

        // /// <summary>
        // /// Tilt intensity when player lands after jump.
        // /// </summary>
        [SerializeField, Range(10f, 100f)] float jumpLandTilt = 35f;

        // /// <summary>
        // /// Elastic intensity.
        // /// </summary>
        [SerializeField, Range(0.1f, 4f)] float springElastic = 1.25f;

        // /// <summary>
        // /// Spring dampening.
        // /// </summary>
        [SerializeField, Range(0.1f, 2f)] float springDampen  = 0.77f;

		/// <summary>
		/// Current phase of the head bob wave.
		/// </summary>
		public float BobPhase { get; private set; }

		/// <summary>
		/// Current side movement of head bob position.
		/// </summary>
		public float SideOffset { get; private set; }

		/// <summary>
		/// Current movement height of head bob position.
		/// </summary>
		public float VerticalOffset { get; private set; }

		/// <summary>
		/// Current tilt angle caused by landing.
		/// </summary>
		public float TiltAngle { get; private set; }

		/// <summary>
		/// Current angle of sway position.
		/// </summary>
		public float SwayAngle { get; private set; }


		float springVelocity;
		float springPosition;
		float fxStrength;
		
		Vector3 lastPosition;
		Vector3 currentVelocity;
		
		FirstPersonController controller;
		Transform cachedTransform;

        /// <summary>
        /// Expects a FirstPersonController on the same object. Nothing enforces this, and
        /// FixedUpdate throws without one.
        /// </summary>
        private void Awake()
        {
            cachedTransform = transform;
            controller = GetComponent<FirstPersonController>();
        }

        private void FixedUpdate()
        {
            // Runs at the physics rate with fixedDeltaTime, so the position deltas line up with
            // physics steps.
            this.RunUpdate(Time.fixedDeltaTime);
        }

        private void RunUpdate(float deltaTime)
        {
            // Velocity is change in position over time
            Vector3 newVelocity = (cachedTransform.position - lastPosition) / deltaTime;

            // Acceleration is change in velocity over time
            Vector3 newAcceleration = newVelocity - currentVelocity;

            lastPosition = cachedTransform.position;
            currentVelocity = newVelocity;

            // Ignore vertical speed when not climbing
            if (!controller.IsClimbing) newVelocity.y = 0f;



            //
            // Fake springs with some custom functions for smooth head bob
            //
            

            // Generate spring vertical force
            
            springVelocity -= newAcceleration.y;
            // The elastic term pulls toward zero, and damping then keeps 77% of the velocity each
            // step at the default.
            springVelocity -= springPosition * springElastic;
            springVelocity *= springDampen;

            // Apply vertical spring force...
            springPosition += springVelocity * deltaTime;
            // Caps the landing dip at ±0.32 before the landing multipliers are applied.
            springPosition = Mathf.Clamp(springPosition, -0.32f, 0.32f);

            // ...if spring force is low, set spring position and velocity to 0
            if (Mathf.Abs(springVelocity) < 0.05f && Mathf.Abs(springPosition) < 0.05f)
            {
                springVelocity = springPosition = 0;
            }
            
            //
            // Head bob
            //
            
            // Calculate speed from velocity vector
            var speed = newVelocity.magnitude;
            var hvelocity = speed;

            // Adjust speed based on state of the player
            if (controller.IsClimbing)
            {
                // Climbing quadruples the bob rate and being airborne quarters it: a speed of 4 in
                // the air counts as 1.
                hvelocity *= 4f;
            }
            else if (!controller.IsClimbing && !controller.IsGrounded)
            {
                hvelocity /= 4f;
            }

            // Get relative horizontal distance based on stride speed aka bob speed and player's speed
            var speedScaled = 1f + hvelocity * bobStrideSpeedLengthen;

            // Travel further down the sin wave depending on speed and frequency
            BobPhase += (hvelocity / speedScaled) * (deltaTime / headBobFrequency);


            //
            // Head bob;s sin wave
            //
            
            // Normal sin wave
            var sin1 = BobPhase * 2f * Mathf.PI;
            // One unit of BobPhase is one full cycle.
            var sin1_1 = Mathf.Sin(sin1);
            // The cosine term drives side and sway, peaking where the height term is zero.
            var sin1_2 = Mathf.Sin(sin1 + (Mathf.PI / 2f));

            // Altered (flat-based) sine wave, used for head bob height
            float s = 1f - (sin1_1 * 0.5f + 1f);
            s *= s;


            //
            // Additional factors to apply on top
            //
            
            // Dampen head bob if velocity is too low, to emulate player coming to rest
            fxStrength = Mathf.Lerp(fxStrength, speed < 0.1f ? 0f : 1f, deltaTime);
            fxStrength = MathLimiter.ZeroWithin(fxStrength, 0.0001f);

            // Factor for pushing it seems that player moves faster/slower
            var speedHeightFactor = 1f + hvelocity * bobHeightSpeedMultiplier;

            SideOffset = -headBobSideMovement * sin1_2 * fxStrength;
            // The spring term is not scaled by fxStrength, so a landing moves the camera even when
            // the player stands still afterwards.
            VerticalOffset = springPosition * jumpLandMove + s * headBobHeight * fxStrength * speedHeightFactor;
            TiltAngle = springPosition * jumpLandTilt;
            SwayAngle = sin1_2 * headBobSwayAngle * fxStrength;
        }

        /// <summary>
        /// These return the value computed in the most recent FixedUpdate.
        /// </summary>
        public float ReadBobPhase()
        {
            return BobPhase;
        }

        public float ReadBobPhaseAlt()
        {
            return BobPhase;
        }

        public float ReadBobPhaseCopy()
        {
            return BobPhase;
        }

        public float ReadBobPhaseMirror()
        {
            return BobPhase;
        }

        public float ReadBobPhaseShadow()
        {
            return BobPhase;
        }

        public float ReadSideOffset()
        {
            return SideOffset;
        }

        public float ReadSideOffsetAlt()
        {
            return SideOffset;
        }

        public float ReadSideOffsetCopy()
        {
            return SideOffset;
        }

        public float ReadSideOffsetMirror()
        {
            return SideOffset;
        }

        public float ReadSideOffsetShadow()
        {
            return SideOffset;
        }

        public float ReadSideOffsetEcho()
        {
            return SideOffset;
        }

        public float ReadSideOffsetFoil()
        {
            return SideOffset;
        }

        public float ReadSideOffsetTrace()
        {
            return SideOffset;
        }

        public float ReadSideOffsetGhost()
        {
            return SideOffset;
        }

        public float ReadVerticalOffset()
        {
            return VerticalOffset;
        }

        public float ReadVerticalOffsetAlt()
        {
            return VerticalOffset;
        }

        public float ReadVerticalOffsetCopy()
        {
            return VerticalOffset;
        }

        public float ReadVerticalOffsetShadow()
        {
            return VerticalOffset;
        }

        public float ReadVerticalOffsetMirror()
        {
            return VerticalOffset;
        }

        public float ReadVerticalOffsetEcho()
        {
            return VerticalOffset;
        }

        public float ReadVerticalOffsetFoil()
        {
            return VerticalOffset;
        }

        public float ReadVerticalOffsetTrace()
        {
            return VerticalOffset;
        }

        public float ReadVerticalOffsetGhost()
        {
            return VerticalOffset;
        }

        public float ReadVerticalOffsetSlot()
        {
            return VerticalOffset;
        }

        public float ReadTiltAngle()
        {
            return TiltAngle;
        }

        public float ReadTiltAngleAlt()
        {
            return TiltAngle;
        }

        public float ReadTiltAngleCopy()
        {
            return TiltAngle;
        }

        public float ReadTiltAngleMirror()
        {
            return TiltAngle;
        }

        public float ReadTiltAngleEcho()
        {
            return TiltAngle;
        }

        public float ReadTiltAngleShadow()
        {
            return TiltAngle;
        }

        public float ReadTiltAngleFoil()
        {
            return TiltAngle;
        }

        public float ReadSwayAngle()
        {
            return SwayAngle;
        }

        public float ReadSwayAngleAlt()
        {
            return SwayAngle;
        }

        public float ReadSwayAngleCopy()
        {
            return SwayAngle;
        }

        public float ReadSwayAngleMirror()
        {
            return SwayAngle;
        }

        public float ReadSwayAngleShadow()
        {
            return SwayAngle;
        }

        public float ReadSwayAngleEcho()
        {
            return SwayAngle;
        }
    }
}
