/*
 * Hands Spine objects to SpineInstance: a cached object of the same key when one is free, otherwise
 * a new instance loaded through GeneralResLoader (resident, so later ones come at once). Objects
 * given back through AddCache wait inactive under this manager until the same key is asked for
 * again or ClearAllUseless destroys them, as it does when a new scene has loaded: a cached object
 * keeps what its last scene did to it (a board edge cell its collider off). s_playing goes false
 * when the application quits, so instances destroyed then do not try to give their objects back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Resource
{
    public class SpineResMgr : MonoBehaviourSingle<SpineResMgr>
    {
        public static bool s_playing = true;

        private Dictionary<string, List<GameObject>> m_Cache = new Dictionary<string, List<GameObject>>();

        void Awake()
        {
            SceneManager.sceneLoaded += (scene, mode) => ClearAllUseless();
        }

        /// <summary>
        /// A cached object is handed over at once, active. Otherwise GeneralResLoader answers, at
        /// once when the asset is already loaded, with null when it is missing.
        /// </summary>
        public void LoadRes(string key, SpineComplete complete)
        {
            List<GameObject> cached;
            if (m_Cache.TryGetValue(key, out cached) && cached.Count > 0)
            {
                GameObject gObj = cached[cached.Count - 1];
                cached.RemoveAt(cached.Count - 1);
                gObj.SetActive(true);
                complete(key, gObj);
                return;
            }
            MonoBehaviourSingle<GeneralResLoader>.GetInstance().LoadRes<GameObject>(EResType.AssetType_Spine, key, delegate (GameObject gObj, object[] arms)
            {
                complete(key, gObj);
            });
        }

        public void AddCache(string key, GameObject gObj)
        {
            if (gObj == null)
            {
                return;
            }
            gObj.SetActive(false);
            gObj.transform.SetParent(transform);

            List<GameObject> cached;
            if (!m_Cache.TryGetValue(key, out cached))
            {
                cached = new List<GameObject>();
                m_Cache.Add(key, cached);
            }
            cached.Add(gObj);
        }

        /// <summary>
        /// Destroys every cached object; objects in use are not touched.
        /// </summary>
        public void ClearAllUseless()
        {
            foreach (KeyValuePair<string, List<GameObject>> kvPair in m_Cache)
            {
                for (int i = 0; i < kvPair.Value.Count; i++)
                {
                    Destroy(kvPair.Value[i]);
                }
            }
            m_Cache.Clear();
        }

        private void OnApplicationQuit()
        {
            s_playing = false;
        }
    }
}
