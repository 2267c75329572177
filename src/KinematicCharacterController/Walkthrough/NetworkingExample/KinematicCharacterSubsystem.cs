/*
 * Drives Kinematic Character Controller simulation and rendering manually for a networked game: it
 * stops the KCC system's own automatic stepping and interpolation, then steps it when the caller
 * invokes OnSimulateStep. Characters are kept in a dictionary keyed by integer id, and moving
 * platforms are kept in an array. Locally owned characters and platforms get interpolation points
 * from the Pre/PostTick pair around each tick. Non-owned characters get theirs from the
 * Pre/PostSnapshotInterpolation pair around a snapshot restore. Update then blends each mesh
 * between its two points every frame, and SaveToSnapshot and RestoreStateFromSnapshot copy the
 * gameplay state in and out of an EntityStateSnapshot.
 */
using UnityEngine;
using System.Collections.Generic;

namespace KinematicCharacterController.Walkthrough.NetworkingExample
{
    public class KinematicCharacterSubsystem : MonoBehaviour
    {
        public bool Interpolation = true;
        /// <summary>
        /// Lead time in seconds added to Time.time for a non-owned character's target point, so the
        /// default 0.04 means its mesh reaches the restored pose 0.04 s after
        /// HandlePostSnapshotInterpolation runs.
        /// </summary>
        public float InterpolationPhase = 0.04f;

        public MyMovingPlatform[] MovingPlatforms;
        /// <summary>
        /// Null until Initialize runs, so registering, ticking or rendering before then would
        /// dereference null.
        /// </summary>
        public Dictionary<int, MyCharacterController> Characters;

        /// <summary>
        /// Starts at -1 so the first RegisterCharacter call increments it and hands out id 0, then
        /// 1, 2 and so on; ids are not reused after UnregisterCharacter.
        /// </summary>
        private int k_Timer = -1;

        /// <summary>
        /// This method should only be called once for the tick management in each scene
        /// </summary>
        public void Initialize(int capacity)
        {
            KinematicCharacterSystem.EnsureCreation();
            // Automatic simulation and built-in interpolation are switched off because this class
            // steps the system itself in OnSimulateStep and moves meshes itself in
            // InterpolateVisuals.
            KinematicCharacterSystem.AutoSimulation = false;
            KinematicCharacterSystem.InterpolationMethod = InterpolationMode.None;

            Characters = new Dictionary<int, MyCharacterController>(capacity);
        }

        /// <summary>
        /// Indexer assignment replaces any character already stored under the same id instead of
        /// throwing.
        /// </summary>
        public void RegisterCharacterAtId(MyCharacterController character, int id, bool isOwner)
        {
            // As RegisterCharacter is called during the network spawning, it will overwrite the entries in the dictionary without the need for an explicit unregister at broadcast despawn
            Characters[id] = character;
            character.SetId(id);
            character.SetHasOwnership(isOwner);
        }
        public void UnregisterCharacter(int id)
        {
            // An id that is not registered leaves the dictionary unchanged.
            if (Characters.TryGetValue(id, out MyCharacterController character))
                Characters.Remove(id);
        }

        /// <summary>
        /// Registers the character as a KCC under a new id and sets its ownership.
        /// </summary>
        public int RegisterCharacter(MyCharacterController character, bool isOwner)
        {
            k_Timer += 1;
            RegisterCharacterAtId(character, k_Timer, isOwner);
            return k_Timer;
        }

        public void OnSimulateStep(float deltaTime)
        {
            // Advances the KCC system by exactly the deltaTime the caller passes.
            KinematicCharacterSystem.Simulate(deltaTime);
        }

