/*
 * Wraps one pooled particle effect: LoadRes asks GeneralResLoader for a new instance of the effect,
 * and the loaded object is parented under this GameObject on the instance's layer, after which the
 * queued load callbacks run. Transform calls act on this root, so they work before the effect has
 * arrived. Clear, on recycle, destroys the loaded object and forgets the key, so a load that
 * arrives afterwards is dropped. SetAutoRemove arms a timer that Update polls to hand the instance
 * back to ParticleManager.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;

namespace IxneLix.Common
{
    public class ParticleInstance : MonoBehaviour
    {
        public delegate void ParticleLoadedComplete(ParticleInstance particle);

        protected   string          m_ParticleKey = string.Empty;
        protected   int             m_Layer;
        protected   GameObject      m_ParticleObj;
        protected   bool            m_AutoRemove;
        protected   float           m_RemoveTime;

        private List<ParticleLoadedComplete> OnParticleLoadedCompletes = new List<ParticleLoadedComplete>();

        /// <summary>
        /// The loaded effect, null until it has arrived.
        /// </summary>
        public GameObject ParticleObj
        {
            get
            {
                return m_ParticleObj;
            }
        }

        public Transform rootTran
        {
            get
            {
                return transform;
            }
        }

        public void SetParent(Transform parent)
        {
            rootTran.SetParent(parent);
        }

        public void SetPostion(Vector3 pos)
        {
            rootTran.position = pos;
        }

        public void SetLocalPositon(Vector3 pos)
        {
            rootTran.localPosition = pos;
        }

        public void SetRotation(Quaternion rotation)
        {
            rootTran.rotation = rotation;
        }

        public void SetScale(Vector3 scale)
        {
            rootTran.localScale = scale;
        }

        /// <summary>
        /// Runs callBack once the effect is loaded, at once if it already is.
        /// </summary>
        public void AddLoadedCallBack(ParticleLoadedComplete callBack)
        {
            if (callBack == null)
            {
                return;
            }
            OnParticleLoadedCompletes.Add(callBack);
            LoadsuccessCallBack();
        }

        /// <summary>
        /// Example: called at Time.time 10 with durtion 2, the instance goes back to
        /// ParticleManager on the first frame after 12.
        /// </summary>
        internal void SetAutoRemove(float durtion, bool unFollow)
        {
            m_AutoRemove = true;
            m_RemoveTime = Time.time + durtion;
            if (unFollow)
            {
                rootTran.parent = null;
            }
        }

        internal void LoadRes(string key, int layer)
        {
            m_ParticleKey = key;
            m_Layer = layer;
            MonoBehaviourSingle<GeneralResLoader>.GetInstance().LoadRes<GameObject>(EResType.AssetType_Particle, key, OnParticleLoaded, key);
        }

        /// <summary>
        /// arms[0] is the key this load was started for.
        /// </summary>
        private void OnParticleLoaded(GameObject gObj, object[] arms)
        {
            if (gObj == null)
            {
                return;
            }
            // A load for an earlier key, or for a recycled instance, is not wanted any more.
            if (this == null || !string.Equals(arms[0] as string, m_ParticleKey) || !gameObject.activeSelf)
            {
                Destroy(gObj);
                return;
            }

            m_ParticleObj = gObj;
            Transform objTran = m_ParticleObj.transform;
            objTran.SetParent(rootTran);
            objTran.localPosition = Vector3.zero;
            objTran.localScale = Vector3.one;
            objTran.localEulerAngles = Vector3.zero;
            ObjectCommon.SetObjectAndChildrenLayer(m_ParticleObj, m_Layer);

            LoadsuccessCallBack();
        }

        /// <summary>
        /// Each callback runs once; the list is copied and cleared first, so a callback may add
        /// another.
        /// </summary>
        private void LoadsuccessCallBack()
        {
            if (m_ParticleObj == null || OnParticleLoadedCompletes.Count < 1)
            {
                return;
            }
            List<ParticleLoadedComplete> complete = new List<ParticleLoadedComplete>(OnParticleLoadedCompletes);
            OnParticleLoadedCompletes.Clear();
            for (int i = 0; i < complete.Count; i++)
            {
                complete[i](this);
            }
        }

        internal void Clear()
        {
            rootTran.DOKill();
            m_AutoRemove = false;
            m_RemoveTime = 0;
            OnParticleLoadedCompletes.Clear();
            if (m_ParticleObj != null)
            {
                Destroy(m_ParticleObj);
                m_ParticleObj = null;
            }
            m_ParticleKey = string.Empty;
            m_Layer = 0;
        }

        private void Update()
        {
            if (m_AutoRemove == false)
            {
                return;
            }
            if (Time.time > m_RemoveTime)
            {
                m_AutoRemove = false;
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(this);
            }
        }
    }
}
