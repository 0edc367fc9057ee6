/*
 * View for ChipDuckBathtub. It shows the collected-duck count in a text child and responds to the
 * tub's two events: it animates each arriving duck into the tub, and it plays the final collect
 * animation once every needed duck has arrived. During those animations the tub is raised to the
 * DUCK_BATHTUB layer, then returned to DEFAULT.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game.Display
{
    public class DisplayDuckBathtub : DisplayBlock
    {
        private Text _Text;
        private bool _Filling = false;

        public override void OnInit()
        {
            base.OnInit();

            // UpdateStatus and PlayIdleAnim write to _Text without a check, so they depend on this
            // child being found.
            var trans = transform.Find("DuckBathtub.prefab/DuckBathtub/characters/Canvas/health_txt");
            if (trans != null)
            {
                _Text = trans.GetComponent<Text>();
            }
        }

        public override void OnStart()
        {
            if (ChipOwner != null)
            {
                var bathtubChip = ChipOwner as ChipDuckBathtub;
                // Shows the count loaded in Grade without playing the arrival reaction.
                UpdateStatus(bathtubChip.HasDuckCount, 0, false);
            }
        }

        public override void Initialize(ICellChip chip)
        {
            base.Initialize(chip);

            var bathtubChip = chip as ChipDuckBathtub;
            bathtubChip.OnDuckReach += OnDuckReach;
            bathtubChip.OnAllDuckReach += OnAllDuckReach;
        }

        /// <summary>
        /// Writes the count, then plays ANIM_AXIU when animation is true or falls back to
        /// PlayIdleAnim otherwise.
        /// </summary>
        private void UpdateStatus(int leftCount, int animFrame, bool animation)
        {
            _Text.text = leftCount.ToString();

            if (animation)
            {
                AnimController.DoAnim(DisplayDefine.ANIM_AXIU, false);
            }
            else
            {
                PlayIdleAnim();
            }
        }

        public override void PlayIdleAnim()
        {
            if (ChipOwner != null)
            {
                var bathtubChip = ChipOwner as ChipDuckBathtub;
                // With no ducks, the count text is hidden and no animation is started.
                if (bathtubChip.HasDuckCount > 0)
                {
                    AnimController.DoAnim(DisplayDefine.ANIM_AXIU, false);
                    _Text.gameObject.SetActive(true);
                    _Text.text = bathtubChip.HasDuckCount.ToString();
                }
                else
                {
                    _Text.gameObject.SetActive(false);
                }
            }
        }

        private void OnDuckReach(ICellChip duck, int animFrame)
        {
            var fromPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(duck.Cell);
            // The duck's view moves to its own cell's position, shifted by two UnitZ along z, over
            // animFrame frames.
            fromPos.z -= UnitZ*2;

            var duckChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(duck);
            duckChip.MoveController.MoveTo(animFrame, fromPos);

            SetLayer(DisplayLayerDefine.DUCK_BATHTUB);

            var queue = AccquireActionQueue(false, true);
            // The count updates halfway through the duck's move (for example, after 15 of 30
            // frames), before the tub plays ANIM_MOVE.
            queue.PushEmpty(animFrame / 2);
            queue.PushAction(() =>
            {
                if (ChipOwner != null)
                {
                    UpdateStatus((ChipOwner as ChipDuckBathtub).HasDuckCount, animFrame / 2, true);
                }
            });
            queue.RunAnim(DisplayDefine.ANIM_MOVE);
            queue.PushAction(() =>
            {
                SetLayer(DisplayLayerDefine.DEFAULT);
            });
            queue.PushAction(PlayIdleAnim);

            // Resets the layer after animFrame frames, independently of the reset queued after
            // ANIM_MOVE.
            GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                SetLayer(DisplayLayerDefine.DEFAULT);
            }, animFrame);
        }

        private void OnAllDuckReach(int animFrame)
        {
            // Refreshes the count without the reaction halfway through the collect animation.
            GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                if (ChipOwner != null)
                {
                    UpdateStatus((ChipOwner as ChipDuckBathtub).HasDuckCount, animFrame / 2, false);
                }
            }, animFrame / 2);

            SetLayer(DisplayLayerDefine.DUCK_BATHTUB);

            var queue = AccquireActionQueue(false, true);
            queue.RunAnim(DisplayDefine.ANIM_SC);
            queue.PushAction(() =>
            {
                SetLayer(DisplayLayerDefine.DEFAULT);
            });
        }
    }
}
