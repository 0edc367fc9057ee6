/*
 * View for ChipLight that tracks a display state: OFF, then ON_IN while the switch-on animation
 * runs, then ON. When its chip lights, it plays ANIM_ON_IN and lets the previous light in the
 * chain finish switching on if that light is still OFF. It then re-sorts the group list by mesh
 * index, and after a short pause makes every lit light play ANIM_JY, unless the chip is marked
 * Destroyed.
 */
using UnityEngine;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game.Display
{
    public class DisplayLight : DisplayBlock
    {
        public DisplayDefine.ES_LIGHT State { get; private set; }

        public override void OnStart()
        {
            // State is read from the chip's grade at start, so a light loaded lit shows ANIM_ON at
            // once.
            if (ChipOwner != null)
            {
                if ((ChipOwner as ChipLight).IsLighten)
                {
                    State = DisplayDefine.ES_LIGHT.ON;
                }
                else
                {
                    State = DisplayDefine.ES_LIGHT.OFF;
                }

                PlayIdleAnim();
            }
        }

        public override void Initialize(ICellChip chip)
        {
            base.Initialize(chip);

            var chipLight = chip as ChipLight;
            chipLight.OnLighten += OnLighten;
        }

        private void OnLighten()
        {
            var chipLight = ChipOwner as ChipLight;

            var queue = AccquireActionQueue(false, true);
            SetLayer(DisplayLayerDefine.LIGHT);

            if (chipLight.PrevCell != null)
            {
                var prevChip = chipLight.PrevCell.GetChipByType(EChipType.CT_Light);
                if (prevChip != null)
                {
                    var prevDisplay = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(prevChip) as DisplayLight;
                    // A previous light that is still OFF waits until this light enters ON_IN, then
                    // plays ANIM_ON_OUT and becomes ON.
                    if (prevDisplay.State == DisplayDefine.ES_LIGHT.OFF)
                    {
                        prevDisplay.AccquireActionQueue(false, true)
                            .Wait(this, () => State == DisplayDefine.ES_LIGHT.ON_IN)
                            .RunAnim(DisplayDefine.ANIM_ON_OUT, false, frame => prevDisplay.State = DisplayDefine.ES_LIGHT.ON)
                            .PushAction(prevDisplay.PlayIdleAnim);
                    }
                }
            }

            // State is set here so the previous light's Wait can release; the animation callback
            // later moves it to ON.
            State = DisplayDefine.ES_LIGHT.ON_IN;
            queue.RunAnim(DisplayDefine.ANIM_ON_IN, false, frame => State = DisplayDefine.ES_LIGHT.ON);

            queue.PushEmpty(10)
                .PushAction(() =>
                {
                    SetLayer(DisplayLayerDefine.DEFAULT);
                    // This reorders the Lights list shared by every ChipLight in the group, the
                    // same list that PrevCell indexes by position.
                    chipLight.Lights.Sort((x, y) =>
                    {
                        var meshX = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(x) as DisplayLight;
                        var meshY = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(y) as DisplayLight;
                        return meshX.CachedMeshIndex - meshY.CachedMeshIndex;
                    });
                });

            queue.PushEmpty(5)
                .PushAction(() =>
                {
                    // ChipLight sets Destroyed when it lights, so this wave runs only if the flag
                    // has since been cleared, as DestroyAll does.
                    if (!chipLight.Destroyed)
                    {
                        foreach (var light in chipLight.Lights)
                        {
                            var lightDisplay = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(light) as DisplayLight;
                            if (lightDisplay.State == DisplayDefine.ES_LIGHT.ON)
                            {
                                lightDisplay.AccquireActionQueue(false, true)
                                    .RunAnim(DisplayDefine.ANIM_JY, false);
                            }
                        }
                    }
                });
        }

        public override void PlayIdleAnim()
        {
            // ON_IN has no idle animation, so the running switch-on animation is left alone.
            if (State == DisplayDefine.ES_LIGHT.OFF)
            {
                AnimController.DoAnim(DisplayDefine.ANIM_OFF, false);
            }
            else if (State == DisplayDefine.ES_LIGHT.ON)
            {
                AnimController.DoAnim(DisplayDefine.ANIM_ON, false);
            }
        }

        public override void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect)
        {
            // Plays ANIM_GO through the action queue in place of the base destroy handling.
            AccquireActionQueue(false, true)
                .RunAnim(DisplayDefine.ANIM_GO, false);
        }
    }
}