        public void OnPreTick(float deltaTime)
        {
            if (Interpolation)
            {
                foreach (MyCharacterController character in Characters.Values)
                {
                    if (character.GetHasOwnership())
                    {
                        // Snaps each owned mesh to the target of the tick just finished, then
                        // records that pose at the current time as the start of the next blend, so
                        // each tick begins where the previous blend was meant to end.
                        character.MeshRoot.SetPositionAndRotation(character.ToInterpolationPoint.Position, character.ToInterpolationPoint.Rotation);
                        character.FromInterpolationPoint = new InterpolationPoint(Time.time, character.MeshRoot.position, character.MeshRoot.rotation);
                    }
                }

                foreach (MyMovingPlatform platform in MovingPlatforms)
                {
                    platform.Motor.MoverTransform.SetPositionAndRotation(platform.ToInterpolationPoint.Position, platform.ToInterpolationPoint.Rotation);
                    platform.FromInterpolationPoint = new InterpolationPoint(Time.time, platform.Motor.MoverTransform.position, platform.Motor.MoverTransform.rotation);
                }
            }
        }

        public void OnPostTick(float deltaTime)
        {
            if (Interpolation)
            {
                // Set next tick target
                foreach (MyCharacterController character in Characters.Values)
                {
                    if (character.GetHasOwnership())
                        character.ToInterpolationPoint = new InterpolationPoint(Time.time + Time.fixedDeltaTime, character.Motor.TransientPosition, character.Motor.TransientRotation);
                }

                foreach (MyMovingPlatform platform in MovingPlatforms)
                {
                    // Platforms are interpolated toward the mover's target pose instead of a
                    // transient pose.
                    platform.ToInterpolationPoint = new InterpolationPoint(Time.time + Time.fixedDeltaTime, platform.Motor.TargetPosition, platform.Motor.TargetRotation);
                }
            }
        }

        /// <summary>
        /// This pre-behaviour must be present in order to use interpolated rendering
        /// </summary>
        public void HandlePreSnapshotInterpolation()
        {
            if (Interpolation)
            {
                // Remember position through ticks for interpolation
                foreach (MyCharacterController character in Characters.Values)
                {
                    // Only non-owned characters are recorded here, because owned ones get their
                    // start point in OnPreTick; call this before the snapshot is restored so the
                    // start is the pose shown before the correction.
                    if (!character.GetHasOwnership())
                        character.FromInterpolationPoint = new InterpolationPoint(Time.time, character.MeshRoot.position, character.MeshRoot.rotation);
                }
            }
        }

        /// <summary>
        /// This post-behaviour must be present in order to use interpolated rendering
        /// </summary>
        public void HandlePostSnapshotInterpolation()
        {
            if (Interpolation)
            {
                // Set next target position in order to interpolate to the physics position in ticks
                foreach (MyCharacterController character in Characters.Values)
                {
                    if (!character.GetHasOwnership())
                        character.ToInterpolationPoint = new InterpolationPoint(Time.time + InterpolationPhase, character.Motor.TransientPosition, character.Motor.TransientRotation);
                }
            }
        }

        private void Update()
        {
            InterpolateVisuals();
        }

        // Framewise Rendering, executed every frame
        private void InterpolateVisuals()
        {
            if (Interpolation)
            {
                foreach (MyCharacterController character in Characters.Values)
                {
                    // Fraction of the way from the start point to the target, for example start
                    // 10.00, target 10.02 and now 10.01 give t = 0.5; Lerp and Slerp clamp t to
                    // 0..1, so a mesh past its target stays at the target.
                    float t = (Time.time - character.FromInterpolationPoint.Time) / (character.ToInterpolationPoint.Time - character.FromInterpolationPoint.Time);

                    // Equal start and target times at the same Time.time give 0/0, which is NaN,
                    // and such frames leave the transform where it is.
                    if (!float.IsNaN(t))
                    {
                        Vector3 interpPosition = Vector3.Lerp(character.FromInterpolationPoint.Position, character.ToInterpolationPoint.Position, t);
                        Quaternion interpRotation = Quaternion.Slerp(character.FromInterpolationPoint.Rotation, character.ToInterpolationPoint.Rotation, t);

                        character.MeshRoot.SetPositionAndRotation(interpPosition, interpRotation);
                    }
                }

                foreach (MyMovingPlatform platform in MovingPlatforms)
                {
                    float t = (Time.time - platform.FromInterpolationPoint.Time) / (platform.ToInterpolationPoint.Time - platform.FromInterpolationPoint.Time);

                    if (!float.IsNaN(t))
                    {
                        Vector3 interpPosition = Vector3.Lerp(platform.FromInterpolationPoint.Position, platform.ToInterpolationPoint.Position, t);
                        Quaternion interpRotation = Quaternion.Slerp(platform.FromInterpolationPoint.Rotation, platform.ToInterpolationPoint.Rotation, t);

                        // Platforms have no separate mesh root, so the mover transform itself is
                        // moved for display.
                        platform.Motor.MoverTransform.SetPositionAndRotation(interpPosition, interpRotation);
                    }
                }
            }
        }

