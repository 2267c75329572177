/*
 * Each frame copies Target's world position and rotation onto this object, and deactivates this
 * object once Target is null or destroyed.
 */
using UnityEngine;

public class MirrorPositionRotation : MonoBehaviour {
    public Transform Target;
    
    private Transform CachedTransform;
    
    void Start() {
        CachedTransform = transform;
    }

    void Update() {
        if (Target != null) {
            CachedTransform.position = Target.position;
            CachedTransform.rotation = Target.rotation;
        } else {
             gameObject.SetActive(false);
        }
    }
}
