// Stand-in for Kinematic Character Controller's system: every physics step it moves each registered PhysicsMover to the
// pose its controller gives, then runs each registered motor's two phases.
using System.Collections.Generic;
using UnityEngine;

namespace KinematicCharacterController
{
    public enum InterpolationMode { None, Unity }

    public static class KinematicCharacterSystem
    {
        /// <summary>
        /// Nothing here reads this, so no interpolation happens between physics steps, unlike the
        /// library.
        /// </summary>
        public static InterpolationMode InterpolationMethod = InterpolationMode.None;
        public static readonly List<KinematicCharacterMotor> CharacterMotors = new List<KinematicCharacterMotor>();
        public static readonly List<MonoBehaviour> PhysicsMovers = new List<MonoBehaviour>();
        public static bool AutoSimulation = true;
        static bool created;

        public static void EnsureCreation()
        {
            if (created) return;
            created = true;
            FrameLoop.PhysicsStep += () => { if (AutoSimulation) Simulate(Time.deltaTime); };
        }

        public static void RegisterPhysicsMover(MonoBehaviour mover) => PhysicsMovers.Add(mover);
        public static void UnregisterPhysicsMover(MonoBehaviour mover) => PhysicsMovers.Remove(mover);

        public static void Simulate(float deltaTime)
        {
            // Movers take their new pose before any motor's phase 1; the library poses them
            // between phase 1 and phase 2.
            foreach (dynamic mover in PhysicsMovers.ToArray())
            {
                mover.VelocityUpdate(deltaTime);
                PhysicsMoverState state = mover.GetState();
                ((MonoBehaviour)mover).transform.SetPositionAndRotation(state.Position, state.Rotation);
            }
            foreach (KinematicCharacterMotor motor in CharacterMotors.ToArray())
                if (motor != null && motor.CharacterController != null) motor.UpdatePhase1(deltaTime);
            foreach (KinematicCharacterMotor motor in CharacterMotors.ToArray())
                if (motor != null && motor.CharacterController != null) motor.UpdatePhase2(deltaTime);
        }
    }
}
