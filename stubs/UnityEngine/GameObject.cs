// Stand-in for Unity's GameObject: a named object holding components, with active state, layer, tag,
// component look-ups, Find and SendMessage. Lifecycle calls go through PlayerLoop.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        string goName;
        Transform trans;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool asAsset)
        {
            goName = name;
            isAsset = asAsset;
            trans = new Transform();
            trans.go = this;
            components.Add(trans);
            if (!isAsset)
            {
                PlayerLoop.roots.Add(this);
            }
        }

        internal override string GetName()
        {
            return goName;
        }

        internal override void SetName(string value)
        {
            goName = value;
        }

        public Transform transform
        {
            get { return trans; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only layers 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// A tag that is not defined just gives false in this stub, whereas Unity logs an error for
        /// it.
        /// </summary>
        public bool CompareTag(string t)
        {
            return tag == t;
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || isAsset || destroyed)
                {
                    return false;
                }
                Transform p = trans.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                PlayerLoop.ActiveChanged(this, now);
            }
        }

        /// <summary>
        /// This is always the active scene in this stub, whereas Unity gives the scene the object
        /// belongs to, which can differ, for example after DontDestroyOnLoad.
        /// </summary>
        public Scene scene
        {
            get { return SceneManager.GetActiveScene(); }
        }

        // Replaces the plain Transform by a RectTransform (Unity does this when a UI component is added).
        internal void UseRectTransform()
        {
            if (trans is RectTransform)
            {
                return;
            }
            RectTransform rt = new RectTransform();
            rt.go = this;
            rt.TakeOver(trans);
            components[components.IndexOf(trans)] = rt;
            trans.destroyed = true;
            trans = rt;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return trans;
            }
            if (type == typeof(RectTransform))
            {
                UseRectTransform();
                return trans;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy)
            {
                PlayerLoop.Activate(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    results.Add((T)(object)c);
                }
            }
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (Component c in ComponentsBelow(this, type, includeInactive))
            {
                return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (Component c in ComponentsBelow(this, typeof(T), includeInactive))
            {
                results.Add((T)(object)c);
            }
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return new List<Component>(ComponentsBelow(this, type, includeInactive)).ToArray();
        }

        internal static IEnumerable<Component> ComponentsBelow(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset)
            {
                yield break;
            }
            if (!includeInactive && go.isAsset && !go.active)
            {
                yield break;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    yield return c;
                }
            }
            foreach (Transform child in go.trans.children.ToArray())
            {
                foreach (Component c in ComponentsBelow(child.gameObject, type, includeInactive))
                {
                    yield return c;
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        /// <summary>
        /// Inactive objects on the way up are searched too in this stub, while Unity's
        /// GetComponentInParent without includeInactive skips inactive objects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = trans; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    received |= PlayerLoop.CallMessage(c, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// The options argument only travels down to the children, and each object is sent
        /// DontRequireReceiver, so no missing receiver is ever logged; Unity with RequireReceiver
        /// logs an error when nothing in the hierarchy receives the message.
        /// </summary>
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in trans.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.BroadcastMessage(methodName, value, options);
                }
            }
        }

        // Finds an active object by name, or by path ("A/B/C" from a root, "/A" for a root only).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in PlayerLoop.roots.ToArray())
                {
                    if (root.goName != rootName || !root.activeInHierarchy)
                    {
                        continue;
                    }
                    Transform t = slash < 0 ? root.trans : root.trans.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in PlayerLoop.SceneObjects(false))
            {
                if (go.goName == name)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
