/*
 * Jelly chip display that shrinks the chips sharing its cell while it exists. On start it scales
 * every other chip's display in the cell to 0.8, skipping cherries, conveyor belts and leaves, and
 * records each one in _scaleChips. On destruction it sets the recorded chips back to scale 1. At
 * grade 0 it picks its skin from the cell's chip list.
 */
using DG.Tweening;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayJelly : DisplayBlock
    {
        /// <summary>
        /// Chips whose display was shrunk in OnStart. OnDestroyed reads this list to restore them.
        /// </summary>
        List<ICellChip> _scaleChips = new List<ICellChip>();


        public override void OnStart()
        {
            base.OnStart();

            ICellChip[] chips = ChipOwner.Cell.Chips;
            for (int i = 0; i < chips.Length; i++)
            {
                // Skips the jelly chip itself.
                if (chips[i] == ChipOwner)
                {
                    continue;
                }

                if (chips[i].ChipType == EChipType.CT_Cherries)
                {
                    continue;
                }

                if(chips[i].ChipType == EChipType.CT_ConveyorBelt)
                {
                    continue;
                }
                if (chips[i].ChipType == EChipType.CT_Leaves)
                {
                    continue;
                }

                // A chip that has no display object yet is neither shrunk nor recorded, so it is
                // not touched on destroy.
                DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips[i]);
                if (displayChip != null)
                {
                    _scaleChips.Add(chips[i]);
                    displayChip.m_spine.SetScale(Vector3.one * 0.8f);
                }
                
            }
        }

        /// <summary>
        /// At grade 0 it walks the cell's chip list from the first node and uses the first skin
        /// named "chip_level_1_" plus that chip's ChipId that exists in the skeleton. For example,
        /// ChipId 5 gives "chip_level_1_5". If no chip matches, it falls back to the base skin.
        /// Other grades use the base skin directly.
        /// </summary>
        protected override void UpdateSkin()
        {
            if (ChipOwner == null)
            {
                return;
            }

            if (ChipOwner.Grade == 0)
            {				
                // FindSkin needs the loaded skeleton data, so the search runs in the loaded
                // callback.
                m_spine.AddLoadedCallBack((SpineInstance s) =>
                {
										LinkedListNode<ICellChip> node = ChipOwner.Cell.FirstChipNode;
                    for (; node != null; node = node.Next)
                    {
                        string skin = "chip_level_1_" + node.Value.ChipId;
                        if (m_spine.SpineAnimation.Skeleton.Data.FindSkin(skin) == null)
                            continue;

                        SetSkin(skin);
                        // Returns at the first match, so earlier chips in the list take priority.
                        return;
                    }

                    base.UpdateSkin();
                });
            }
            else
            {
                base.UpdateSkin();
            }
        }

        public override void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect)
        {
            base.OnDestroyed(immediately, destroyType, collect);

            for (int i = 0; i < _scaleChips.Count; i++)
            {
                // Looks up each chip's current display object and skips any that is gone.
                DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(_scaleChips[i]);
                if (displayChip != null)
                {
                    displayChip.m_spine.SetScale(Vector3.one);
                }
            }
        }
    }
}
