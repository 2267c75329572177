// Stand-in for Kinematic Character Controller's example OrbitCamera: follows its target at a zoomable distance,
// turned by look input and pulled in front of what blocks the view.
using System;
using UnityEngine;

namespace KinematicCharacterController.Examples
{
    public class OrbitCamera : MonoBehaviour
    {
        public float DefaultDistance = 6f, MinDistance = 0f, MaxDistance = 10f, DistanceMovementSpeed = 5f, DistanceMovementSharpness = 10f;
        public float RotationSpeed = 100f, DefaultVerticalAngle = 20f, MinVerticalAngle = -90f, MaxVerticalAngle = 90f, FollowingSharpness = 30f;
        public Collider[] IgnoredColliders = new Collider[0];
        public float TargetDistance { get; set; }
        public Transform FollowTransform { get; private set; }
        public Transform CameraTransform => transform;

        float _currentDistance, _verticalAngle;
        Vector3 _planarDirection = Vector3.forward, _followPosition;

        void Awake()
        {
            _currentDistance = TargetDistance = DefaultDistance;
            _verticalAngle = DefaultVerticalAngle;
        }

        public void SetFollowTransform(Transform t)
        {
            FollowTransform = t;
            _planarDirection = t.forward;
            _followPosition = t.position;
        }

        public void UpdateWithInput(float deltaTime, float zoomInput, Vector3 rotationInput)
        {
            if (FollowTransform == null) return;
            Vector3 up = FollowTransform.up;
            _planarDirection = Quaternion.AngleAxis(rotationInput.x * RotationSpeed, up) * _planarDirection;
            _verticalAngle = Mathf.Clamp(_verticalAngle - rotationInput.y * RotationSpeed, MinVerticalAngle, MaxVerticalAngle);
            // The rotation snaps straight to the input with no sharpness smoothing, unlike the
            // library's camera.
            Quaternion rotation = Quaternion.LookRotation(_planarDirection, up) * Quaternion.Euler(_verticalAngle, 0f, 0f);
            TargetDistance = Mathf.Clamp(TargetDistance + zoomInput * DistanceMovementSpeed, MinDistance, MaxDistance);
            _currentDistance = Mathf.Lerp(_currentDistance, TargetDistance, 1f - Mathf.Exp(-DistanceMovementSharpness * deltaTime));
            _followPosition = Vector3.Lerp(_followPosition, FollowTransform.position, 1f - Mathf.Exp(-FollowingSharpness * deltaTime));
            float distance = _currentDistance;
            // A thin ray checks for obstruction, and a hit shortens only this frame's distance.
            // The library sweeps a sphere of its obstruction radius and eases the distance toward
            // the hit.
            foreach (RaycastHit hit in Physics.RaycastAll(_followPosition, rotation * Vector3.back, distance, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
                if (Array.IndexOf(IgnoredColliders, hit.collider) < 0) distance = Mathf.Min(distance, hit.distance);
            transform.SetPositionAndRotation(_followPosition - rotation * Vector3.forward * distance, rotation);
        }
    }
}
