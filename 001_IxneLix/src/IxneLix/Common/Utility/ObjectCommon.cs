/*
 * GameObject helpers.
 */
using UnityEngine;

namespace IxneLix.Common.Utility
{
    public static class ObjectCommon
    {
        /// <summary>
        /// Puts the object and all its children, inactive ones included, on layer.
        /// </summary>
        public static void SetObjectAndChildrenLayer(GameObject gObj, int layer)
        {
            if (gObj == null)
            {
                return;
            }
            Transform[] trans = gObj.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < trans.Length; i++)
            {
                trans[i].gameObject.layer = layer;
            }
        }
    }
}
