/*
 * Hands out ParticleInstance components from a pool, parents them under a shared persistent root
 * and starts their load. AddCache recycles an instance at once or, given a duration, arms the
 * instance's own auto-remove timer. Update advances the pool each frame.
 */
using UnityEngine;
using IxneLix.Common.Utility;

namespace IxneLix.Common
{
    public class ParticleManager : MonoBehaviourSingle<ParticleManager>
    {
        protected   Transform       m_ActiveParticleRootTran;

        protected   MonoBehaviourPool<ParticleInstance>     mParticlePool = new MonoBehaviourPool<ParticleInstance>();

        /// <summary>
        /// Created on first use far off screen and kept across scene loads.
        /// </summary>
        protected Transform activeRootTran
        {
            get
            {
                if (m_ActiveParticleRootTran == null)
                {
                    GameObject actRoot = new GameObject("Particle_Active");
                    actRoot.transform.localPosition = new Vector3(-10000, -10000, -10000);
                    DontDestroyOnLoad(actRoot);

                    m_ActiveParticleRootTran = actRoot.transform;
                }
                return m_ActiveParticleRootTran;
            }
        }

        /// <summary>
        /// A new or pooled instance loading the effect name on the given layer. Every type of
        /// effect is handled alike.
        /// </summary>
        public ParticleInstance GetParticleInstance(string name, EParticleType type, int gameObjectLayer = 0)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            ParticleInstance newIns = mParticlePool.GetMonoBehaviour();
            newIns.gameObject.transform.parent = activeRootTran;
            newIns.gameObject.transform.localPosition = Vector3.zero;
            newIns.gameObject.SetActive(true);
            newIns.gameObject.name = name;

            newIns.LoadRes(name, gameObjectLayer);
            return newIns;
        }

        public void AddCache(ParticleInstance particleInstance)
        {
            if (particleInstance == null)
            {
                return;
            }
            particleInstance.Clear();
            mParticlePool.AddToCache(particleInstance);
        }

        /// <summary>
        /// Recycles the instance durtion seconds from now; unFollow detaches it from its parent
        /// meanwhile.
        /// </summary>
        public void AddCache(ParticleInstance particleInstance, float durtion, bool unFollow = true)
        {
            if (particleInstance == null)
            {
                return;
            }
            particleInstance.SetAutoRemove(durtion, unFollow);
        }

        private void Update()
        {
            mParticlePool.Update();
        }
    }
}
