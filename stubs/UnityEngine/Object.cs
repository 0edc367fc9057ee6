// Stand-in for Unity's UnityEngine.Object: the base of engine objects, with the "destroyed equals null" rule,
// Instantiate (a deep copy of a hierarchy), Destroy, DontDestroyOnLoad and FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        // Called on a copy made by Instantiate for objects that are not GameObjects or Components.
        internal Object CloneObject()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Placed(Cloner.Clone(original, null, false), position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Placed(Cloner.Clone(original, parent, false), position, rotation);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent, false);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Placed(Cloner.Clone(original, null, false), position, rotation);
        }

        static Object Placed(Object copy, Vector3 position, Quaternion rotation)
        {
            GameObject go = copy as GameObject;
            if (go == null && copy is Component)
            {
                go = ((Component)copy).gameObject;
            }
            if (go != null)
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                PlayerLoop.ScheduleDestroy(obj, t);
            }
        }

        // The older name of Destroy.
        public static void DestroyObject(Object obj, float t)
        {
            Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored, so an asset is destroyed here like any other object,
        /// while Unity refuses to destroy assets unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsNull(obj))
            {
                PlayerLoop.DestroyNow(obj);
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                // For a child object this marks its root, so the whole hierarchy survives; Unity
                // instead warns that DontDestroyOnLoad works only for root objects and does not
                // apply it to a child.
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in PlayerLoop.SceneComponents(type, false))
            {
                return c;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Component c in PlayerLoop.SceneComponents(typeof(T), false))
            {
                found.Add((T)(Object)c);
            }
            return found.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Component>(PlayerLoop.SceneComponents(type, false)).ToArray();
        }
    }
}
