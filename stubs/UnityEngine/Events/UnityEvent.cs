// Stand-in for Unity's UnityEvent family: listeners added, removed and invoked in order; a copy made by Instantiate keeps
// those on objects (as Unity keeps persistent calls), pointed at the copied objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> calls = new List<Delegate>();

        protected void AddCall(Delegate call) => calls.Add(call);
        protected void RemoveCall(Delegate call) => calls.RemoveAll(c => c.Equals(call));
        protected Delegate[] Calls() => calls.ToArray();
        public void RemoveAllListeners() => calls.Clear();

        // Instantiate: the calls on objects (what the editor would set as persistent calls) come along, pointed at the copies.
        internal void CopyCalls(UnityEventBase source, Dictionary<object, object> map)
        {
            foreach (Delegate call in source.calls)
                if (call.Target is Object target)
                    calls.Add(Delegate.CreateDelegate(call.GetType(), map.TryGetValue(target, out object copy) ? copy : target, call.Method));
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke()
        {
            foreach (UnityAction call in Calls()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls()) call(arg0);
        }
    }
}
