// Stand-in for Unity's ConfigurableJointMotion: whether a joint axis is locked, limited or free.
namespace UnityEngine
{
    public enum ConfigurableJointMotion
    {
        Locked,
        Limited,
        Free
    }
}
