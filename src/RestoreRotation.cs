/*
 * Puts its GameObject back to a stored local rotation and position. When a ConfigurableJoint sits
 * on the same object, it also writes a stored connected anchor into that joint. The six public
 * methods share one body and read the same three fields, so calling any of them, once or several
 * times in any order, gives the same result.
 */
using UnityEngine;

public class RestoreRotation : MonoBehaviour
{
    /// <summary>
    /// Applied as localRotation, so it is relative to the parent transform rather than world space.
    /// </summary>
    public Quaternion Rotation;

    public Vector3 Position;

    /// <summary>
    /// Read only when a ConfigurableJoint is found; otherwise it is ignored.
    /// </summary>
    public Vector3 ConnectedAnchor;

    public void RestoreLocalPose01()
    {
        // Setting localRotation does not move the object's own localPosition, so the order of
        // these two writes does not change the result.
        base.transform.localRotation = Rotation;
        base.transform.localPosition = Position;
        ConfigurableJoint component = GetComponent<ConfigurableJoint>();
        // Unity's bool conversion is false for a missing or destroyed component, so objects
        // without a joint only get their pose restored.
        if (component)
        {
            component.connectedAnchor = ConnectedAnchor;
        }
    }

    public void RestoreLocalPose02()
    {
        base.transform.localRotation = Rotation;
        base.transform.localPosition = Position;
        ConfigurableJoint component = GetComponent<ConfigurableJoint>();
        if (component)
        {
            component.connectedAnchor = ConnectedAnchor;
        }
    }

    public void RestoreLocalPose03()
    {
        base.transform.localRotation = Rotation;
        base.transform.localPosition = Position;
        ConfigurableJoint component = GetComponent<ConfigurableJoint>();
        if (component)
        {
            component.connectedAnchor = ConnectedAnchor;
        }
    }

    public void Restore()
    {
        base.transform.localRotation = Rotation;
        base.transform.localPosition = Position;
        ConfigurableJoint component = GetComponent<ConfigurableJoint>();
        if (component)
        {
            component.connectedAnchor = ConnectedAnchor;
        }
    }

    public void RestoreLocalPose04()
    {
        base.transform.localRotation = Rotation;
        base.transform.localPosition = Position;
        ConfigurableJoint component = GetComponent<ConfigurableJoint>();
        if (component)
        {
            component.connectedAnchor = ConnectedAnchor;
        }
    }

    public void RestoreLocalPose05()
    {
        base.transform.localRotation = Rotation;
        base.transform.localPosition = Position;
        ConfigurableJoint component = GetComponent<ConfigurableJoint>();
        if (component)
        {
            component.connectedAnchor = ConnectedAnchor;
        }
    }
}
