/*
 * Foam version of the set controller, using the foam skin prefix. A spawn plays an effect and a
 * sound at once but adds the display only after FoamDelaySpawnFrame frames. A destroy adds a burst
 * effect.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayFoamSetController : DisplayChipSetController
    {
        public DisplayFoamSetController(Level level, uint chipId) : base(level, chipId, "foam")
        {
        }

        public override void OnCellChipSpawn(ICell cell, ICellChip chip)
        {
            GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                // The cell may lose the foam during the delay, so the display is only spawned if
                // the chip id is still present.
                if (cell.HasChipId(chip.ChipId))
                {
                    base.OnCellChipSpawn(cell, chip);
                }
            }, Match3Config.FoamDelaySpawnFrame);

            LevelDisplayController.ShowEffect("fx_baomihua_show", GameSingletonBase<LevelDisplayController>.Inst.GetPos(chip.Cell), 2f);

            WwiseInterface.PostEvent(AK.EVENTS.SE_ELEMENT_FOAM_MOVE);
        }

        public override void OnCellChipDestroy(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            base.OnCellChipDestroy(cell, chip, param);

            LevelDisplayController.ShowEffect("fx_baomihua_fire", GameSingletonBase<LevelDisplayController>.Inst.GetPos(chip.Cell), 2f);
        }
    }
}
