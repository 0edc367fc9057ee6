/*
 * A pool of components of one type, each on its own GameObject. Cached ones wait inactive under a
 * persistent root; GetMonoBehaviour reuses the last one cached or makes a new object. Update, run
 * each frame by the owner, destroys one cached object a frame while more than MaxCached wait.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Utility
{
    public class MonoBehaviourPool<T> where T : MonoBehaviour
    {
        private const int MaxCached = 64;

        private List<T> m_Cache = new List<T>();
        private Transform m_CacheRoot;

        public T GetMonoBehaviour()
        {
            while (m_Cache.Count > 0)
            {
                T item = m_Cache[m_Cache.Count - 1];
                m_Cache.RemoveAt(m_Cache.Count - 1);
                // A cached object may have been destroyed meanwhile (Unity's null).
                if (item != null)
                {
                    return item;
                }
            }
            GameObject gObj = new GameObject(typeof(T).Name);
            return gObj.AddComponent<T>();
        }

        public void AddToCache(T item)
        {
            if (item == null)
            {
                return;
            }
            if (m_CacheRoot == null)
            {
                GameObject root = new GameObject("Pool_" + typeof(T).Name);
                Object.DontDestroyOnLoad(root);
                m_CacheRoot = root.transform;
            }
            item.gameObject.SetActive(false);
            item.transform.SetParent(m_CacheRoot);
            m_Cache.Add(item);
        }

        public void Update()
        {
            if (m_Cache.Count <= MaxCached)
            {
                return;
            }
            T item = m_Cache[0];
            m_Cache.RemoveAt(0);
            if (item != null)
            {
                Object.Destroy(item.gameObject);
            }
        }
    }
}
