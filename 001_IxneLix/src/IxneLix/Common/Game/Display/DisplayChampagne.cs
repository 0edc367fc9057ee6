/*
 * Shows a champagne chip: its Spine fire animation and its directional spray effects. Once the
 * Spine asset has loaded, UpdateDirection enables the spray object matching the chip's Direction
 * and keeps that object's Animation component. UpdateSpeed then picks animations from the chip's
 * grade, and it runs again after every grade loss. At grade −1 it also spawns a directional burst
 * and, after Match3Config.ChampagneDelay, a glow particle.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayChampagne : DisplayChip
    {
        /// <summary>
        /// The spray Animation under the active direction object; UpdateDirection sets it and
        /// UpdateSpeed replays clips on it.
        /// </summary>
        private Animation _activeAnimation;

        public override void OnStart()
        {
            // The direction visuals wait until the Spine asset has loaded.
            m_spine.AddLoadedCallBack((s) =>
            {
                UpdateDirection();
            });

            base.OnStart();
        }

        public override void OnMinusGrade()
        {
            base.OnMinusGrade();
            UpdateSpeed();
        }

        private void UpdateDirection()
        {
            var champagne = ChipOwner as ChipChampagne;

            // All four spray objects are switched off first, so only the one for the current
            // Direction ends up active.
            base.transform.Find("champagne/vfx_champagne_bottom").gameObject.SetActive(false);
            base.transform.Find("champagne/vfx_champagne_top").gameObject.SetActive(false);
            base.transform.Find("champagne/vfx_champagne_left").gameObject.SetActive(false);
            base.transform.Find("champagne/vfx_champagne_right").gameObject.SetActive(false);

            GameObject activeObj = null;
            switch (champagne.Direction)
            {
                case Config.ESide.Side_Bottom:
                    activeObj = base.transform.Find("champagne/vfx_champagne_bottom").gameObject;
                    _activeAnimation = activeObj.transform.Find("vfx_champagne_top").GetComponent<Animation>();
                    break;
                case Config.ESide.Side_Top:
                    activeObj = base.transform.Find("champagne/vfx_champagne_top").gameObject;
                    _activeAnimation = activeObj.transform.Find("vfx_champagne_top").GetComponent<Animation>();
                    break;
                case Config.ESide.Side_Left:
                    activeObj = base.transform.Find("champagne/vfx_champagne_left").gameObject;
                    _activeAnimation = activeObj.transform.Find("vfx_champagne_left/vfx_champagne").GetComponent<Animation>();
                    break;
                case Config.ESide.Side_Right:
                    activeObj = base.transform.Find("champagne/vfx_champagne_right").gameObject;
                    _activeAnimation = activeObj.transform.Find("vfx_champagne_left/vfx_champagne").GetComponent<Animation>();
                    break;
            }

            activeObj.SetActive(true);

            UpdateSpeed();
        }

        private void UpdateSpeed()
        {
            var champagne = ChipOwner as ChipChampagne;

            // Grades map to animations as follows. Grade −1 plays the level3 spray plus the burst
            // and the delayed glow. Grade 0 plays fire2 and level2, and grade 1 plays fire3 and
            // level1. Any other grade only plays fire1 and leaves the spray untouched.
            if (champagne.Grade == -1)
            {
                // The glow is spawned ChampagneDelay later through FrameSchedule. It is parented
                // to this chip at its local origin with unit scale and no rotation, then handed to
                // the particle manager's cache with a value of 2.
                GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    //设置气泡光环

                    ParticleInstance particle = Common.Utility.MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance("vfx_champagne_glow", EParticleType.Other, LayerMask.NameToLayer("ChessBoard"));
                    particle.SetParent(base.transform);
                    particle.SetLocalPositon(Vector3.zero);
                    particle.SetScale(Vector3.one);
                    particle.SetRotation(Quaternion.identity);
                    Common.Utility.MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 2f, false);
                }, Match3Config.ChampagneDelay);

                this.PlayFireEffect();
                _activeAnimation.Stop();
                _activeAnimation.Play("vfx_champagne_top_level3");
            }
            else if (champagne.Grade == 0)
            {
                this.AnimController.DoAnim("fire2", false, null);
                _activeAnimation.Stop();
                _activeAnimation.Play("vfx_champagne_top_level2");
            }
            else if (champagne.Grade == 1)
            {
                this.AnimController.DoAnim("fire3", false, null);
                _activeAnimation.Stop();
                _activeAnimation.Play("vfx_champagne_top_level1");
            }
            else
            {
                this.AnimController.DoAnim("fire1", false, null);
            }
        }

        /// <summary>
        /// Spawns the burst particle named after Direction at this chip's local origin. It is
        /// handed to the particle manager's cache with a value of 5, where the glow uses 2.
        /// </summary>
        void PlayFireEffect()
        {
            var champagne = ChipOwner as ChipChampagne;
            string effectId = null;
            switch (champagne.Direction)
            {
                case Config.ESide.Side_Bottom:
                    effectId = "vfx_champagne_bottomBomb";
                    break;
                case Config.ESide.Side_Top:
                    effectId = "vfx_champagne_topBomb";
                    break;
                case Config.ESide.Side_Left:
                    effectId = "vfx_champagne_leftBomb";
                    break;
                case Config.ESide.Side_Right:
                    effectId = "vfx_champagne_rightBomb";
                    break;
            }

            var particle = Common.Utility.MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(effectId, EParticleType.Other, LayerMask.NameToLayer("ChessBoard"));
            particle.SetParent(base.transform);
            particle.SetLocalPositon(Vector3.zero);
            particle.SetScale(Vector3.one);
            particle.SetRotation(Quaternion.identity);
            Common.Utility.MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 5f, false);

        }
    }
}
