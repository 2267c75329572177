using UnityEngine;

namespace TouchControlsKit {
    /// <summary>
    /// Finds GUI Camera and Transform.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public sealed class GuiCamera : MonoBehaviour {
        #region Public Properties
        /// <summary>
        /// Gets a GUI Camera.
        /// </summary>
        public static Camera CachedCamera {
            get;
            private set; 
        }

        /// <summary>
        /// Gets a GUI Transfrom.
        /// </summary>
        public static Transform CachedTransform {
            get;
            private set;
        } 

        /// <summary>
        /// Same value as CachedCamera; MainCameraScreenToWorld reads it through here.
        /// </summary>
        public static Camera GetCameraInstance() {
            return CachedCamera;
        }

        /// <summary>
        /// Returns exactly what GetTransformInstance returns.
        /// </summary>
        public static Transform ReadTransformInstance() {
            return CachedTransform;
        }

        public static Transform GetTransformInstance() {
            return CachedTransform;
        }
        #endregion

        #region MonoBehaviour Methods
        /// <summary>
        /// Initializes component.
        /// </summary>
        private void Awake() {
            // These are static and each waking instance overwrites them, so the last GuiCamera to
            // wake is used; until one wakes, both stay null.
            CachedTransform = base.transform;
            // RequireComponent ensures a Camera exists on this object.
            CachedCamera    = base.GetComponent<Camera>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Converts a screen point to a world point through the GUI Camera.
        /// </summary>
        public static Vector2 MainCameraScreenToWorld(Vector2 point) 
        { return (Vector2)GetCameraInstance().ScreenToWorldPoint(point); } 

        /// <summary>
        /// Gets the world space point that is located at required distance measured from the GUI Transform's plane.
        /// </summary>
        public static Vector2 ScreenToWorldPoint(Vector2 point) 
        { return (Vector2)CachedCamera.ScreenToWorldPoint(point); } 
        #endregion
    }
}
