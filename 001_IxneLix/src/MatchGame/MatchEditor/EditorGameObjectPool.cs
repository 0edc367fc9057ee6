/*
 * Recycles instances of one prefab. Pop returns the most recently pushed object, or instantiates a
 * new inactive copy when the stack is empty. Push parks an object inactive at the scene root, kept
 * across scene loads. Popped objects come out inactive, so callers must activate them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorGameObjectPool
    {
        Stack<GameObject> _objs;
        GameObject _prefab;

        public EditorGameObjectPool(GameObject prefab)
        {
            _objs = new Stack<GameObject>();
            _prefab = prefab;
        }

        /// <summary>
        /// Also creates a holder GameObject kept across scene loads, whose T component references
        /// the new pool.
        /// </summary>
        public static EditorGameObjectPool MakeStatic(GameObject prefab)
        {
            var o = new EditorGameObjectPool(prefab);
            var g = new GameObject("EditorGameObjectPool" + prefab.name);
            GameObject.DontDestroyOnLoad(g);
            var t = g.AddComponent<T>();
            t.Pool = o;
            return o;
        }

        public GameObject Pop()
        {
            if (_objs.Count > 0)
            {
                var o = _objs.Pop();
                return o;
            }

            var newO = GameObject.Instantiate(_prefab);
            newO.SetActive(false);
            return newO;
        }

        /// <summary>
        /// Pushing one object twice lets Pop hand it out twice, so each object should be pushed
        /// only once.
        /// </summary>
        public void Push(GameObject obj)
        {
            obj.transform.SetParent(null);
            GameObject.DontDestroyOnLoad(obj);
            obj.SetActive(false);
            _objs.Push(obj);
        }

        public class T : MonoBehaviour
        {
            public EditorGameObjectPool Pool;
        }
    }
}
