/*
 * Marks a spot inside a container chip's prefab (henhouse chicks, special birth point) where a
 * small chip view is shown. SpawnChip puts the view of the given chip kind on the spot.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayChipPlaceholder : MonoBehaviour
    {
        public DisplayChip SpawnChip(PBChipInfo info, bool playIdle = false)
        {
            PBChip data = PBChipsManager.GetInstance().GetChipData(info.chip_id);
            DisplayChip chip = GameSingletonBase<Spawner>.Inst.SpawnChip(data);
            if (chip == null)
            {
                return null;
            }
            chip.m_spine.SetParent(transform);
            chip.m_spine.SetLocalPostion(Vector3.zero);
            if (playIdle)
            {
                chip.PlayIdleAnim();
            }
            return chip;
        }
    }
}
