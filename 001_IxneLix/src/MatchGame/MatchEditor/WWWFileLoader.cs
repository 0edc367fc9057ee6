/*
 * Loads files by path with Unity's WWW on a coroutine and hands the finished request to callbacks.
 * Requests for a path already in flight are merged by combining delegates, so one download serves
 * every caller. The path's entry is removed before callbacks run, so calling Load from inside a
 * callback starts a fresh download. The instance is created lazily on the scene object named
 * "FrameWork".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class WWWFileLoader : MonoBehaviour
    {
        public delegate void OnLoadComplete(WWW w);

        private static WWWFileLoader _instance;
        /// <summary>
        /// Pending callbacks per path; a key is present only while its download runs.
        /// </summary>
        private Dictionary<string, OnLoadComplete> _loaderDic = new Dictionary<string, OnLoadComplete>();

        public static WWWFileLoader Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // Requires a GameObject named "FrameWork" in the scene; otherwise GameObject.Find
                // returns null and the AddComponent call throws.
                _instance = GameObject.Find("FrameWork").AddComponent<WWWFileLoader>();
                return _instance;
            }
        }

        public void Load(string path, OnLoadComplete onLoad)
        {
            if (string.IsNullOrEmpty(path))
            {
                // An empty path is logged and dropped, while a null callback throws.
                Debug.LogError("Path is empty in WWWFileLoader.Load");
                return;
            }
            if (onLoad == null)
            {
                throw new Exception("onLoad Can`t be null in WWWFileLoader.Load");
            }
            OnLoadComplete loading;
            if (_loaderDic.TryGetValue(path, out loading))
            {
                // Combined delegates run in the order Load was called.
                _loaderDic[path] = loading + onLoad;
            }
            else
            {
                _loaderDic.Add(path, onLoad);
                StartCoroutine(StartWWW(path));
            }
        }

        private IEnumerator StartWWW(string path)
        {
            var www = new WWW(path);
            yield return www;
            OnLoadComplete onLoad;
            _loaderDic.TryGetValue(path, out onLoad);
            _loaderDic.Remove(path);
            // Errors are only logged; callbacks still receive the WWW object and must check its
            // error themselves.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(path + "load Error: " + www.error);
            }
            if (onLoad != null)
            {
                onLoad(www);
            }
        }
    }
}
