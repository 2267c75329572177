/*
 * Drives a moving platform from a Timeline. Each movement query turns the simulation's replay tick
 * into seconds, seeks the PlayableDirector to that time (wrapped to the timeline's duration), and
 * lets the evaluation move this object's transform. It then copies the resulting pose out and puts
 * the transform back, so the kinematic mover receives the pose as a goal instead of a direct move.
 * Start must run before any sampling. A second group of methods pushes one time value down a
 * playable graph; they differ in which inputs they visit and how deep they go.
 */
using KinematicCharacterController;
using System;
using UnityEngine;
using UnityEngine.Playables;

namespace KinematicCharacterController.Walkthrough.NetworkingExample
{
    public class MyMovingPlatform : BaseMoverController
    { 
        /// <summary>
        /// The timeline whose evaluation animates this transform; every seek method writes its time
        /// and calls Evaluate.
        /// </summary>
        public PlayableDirector Director;
        /// <summary>
        /// Read only in Start, for its target position and rotation.
        /// </summary>
        public PhysicsMover Motor;

        /// <summary>
        /// The initializers give non-null points until Start replaces both.
        /// </summary>
        [NonSerialized]
        public InterpolationPoint FromInterpolationPoint = new InterpolationPoint();
        [NonSerialized]
        public InterpolationPoint ToInterpolationPoint = new InterpolationPoint();

        /// <summary>
        /// Cached in Start; every sampling method dereferences it, so calling one before Start
        /// throws.
        /// </summary>
        private Transform _transform;

        /// <summary>
        /// Sets this node, then hands each input to SetBranchTimes, which recurses through
        /// SetLeafTimes, so every node below is reached. Example: for root→A→B, root is set here, A
        /// in SetBranchTimes and B in SetLeafTimes.
        /// </summary>
        public void SetInputTimesFromZero(Playable playable, float sceneTime)
        {
            playable.SetTime(sceneTime);
            for (int i = 0; i < playable.GetInputCount(); i++)
                SetBranchTimes(playable.GetInput(i), sceneTime);
        }

        void Start()
        {
            _transform = transform;
            // Both points carry the same time and pose, so any blend between them starts exactly
            // at the motor's current target.
            FromInterpolationPoint = new InterpolationPoint(Time.time, Motor.TargetPosition, Motor.TargetRotation);
            ToInterpolationPoint = new InterpolationPoint(Time.time, Motor.TargetPosition, Motor.TargetRotation);
        }

        /// <summary>
        /// Each input goes to SetInputTimesFromZero, which covers its whole subtree, so the whole
        /// graph ends up set, as with SetPlayableTime.
        /// </summary>
        public void SetNestedInputTimes(Playable playable, float sceneTime)
        {
            playable.SetTime(sceneTime);
            for (int i = 0; i < playable.GetInputCount(); i++)
                SetInputTimesFromZero(playable.GetInput(i), sceneTime);
        }

        public void EvaluateAtTime(double time)
        {
            // The remainder makes the timeline loop: with a 4 s duration, a time of 9.5 becomes
            // 1.5. Evaluate then applies that frame immediately, moving the animated transform.
            Director.time = time % Director.duration;
            Director.Evaluate();
        }

        public void SetInputTimesSkipFirst(Playable playable, float sceneTime)
        {
            playable.SetTime(sceneTime);
            // Starting at index 1 leaves input 0 and its subtree untouched; every other input goes
            // to SetChainTimes.
            for (int i = 1; i < playable.GetInputCount(); i++)
                SetChainTimes(playable.GetInput(i), sceneTime);
        }

        /// <summary>
        /// Same body as EvaluateAtTime, as are the Position, Frame, Offset, Elapsed, Step and
        /// Sample seek methods; all take seconds and wrap them the same way.
        /// </summary>
        public void SeekDirectorToTime(double time)
        {
            Director.time = time % Director.duration;
            Director.Evaluate();
        }

        public void SeekDirectorToPosition(double time)
        {
            Director.time = time % Director.duration;
            Director.Evaluate();
        }

        public void SeekDirectorToFrame(double time)
        {
            Director.time = time % Director.duration;
            Director.Evaluate();
        }

