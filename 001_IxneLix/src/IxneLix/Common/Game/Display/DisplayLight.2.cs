/*
 * Shows one light in a chain. On start, if the chip has a previous cell, it spawns a connecting
 * line halfway between the two cells, adds it as a child and sets a lit or dark skin. OnLighten is
 * subscribed in Initialize and removed in OnDestroyed; it plays the change animation, switches to
 * the lit skin and spawns a glow. Destruction happens at once or after the fire animation.
 */
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayLight : DisplayChipContainer
    {
        public ChipLight ChipLightOwner
        {
            get
            {
                return ChipOwner as ChipLight;
            }
        }

        public override void Initialize(ICellChip chip)
        {
            base.Initialize(chip);

            ChipLightOwner.OnLighten += OnLighten;
        }
        
        public override void OnStart()
        {
            base.OnStart();

            if (ChipLightOwner != null)
            {
                if (ChipLightOwner.PrevCell != null)
                {
                    DisplayChip line = Spawner.Inst.SpawnChip<DisplayChip>(ChipOwner.Data.grade_resource[0], ESpineType.Other);
                    // Equal X means the cells are stacked vertically and use "line2"; otherwise
                    // the cells are side by side and use "line1".
                    line.SetSkin(ChipOwner.Cell.Pos.X == ChipLightOwner.PrevCell.Pos.X ? "line2" : "line1");
                    // Midpoint of the two cells: for example, (2,3) and (2,4) give (2,3.5).
                    float newX = (ChipOwner.Cell.Pos.X + ChipLightOwner.PrevCell.Pos.X) / 2.0f;
                    float newY = (ChipOwner.Cell.Pos.Y + ChipLightOwner.PrevCell.Pos.Y) / 2.0f;
                    Vector3 pos = LevelDisplayController.Inst.GetPos(newX, newY);
                    pos.z = 1f;
                    line.SetPosition(pos);
                    line.SetLayer(ChipOwner, 0);
                    
                    _Children.Add(line);
                }

                SetSkin(ChipLightOwner.IsLighten ? "light" : "light_dark");

                PlayIdleAnim();
            }
        }


        public override void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect)
        {
            base.OnDestroyed(immediately, destroyType, collect);

            // Immediate or collected destruction skips the fire animation; otherwise removal is
            // queued to run after it.
            if (immediately || collect)
            {
                Spawner.Inst.DestroyChipImmediately(this);
            }
            else
            {
                DisplayObjectActionQueue actionQueue = AccquireActionQueue(false);
                actionQueue.RunAnim("fire");
                actionQueue.PushAction(() =>
                {
                    Spawner.Inst.DestroyChipImmediately(this);
                });
            }

            if(ChipLightOwner != null)
            {
                ChipLightOwner.OnLighten -= OnLighten;
            }
        }

        public override void PlayIdleAnim()
        {
            // A lit light has no idle animation, so the base idle is skipped.
            if(ChipLightOwner != null && ChipLightOwner.IsLighten)
            {
                return;
            }

            base.PlayIdleAnim();
        }

        private void OnLighten()
        {
            DisplayObjectActionQueue actionQueue = AccquireActionQueue(false, false);
            actionQueue.RunAnim("change");
            // Queued behind "change", so the lit skin replaces the dark one only after that
            // animation has run.
            actionQueue.PushAction(() =>
            {
                AnimController.StopAnim();
                SetSkin("light");
            });
            ParticleInstance effect = Spawner.Inst.SpawnEffect("vfx_star_glow", EParticleType.Other);
            effect.SetPostion(MoveController.Transform.position); 
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 2f);
        }
    }
}
