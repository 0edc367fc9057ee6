// Stand-in for Unity's ScriptableObject: a data object (asset) not attached to a GameObject.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            PlayerLoop.CallMessage(so, "Awake", null);
            PlayerLoop.CallMessage(so, "OnEnable", null);
            return so;
        }
    }
}
