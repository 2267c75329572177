// Stand-in for Unity's Joint and ConfigurableJoint: they keep their settings (nothing is simulated); an auto-configured
// connected anchor sits where the joint's own anchor is.
namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, axis = Vector3.right;
        public bool autoConfigureConnectedAnchor = true, enableCollision;
        public float massScale = 1f;
        [SerializeField] Vector3 m_ConnectedAnchor;

        public Vector3 connectedAnchor
        {
            get
            {
                // With auto-configuration off this returns the last value assigned, whereas Unity
                // keeps the anchor it last computed in that field.
                if (!autoConfigureConnectedAnchor) return m_ConnectedAnchor;
                Vector3 p = transform.TransformPoint(anchor);
                return connectedBody != null ? connectedBody.transform.InverseTransformPoint(p) : p;
            }
            set => m_ConnectedAnchor = value;
        }
    }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free, yMotion = ConfigurableJointMotion.Free, zMotion = ConfigurableJointMotion.Free,
            angularXMotion = ConfigurableJointMotion.Free, angularYMotion = ConfigurableJointMotion.Free, angularZMotion = ConfigurableJointMotion.Free;
        public JointDrive angularXDrive = new JointDrive { maximumForce = float.MaxValue }, angularYZDrive = new JointDrive { maximumForce = float.MaxValue };
        public Vector3 secondaryAxis = Vector3.up, targetAngularVelocity;
        public Quaternion targetRotation = Quaternion.identity;
    }
}
