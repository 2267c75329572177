// Stand-in for Unity's ScriptableObject: a data asset made with CreateInstance (the host registers it with Resources).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)System.Activator.CreateInstance(typeof(T), true);
    }
}