        public void SamplePoseFast(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Dividing by (1223 / fixedDeltaTime) equals tick × fixedDeltaTime / 1223. With
            // fixedDeltaTime 0.02 and tick 1223, that is 24.46 / 1223 = 0.02 s.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (1223f / Time.fixedDeltaTime);
            EvaluateAtTime(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        public void SetChainTimes(Playable playable, float sceneTime)
        {
            playable.SetTime(sceneTime);
            // Every input is passed on, but SetSkipFirstChainTimes drops input 0 at each level
            // below this one.
            for (int i = 0; i < playable.GetInputCount(); i++)
                SetSkipFirstChainTimes(playable.GetInput(i), sceneTime);
        }

        public void SamplePoseRough(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Same tick-to-seconds step divided by 1834: tick 1834 at 0.02 s gives 0.02 s.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (1834f / Time.fixedDeltaTime);
            SeekDirectorToSample(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        /// <summary>
        /// Recurses over every input at every depth; a node with no inputs only has its own time
        /// set.
        /// </summary>
        public void SetLeafTimes(Playable playable, float sceneTime)
        {
            playable.SetTime(sceneTime);
            for (int i = 0; i < playable.GetInputCount(); i++)
                SetLeafTimes(playable.GetInput(i), sceneTime);
        }

        public void SeekDirectorToOffset(double time)
        {
            Director.time = time % Director.duration;
            Director.Evaluate();
        }

        public void SeekDirectorToElapsed(double time)
        {
            Director.time = time % Director.duration;
            Director.Evaluate();
        }

        /// <summary>
        /// The mover's per-step query. It samples the timeline at the replay tick's time, and the
        /// transform ends exactly where it started.
        /// </summary>
        public override void UpdateMovement(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            // The pose is saved because Evaluate below moves the transform; restoring it keeps the
            // movement for the mover to apply.
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // 1f / fixedDeltaTime is ticks per second, so this is tick × fixedDeltaTime: tick 150
            // at 0.02 s gives 3 s into the timeline.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (1f / Time.fixedDeltaTime);
            EvaluateAtTime(simulationTime);
            // Read right after Evaluate, while the transform holds the sampled frame.
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            // Restoring after the read is required; swapping the order would hand back the old
            // pose as the goal.
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        public void SetTreeTimes(Playable playable, float sceneTime)
        {
            // Same traversal as SetPlayableTime: every node at every depth, depth-first.
            playable.SetTime(sceneTime);
            for (int i = 0; i < playable.GetInputCount(); i++)
                SetTreeTimes(playable.GetInput(i), sceneTime);
        }

        public void SamplePoseSlow(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Divisor 1038 applied the same way: tick 1038 at 0.02 s gives 0.02 s.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (1038f / Time.fixedDeltaTime);
            SeekDirectorToStep(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        public void SeekDirectorToStep(double time)
        {
            Director.time = time % Director.duration;
            Director.Evaluate();
        }

        public void SamplePoseSlowest(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Divisor 69: tick 690 at 0.02 s gives 13.8 / 69 = 0.2 s.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (69f / Time.fixedDeltaTime);
            SeekDirectorToStep(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        /// <summary>
        /// Same body as SetBranchTimes: this node, then each input's full subtree through
        /// SetLeafTimes.
        /// </summary>
        public void SetBranchLeafTimes(Playable playable, float sceneTime)
        {
            playable.SetTime(sceneTime);
            for (int i = 0; i < playable.GetInputCount(); i++)
                SetLeafTimes(playable.GetInput(i), sceneTime);
        }

        public void SamplePoseLatest(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Divisor 1988, then seeks through SeekDirectorToElapsed, which wraps like every other
            // seek.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (1988f / Time.fixedDeltaTime);
            SeekDirectorToElapsed(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        public void SetSkipFirstChainTimes(Playable playable, float sceneTime)
        {
            playable.SetTime(sceneTime);
            // Skips input 0 at every level it reaches, so a node with one input has only its own
            // time set and nothing below it changes.
            for (int i = 1; i < playable.GetInputCount(); i++)
                SetSkipFirstChainTimes(playable.GetInput(i), sceneTime);
        }

        public void SeekDirectorToSample(double time)
        {
            Director.time = time % Director.duration;
            Director.Evaluate();
        }

        public void SetBranchTimes(Playable playable, float sceneTime)
        {
            // SetLeafTimes recurses fully, so this reaches the whole subtree, not just the direct
            // inputs.
            playable.SetTime(sceneTime);
            for (int i = 0; i < playable.GetInputCount(); i++)
                SetLeafTimes(playable.GetInput(i), sceneTime);
        }

        public void SamplePoseNearest(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Divisor 713: tick 1426 at 0.02 s gives 28.52 / 713 = 0.04 s.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (713f / Time.fixedDeltaTime);
            SeekDirectorToSample(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        public void SamplePoseBlend(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Divisor 1003, seeking through SeekDirectorToPosition, whose body matches
            // EvaluateAtTime.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (1003f / Time.fixedDeltaTime);
            SeekDirectorToPosition(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        public void SamplePoseCoarse(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Divisor 1081, seeking through SeekDirectorToSample.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (1081f / Time.fixedDeltaTime);
            SeekDirectorToSample(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        public void SamplePoseFine(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Divisor 1556, seeking through SeekDirectorToElapsed.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (1556f / Time.fixedDeltaTime);
            SeekDirectorToElapsed(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        public void SamplePoseFinest(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Divisor 415: tick 830 at 0.02 s gives 16.6 / 415 = 0.04 s.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (415f / Time.fixedDeltaTime);
            SeekDirectorToOffset(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        public void SamplePoseMedium(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime)
        {
            Vector3 positionBeforeAnim = _transform.position;
            Quaternion rotationBeforeAnim = _transform.rotation;
            // Divisor 703, seeking through EvaluateAtTime like UpdateMovement.
            var simulationTime = SessionContext.ActiveGameManager.SimulationSystem.ReplayTick / (703f / Time.fixedDeltaTime);
            EvaluateAtTime(simulationTime);
            goalPosition = _transform.position;
            goalRotation = _transform.rotation;
            _transform.position = positionBeforeAnim;
            _transform.rotation = rotationBeforeAnim;
        }

        public void SetPlayableTime(Playable playable, float SceneLocalTime)
        {
            // The float time is widened to double by SetTime; each input then gets the same value
            // recursively, depth-first.
            playable.SetTime(SceneLocalTime);
            for (int i = 0; i < playable.GetInputCount(); i++)
                SetPlayableTime(playable.GetInput(i), SceneLocalTime);
        }
        
    }
}
