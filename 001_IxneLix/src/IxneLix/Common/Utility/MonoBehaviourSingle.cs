/*
 * Base of the component singletons. GetInstance (also instance and Instance) first looks for an
 * active component of the type in the scene, as for a panel placed there; when there is none it
 * creates an object named after the type, kept across scene loads, and adds the component.
 * OnInit runs once for each instance taken this way. If that instance is destroyed with its
 * scene, the next call finds or creates a new one.
 */
using UnityEngine;

namespace IxneLix.Common.Utility
{
    public class MonoBehaviourSingle<T> : MonoBehaviour where T : MonoBehaviourSingle<T>
    {
        private static T _instance;

        public static T instance
        {
            get { return GetInstance(); }
        }

        public static T Instance
        {
            get { return GetInstance(); }
        }

        public static T GetInstance()
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                _instance.OnInit();
            }
            return _instance;
        }

        /// <summary>
        /// The component's transform (EditorGridSet finds its parts from it).
        /// </summary>
        public Transform tran
        {
            get { return transform; }
        }

        protected virtual void OnInit()
        {
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }

        public virtual void OnReConnect()
        {
        }

        public virtual void Clear()
        {
        }
    }
}
