// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>): the
// serialized ("persistent", Inspector-wired) calls run first, in list order, then the listeners added by code, in
// the order they were added. A persistent call is a target object and a method name; the method is found by
// reflection on the target (on a GameObject target: on the object, else on its first component that has it) and
// takes the event's arguments when it has parameters, else none. Instantiate copies the persistent calls (their
// targets pointed at the copies) but not the listeners added by code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;

        internal void Invoke(object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            object receiver = target;
            MethodInfo m = target == null ? null : target.GetType().GetMethod(method, flags);
            GameObject go = target as GameObject;
            if (m == null && go != null)
            {
                foreach (Component c in go.GetComponents<Component>())
                {
                    m = c.GetType().GetMethod(method, flags);
                    if (m != null)
                    {
                        receiver = c;
                        break;
                    }
                }
            }
            if (m == null)
            {
                Debug.LogError("Persistent call: no method " + method + " on " + (target == null ? "null" : target.name));
                return;
            }
            m.Invoke(receiver, m.GetParameters().Length == 0 ? null : args);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected void InvokePersistentCalls(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                call.Invoke(args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        public void Invoke()
        {
            InvokePersistentCalls(new object[0]);
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized]
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistentCalls(new object[] { arg0 });
            foreach (UnityAction<T0> call in m_Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
