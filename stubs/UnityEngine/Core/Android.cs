// Stand-in for Unity's Android bridge: every Java call is logged and answers its type's default (a Java object answers as a
// new logged object, so calls on it are logged too), except java.lang.System.exit, which ends the program as on a phone,
// and an activity's runOnUiThread, which runs the runnable at once.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("[Android] new " + className); }
        public void Call(string methodName, params object[] args)
        {
            Debug.Log("[Android] " + className + "." + methodName);
            if (methodName == "runOnUiThread" && args.Length > 0 && args[0] is AndroidJavaRunnable runnable) runnable();
        }
        public T Call<T>(string methodName, params object[] args) { Debug.Log("[Android] " + className + "." + methodName); return Answer<T>(methodName); }
        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("[Android] " + className + "." + methodName);
            if (className == "java.lang.System" && methodName == "exit") Environment.Exit(args.Length > 0 && args[0] is int code ? code : 0);
        }
        public T CallStatic<T>(string methodName, params object[] args) { Debug.Log("[Android] " + className + "." + methodName); return Answer<T>(methodName); }
        public T Get<T>(string fieldName) => default;
        public void Set<T>(string fieldName, T value) { }
        public T GetStatic<T>(string fieldName) { Debug.Log("[Android] " + className + "." + fieldName); return Answer<T>(fieldName); }
        T Answer<T>(string member) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default;
        public void SetStatic<T>(string fieldName, T value) { }
        public IntPtr GetRawObject() => IntPtr.Zero;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }
}