        public void SaveToSnapshot(ref EntityStateSnapshot snapshot)
        {
            // The entity list is rebuilt from the dictionary on each save; each entry's Index
            // carries the character id, so restore matches entries by id and does not depend on
            // list order.
            snapshot.Entities.Clear();
            foreach (KeyValuePair<int, MyCharacterController> entry in Characters)
            {
                IndexedValue<EntityBody> characterSnapshot = new IndexedValue<EntityBody>();
                characterSnapshot.Index = entry.Key;
                characterSnapshot.Value.MotorState = entry.Value.Motor.GetState();
                characterSnapshot.Value.JumpConsumed = entry.Value.JumpConsumed;
                characterSnapshot.Value.TimeSinceJumpRequested = entry.Value.TimeSinceJumpRequested;
                characterSnapshot.Value.TimeSinceLastAbleToJump = entry.Value.TimeSinceLastAbleToJump;
                characterSnapshot.Value.IsStunned = entry.Value.IsStunned;
                characterSnapshot.Value.StunTimeRemaining = entry.Value.StunTimeRemaining;
                snapshot.Entities.Add(characterSnapshot);
            }
            // Sensors are matched to platforms by array position, so Sensors must have at least
            // MovingPlatforms.Length entries and both sides must order platforms the same way.
            for (int i = 0; i < MovingPlatforms.Length; i++)
            {
                snapshot.Sensors[i].MoverState = MovingPlatforms[i].Motor.GetState();
                // The director time is saved as a float and passed back to EvaluateAtTime on
                // restore.
                snapshot.Sensors[i].DirectorTime = (float)MovingPlatforms[i].Director.time;
            }
        }

        public void RestoreStateFromSnapshot(ref EntityStateSnapshot snapshot)
        {
            foreach (IndexedValue<EntityBody> characterSnapshot in snapshot.Entities)
            {
                // Snapshot entries for ids not registered here are skipped, and registered
                // characters missing from the snapshot keep their current state.
                if (Characters.TryGetValue(characterSnapshot.Index, out MyCharacterController character))
                {
                    character.Motor.ApplyState(characterSnapshot.Value.MotorState, false);
                    character.JumpConsumed = characterSnapshot.Value.JumpConsumed;
                    character.TimeSinceJumpRequested = characterSnapshot.Value.TimeSinceJumpRequested;
                    character.TimeSinceLastAbleToJump = characterSnapshot.Value.TimeSinceLastAbleToJump;
                    character.IsStunned = characterSnapshot.Value.IsStunned;
                    character.StunTimeRemaining = characterSnapshot.Value.StunTimeRemaining;
                }
            }
            for (int i = 0; i < MovingPlatforms.Length; i++)
            {
                MovingPlatforms[i].Motor.ApplyState(snapshot.Sensors[i].MoverState);
                MovingPlatforms[i].EvaluateAtTime(snapshot.Sensors[i].DirectorTime);
            }
        }

        /// <summary>
        /// Must run after MovingPlatforms is assigned and before any save or restore; capacity only
        /// sizes the entity list initially and does not limit how many entries it can hold.
        /// </summary>
        public void InitializeSnapshot(ref EntityStateSnapshot snapshot, int capacity)
        {
            snapshot.Entities = new List<IndexedValue<EntityBody>>(capacity);
            snapshot.Sensors = new PlatformSnapshot[MovingPlatforms.Length];
        }
    }
}
