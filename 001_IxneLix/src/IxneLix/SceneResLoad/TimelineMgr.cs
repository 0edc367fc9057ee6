/*
 * The loaded timeline objects, by prefab name (TimelineLoader adds them, TimelineCreateNode shows them).
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.SceneResLoad
{
    public class TimelineMgr : SingletonBase<TimelineMgr>
    {
        private readonly Dictionary<string, GameObject> _timelines = new Dictionary<string, GameObject>();

        public void Add(string prefab, GameObject timeline)
        {
            _timelines[prefab] = timeline;
        }

        public bool TryGetValue(string prefab, out GameObject timeline)
        {
            timeline = null;
            return prefab != null && _timelines.TryGetValue(prefab, out timeline);
        }

        /// <summary>
        /// Puts a timeline object just placed under its parent at the parent's origin, unrotated, unscaled.
        /// </summary>
        public static void ResetTimeline(GameObject timeline)
        {
            Transform trans = timeline.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }
    }
}
