// Stand-in for Unity's Animator, animation assets and Playables: animator parameters, speed and the state asked for, and a director's time, are kept; nothing moves.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    // A handle to a playable. Nothing here builds playable graphs, so every handle is the null playable: no inputs, and setting its time does nothing.
    public struct Playable
    {
        public void SetTime(double value) { }
        public int GetInputCount() => 0;
        public Playable GetInput(int inputPort) => new Playable();
    }

    public class PlayableDirector : Behaviour
    {
        public double time;
        public double duration { get; set; }
        public void Evaluate() { }
    }
}

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum HumanBodyBones
    {
        Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
        LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand,
        LeftToes, RightToes, LeftEye, RightEye, Jaw
    }

    public class Motion : Object { }

    public class AnimationClip : Motion
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        public float speed = 1f;
        public bool applyRootMotion;
        public AnimatorCullingMode cullingMode;
        public AnimatorUpdateMode updateMode;
        public int currentStateHash { get; private set; }

        // Unity's hash: CRC-32 of the UTF-8 name.
        public static int StringToHash(string name) => (int)Crc32.Of(System.Text.Encoding.UTF8.GetBytes(name ?? ""));

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => parameters[id] = value;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => parameters.TryGetValue(id, out object v) && v is float f ? f : 0f;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => parameters[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => parameters.TryGetValue(id, out object v) && v is bool b && b;
        public void SetTrigger(string name) => parameters[StringToHash(name)] = true;

        public void Play(string stateName) => Play(StringToHash(stateName));
        public void Play(string stateName, int layer) => Play(StringToHash(stateName));
        public void Play(int stateNameHash) => currentStateHash = stateNameHash;

        // There is no avatar; a bone is the descendant named like the bone (e.g. "RightUpperArm"), or null as for a non-humanoid rig.
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            string bone = humanBoneId.ToString();
            var open = new Stack<Transform>();
            open.Push(transform);
            while (open.Count > 0)
            {
                Transform t = open.Pop();
                if (t.name == bone) return t;
                foreach (Transform c in t) open.Push(c);
            }
            return null;
        }
    }
}
