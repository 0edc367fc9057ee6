// Stand-in for Unity's Component: a part attached to a GameObject, forwarding the look-ups to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        // Lifecycle state kept by PlayerLoop.
        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go == null ? null : go.transform; }
        }

        internal override string GetName()
        {
            return go == null ? "" : go.name;
        }

        internal override void SetName(string value)
        {
            go.name = value;
        }

        /// <summary>
        /// Any string is accepted and compared here, both when setting and in CompareTag. Unity
        /// treats a tag that is not defined in the project's tag list as an error in both.
        /// </summary>
        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string t)
        {
            return go.tag == t;
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return go.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return go.GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return go.GetComponentInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return go.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            return go.GetComponentInParent(type);
        }

        public void SendMessage(string methodName)
        {
            go.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            go.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            go.SendMessage(methodName, value, options);
        }
    }

    // Stand-in for Unity's Behaviour: a component that can be enabled and disabled.
    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (go != null && go.activeInHierarchy)
                {
                    if (value)
                    {
                        PlayerLoop.Activate(this);
                    }
                    else
                    {
                        PlayerLoop.Deactivate(this, false);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && go != null && go.activeInHierarchy; }
        }
    }
}
