/*
 * Henhouse display. Its skin, lid sorting and effect animation follow the chip's grade, clamped to
 * a model grade from 1 to MaxGrade. When the spine loads, it fills the placeholders with birth
 * chips, finds the Animation and the last separated renderer, and reapplies the grade settings
 * that UpdateGrade could not apply before the load. BirthChip flies a new chip's display from the
 * henhouse to the chip it replaces, with a trail particle, and hides the henhouse's children
 * during the flight.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using Spine.Unity.Modules;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayHenhouse : DisplayChipContainer
    {
        /// <summary>
        /// Both stay null until the spine has loaded, so every use checks them first.
        /// </summary>
        Animation _BirthAnimation;
        Renderer _LidRender;

        public override void OnStart()
        {
            base.OnStart();

            UpdateGrade();

            m_spine.AddLoadedCallBack(s => 
            {
                SpawnBirthChips();
                _BirthAnimation = m_spine.SpineObj.GetComponent<Animation>();
                var skeletonRenderSeparator = m_spine.SpineObj.GetComponent<SkeletonRenderSeparator>();
                if (skeletonRenderSeparator != null)
                {
                    _LidRender = skeletonRenderSeparator.partsRenderers[skeletonRenderSeparator.partsRenderers.Count - 1].GetComponent<Renderer>();
                }

                var henhouse = ChipOwner as ChipHenhouse;
                // The grade is clamped to MaxGrade - 1 and then increased by one. With MaxGrade 3,
                // grades 0, 1, 2 and 3 give model grades 1, 2, 3 and 3, and only model grade 3
                // sets the lid order to 4 instead of 15.
                var chickenModelGrade = Mathf.Min(ChipOwner.Grade, henhouse.MaxGrade - 1) + 1;
                if (_LidRender != null)
                {
                    _LidRender.sortingOrder = (chickenModelGrade == 3) ? 4 : 15;
                }
                // Only grades above 0 whose model grade is not 1 play an effect: the idle effect
                // once Grade reaches MaxGrade, the fire effect before that.
                if (ChipOwner.Grade > 0 && chickenModelGrade != 1 && _BirthAnimation != null)
                {
                    _BirthAnimation.Play(ChipOwner.Grade >= henhouse.MaxGrade ? "vfx_henhouse_idle" : "vfx_henhouse_fire");
                }
            });
            PlayIdleAnim();
        }

        void SpawnBirthChips()
        {
            var infos = (ChipOwner as ChipHenhouse).GetBirthChipInfos();
            if (infos == null || infos.Count == 0)
                return;

            var placeholders = m_spine.GetComponentsInChildren<DisplayChipPlaceholder>();
            for (int i = 0; i < placeholders.Length; i++)
            {
                // Infos are reused in turn when there are more placeholders than infos, so 3 infos
                // over 5 placeholders give 0, 1, 2, 0, 1.
                var chipInfo = infos[i % infos.Count];
                _Children.Add(placeholders[i].SpawnChip(chipInfo, true));
            }
        }

        public void UpdateGrade()
        {
            var henhouse = ChipOwner as ChipHenhouse;
            if (ChipOwner.Grade > 0)
            {
                if (_BirthAnimation != null)
                {
                    _BirthAnimation.Play(ChipOwner.Grade >= henhouse.MaxGrade ? "vfx_henhouse_idle" : "vfx_henhouse_fire");
                }

                // The one-off fire effect plays for every grade from 1 up to MaxGrade, but not
                // beyond.
                if (ChipOwner.Grade <= henhouse.MaxGrade)
                {
                    LevelDisplayController.ShowEffect("vfx_henhouse_fire", transform.position, 2f);
                }
            }

            // 鸡窝盖模型层级 影响鸡是否显示
            // 应该由模型来设置但是供应商模型不好导 就由代码设置
            var chickenModelGrade = Mathf.Min(ChipOwner.Grade, henhouse.MaxGrade - 1) + 1;
            if (_LidRender != null)
            {
                _LidRender.sortingOrder = (chickenModelGrade == 3) ? 4 : 15;
            }

            SetSkin($"chip_level_{chickenModelGrade}");

            // Model grade 1 occurs at Grade 0 or below, or when MaxGrade is 1. The effect stops,
            // the change animation plays, its callback shows the children again, and then idle
            // resumes.
            if (chickenModelGrade == 1)
            {
                if (_BirthAnimation != null)
                {
                    _BirthAnimation.Stop();
                }

                var q = AccquireActionQueue(false, true);
                q.PushAnim("change", false, s => 
                {
                    for (int i = 0; i < _Children.Count; i++)
                    {
                        _Children[i].ShowChip();
                    }
                });
                q.PushAction(() => PlayIdleAnim());
            }
        }

        public void BirthChip(ICellChip newChip, ICellChip replaceChip, int beginFrame, int animFrame)
        {
            // 生成显示对象 放到最高层
            var newChipScript = GameSingletonBase<Spawner>.Inst.SpawnChip(newChip);
            if (newChipScript == null)
                return;
            // 盖住之前的小鸡 显示小鸡到起始位置
            var oldChipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(replaceChip);
            // If the replaced chip has no display, the birth is not animated and the new display
            // is never registered in DisplayContent.
            if (oldChipScript == null)
                return;
            SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(newChip, newChipScript);
            // Layer 10000 keeps the flying chick above everything. When the flight ends, the
            // delayed action calls SetLayer with the chip's Layer value.
            newChipScript.SetLayer(10000);
            newChipScript.MoveController.ImmediatelyMoveTo(GameSingletonBase<LevelDisplayController>.Inst.GetPos(ChipOwner.Cell));
            newChipScript.MoveController.BezierMoveTo(animFrame, oldChipScript.gameObject.transform.position);
            var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance("vfx_henhouse_trail", EParticleType.Other, LayerMask.NameToLayer("ChessBoard"));
            particle.SetParent(newChipScript.transform);
            particle.SetLocalPositon(Vector3.zero);
            particle.SetScale(Vector3.one);
            particle.SetRotation(Quaternion.identity);

            // These children are shown again when UpdateGrade reaches model grade 1.
            for (int i = 0; i < _Children.Count; i++)
            {
                _Children[i].HideChip();
            }

            GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                newChipScript.SetLayer(newChipScript.Layer);
                // The trail particle goes back to the ParticleManager cache when the flight ends.
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle);
            }, animFrame);

            WwiseInterface.PostEvent(AK.EVENTS.SE_ELEMENT_HENHOUSE_MOVE);
        }
    }
}
