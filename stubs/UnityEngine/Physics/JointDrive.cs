// Stand-in for Unity's JointDrive: the spring, damper and force limit a joint keeps.
namespace UnityEngine
{
    public struct JointDrive
    {
        public float positionSpring;
        public float positionDamper;
        public float maximumForce;
    }
}
