// Stand-in for the copy that Unity's Instantiate makes: the object's hierarchy with all its components, each
// component's serialized state copied and references to objects inside the copied hierarchy pointed at their
// copies. Project scripts follow Unity's rule (public or [SerializeField] fields, not [NonSerialized], of a
// serializable type); the engine stand-in's own components copy every field except [NonSerialized] ones and
// delegates (so runtime-only state, like listeners added by code, is not copied).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                Object o = original.CloneObject();
                o.name = original.name + "(Clone)";
                return o;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            copy.name = source.name + "(Clone)";
            SetAsset(copy, false);
            PlayerLoop.roots.Add(copy);
            if (parent != null)
            {
                copy.transform.SetParent(parent, worldPositionStays);
            }
            PlayerLoop.Awaken(copy);
            return map[original];
        }

        internal static void SetAsset(GameObject go, bool asset)
        {
            go.isAsset = asset;
            foreach (Transform child in go.transform.children)
            {
                SetAsset(child.gameObject, asset);
            }
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, true);
            dst.active = src.active;
            dst.layer = src.layer;
            dst.tag = src.tag;
            map[src] = dst;
            RectTransform srt = src.transform as RectTransform;
            if (srt != null)
            {
                dst.UseRectTransform();
                RectTransform drt = (RectTransform)dst.transform;
                drt.anchorMin = srt.anchorMin;
                drt.anchorMax = srt.anchorMax;
                drt.pivot = srt.pivot;
                drt.sizeDelta = srt.sizeDelta;
                drt.anchoredPosition3D = srt.anchoredPosition3D;
            }
            else
            {
                dst.transform.localPosition = src.transform.localPosition;
            }
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            map[src.transform] = dst.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = dst;
                if (c is Behaviour)
                {
                    ((Behaviour)cc).enabled = ((Behaviour)c).enabled;
                }
                dst.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static readonly Assembly engine = typeof(Object).Assembly;

        // The fields Instantiate copies for an object of this type (see the rule at the top).
        internal static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (t.Assembly == engine || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.Assembly == engine || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(t));
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in CopiedFields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a [Serializable] class stays null in the copy here. Unity's
            // serializer, which does not keep nulls for such classes, gives a new default instance
            // instead.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
            {
                return v;
            }
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            // Past this depth the same object is shared between original and copy. Unity stops
            // serializing nested classes at its depth limit, so the copy gets default values
            // there.
            if (depth > 10)
            {
                return v;
            }
            Array array = v as Array;
            if (array != null)
            {
                Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    a.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return a;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    list.Add(CopyValue(e, map, depth + 1));
                }
                return list;
            }
            if (t.IsValueType && t.Assembly == engine)
            {
                return v;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t) || t.Assembly == engine && !t.IsGenericType)
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
