/*
 * Draws block chips that lose grades and may cover several cells. DisplayBlockHelper maps a chip's
 * config to a skin name and to a draw position centred on its footprint. DisplayBlock applies
 * both: the skin once the Spine data has loaded and again after each grade loss, and the offset
 * every time a position is set. Losing a grade and being destroyed both queue the same sequence of
 * fire animation, layer raise and destroy particle. That sequence ends in a new skin and idle
 * animation after a grade loss, or in removal after destruction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayBlockHelper
    {
        /// <summary>
        /// Graded blocks take their skin from grade alone: grade 0 gives "chip_level_1" and grade 2
        /// gives "chip_level_3". Otherwise a multi-cell block joins grade_resource[0] with its
        /// shape, such as prefix + "2*3". Any other data returns null, which UpdateSkin treats as
        /// keeping the current skin.
        /// </summary>
        public static string GetSkinName(IxneLix.Common.Config.PBChip data, int grade)
        {
            if (data.block_grade > 0)
            {
                return string.Format("chip_level_{0}", grade + 1);
            }
            else if (data.Echipgrid != Config.PBChipGrid.e_None)
            {
                string prefix = data.grade_resource[0];
                switch (data.Echipgrid)
                {
                    case IxneLix.Common.Config.PBChipGrid.e_1x2:
                        return string.Format("{0}1*2", prefix);
                    case IxneLix.Common.Config.PBChipGrid.e_2x1:
                        return string.Format("{0}2*1", prefix);
                    case IxneLix.Common.Config.PBChipGrid.e_2x3:
                        return string.Format("{0}2*3", prefix);
                    case IxneLix.Common.Config.PBChipGrid.e_3x2:
                        return string.Format("{0}3*2", prefix);
                    case IxneLix.Common.Config.PBChipGrid.e_3x3:
                        return string.Format("{0}3*3", prefix);
                }
            }

            return null;
        }

        /// <summary>
        /// Shifts pos by half a cell for each extra cell along an axis, moving it to the middle of
        /// a footprint that extends in +x and +y. A 2x3 block with CellSize 1 moves by (0.5, 1).
        /// Single-cell data comes back unchanged.
        /// </summary>
        public static Vector3 GetNewPosition(IxneLix.Common.Config.PBChip data, Vector3 pos)
        {
            float cell_size = GameSingletonBase<LevelDisplayController>.Inst.CellSize;
            switch (data.Echipgrid)
            {
                case IxneLix.Common.Config.PBChipGrid.e_1x2:
                    return pos + new Vector3(0, cell_size * 0.5f);
                case IxneLix.Common.Config.PBChipGrid.e_2x1:
                    return pos + new Vector3(cell_size * 0.5f, 0);
                case IxneLix.Common.Config.PBChipGrid.e_2x3:
                    return pos + new Vector3(cell_size * 0.5f, cell_size);
                case IxneLix.Common.Config.PBChipGrid.e_3x2:
                    return pos + new Vector3(cell_size, cell_size * 0.5f);
                case IxneLix.Common.Config.PBChipGrid.e_3x3:
                    return pos + new Vector3(cell_size, cell_size);
                default:
                    return pos;
            }
        }
    }

    public class DisplayBlock : DisplayChip
    {
        protected virtual void UpdateSkin()
        {
            if (ChipOwner == null) return;

            string name = DisplayBlockHelper.GetSkinName(ChipOwner.Data, ChipOwner.Grade);
            if (!string.IsNullOrEmpty(name))
            {
                SetSkin(name);
            }
        }

        public override void SetPosition(Vector3 pos)
        {
            // Every position set on a block passes through the footprint offset, so callers pass
            // the anchor cell's position.
            base.SetPosition(DisplayBlockHelper.GetNewPosition(ChipOwner.Data, pos));
        }

        public override void OnStart()
        {
            base.OnStart();
            // Skin and idle animation wait until the Spine asset has loaded.
            m_spine.AddLoadedCallBack((s) =>
            {
                UpdateSkin();
                PlayIdleAnim();
            });
        }

        private void PlayDestroyEffect(Vector3 position)
        {
            List<string> effects;
            // The effect list is indexed by Grade + 1, so grade −1 uses entry 0 and grade 1 uses
            // entry 2. A missing chip id, a list too short for that index, or an empty entry plays
            // nothing.
            if (Match3Config.BlockDestroyEffects.TryGetValue(ChipOwner.ChipId, out effects))
            {
                if (effects.Count > ChipOwner.Grade + 1 && !string.IsNullOrEmpty(effects[ChipOwner.Grade + 1]))
                {
                    var obj = Common.Utility.MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(effects[ChipOwner.Grade + 1], EParticleType.Other, LayerMask.NameToLayer("ChessBoard"));
                    obj.SetParent(GameSingletonBase<Spawner>.Inst.Root);
                    obj.SetPostion(position);
                    Common.Utility.MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(obj, 2f);
                }
            }
        }

        public override void OnMinusGrade()
        {
            base.OnMinusGrade();

            // If the Spine data has skins, the same object is kept and re-skinned after the queued
            // fire sequence. Without skins, the display object is swapped for one freshly spawned
            // for the chip at the same world position.
            if (base.m_spine.AnimaData != null && base.m_spine.AnimaData.skins.Count > 0)
            {
                var queue = AccquireActionQueue(false, true);

                // Captured now so the particle appears where the block stood when the grade was
                // lost, even though the effect plays later from the queue.
                var destroyPos = gameObject.transform.position;

                var anim_name = this.GetFireAnimName();
                if (!string.IsNullOrEmpty(anim_name))
                {
                    queue.PushAction(() =>
                    {
                        // Raises the sort layer by 9 − Y while the fire animation runs, so a block
                        // at Y 2 goes to Layer + 7 and lower rows draw higher. The next queued
                        // action restores it.
                        SetLayer(Layer + 9 - ChipOwner.Cell.Pos.Y);
                    });
                    queue.RunAnim(anim_name, false, (name) =>
                    {
                        PlayDestroyEffect(destroyPos);
                    });
                    queue.PushAction(() =>
                    {
                        SetLayer(Layer);
                    });
                }
                else
                {
                    queue.PushAction(() =>
                    {
                        PlayDestroyEffect(destroyPos);
                    });
                }

                queue.PushAction(() =>
                {
                    UpdateSkin();
                    PlayIdleAnim();
                });
            }
            else
            {
                SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(ChipOwner);
                var chip = GameSingletonBase<Spawner>.Inst.SpawnChip(ChipOwner);

                if (chip != null)
                {
                    SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(ChipOwner, chip);
                    chip.SetPosition(base.gameObject.transform.position);
                }

                GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(this);
            }
        }

        public override void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect)
        {
            // Immediate destruction, or collection of a chip whose data has collect_anim, removes
            // the object at once. Otherwise the object stays until its queued fire animation and
            // effect have played, and the final queued action removes it.
            if (immediately || (collect && ChipOwner.Data.collect_anim))
            {
                GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(this);
            }
            else
            {
                var queue = AccquireActionQueue(false, true);

                var destroyPos = gameObject.transform.position;

                var anim_name = this.GetFireAnimName();
                if (!string.IsNullOrEmpty(anim_name))
                {
                    queue.PushAction(() =>
                    {
                        SetLayer(Layer + 9 - ChipOwner.Cell.Pos.Y);
                    });
                    queue.RunAnim(anim_name, false, (name) =>
                    {
                        PlayDestroyEffect(destroyPos);
                    });
                    queue.PushAction(() =>
                    {
                        SetLayer(Layer);
                    });
                }
                else
                {
                    queue.PushAction(() =>
                    {
                        PlayDestroyEffect(destroyPos);
                    });
                }

                queue.PushAction(() =>
                {
                    GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(this);
                });
            }
        }
    }
}
