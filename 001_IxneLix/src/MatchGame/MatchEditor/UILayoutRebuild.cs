/*
 * Links nested layout groups so that a rebuild moves upward. On Awake each UILayoutRebuild finds
 * its nearest ancestor that also has this component. ReBuilding forces an immediate layout rebuild
 * of that ancestor and then calls ReBuilding on it, so the rebuild climbs to the topmost marked
 * ancestor. A component with no marked ancestor does nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace MatchGame.MatchEditor
{
    public class UILayoutRebuild : MonoBehaviour
    {
        private Transform trans;

        void Awake()
        {
            trans = FindGroup(this.transform);
        }



        // Use this for initialization
        void Start()
        {

        }


        /// <summary>
        /// Starts at the parent, so the object itself is never matched, and returns null once the
        /// hierarchy root is passed.
        /// </summary>
        private Transform FindGroup(Transform trans)
        {
            Transform tran = trans.parent;
            if (tran == null)
            {
                return null;
            }
            UILayoutRebuild item = tran.GetComponent<UILayoutRebuild>();
            if (item != null)
            {
                return tran;
            }
            return FindGroup(tran);

        }

        public void ReBuilding()
        {
            if (trans != null)
            {
                // The ancestor is rebuilt before the call moves further up, so inner groups are
                // sized before the groups that contain them.
                LayoutRebuilder.ForceRebuildLayoutImmediate(trans.rectTransform());
                UILayoutRebuild node = trans.GetComponent<UILayoutRebuild>();
                if (node != null)
                {
                    node.ReBuilding();
                }

            }
        }

    }
}
