/*
 * Shows the bathtub block that ducks swim into. Initialize subscribes to the owner chip's
 * duck-reach events. OnStart waits for the spine object to load, then caches its Animation,
 * AnimationEvent and duck placeholders, plays the positioning loop and fills the first Grade slots
 * with ducks. Each arriving duck is moved onto the tub and jumps; after a delay, a swimming duck
 * appears in the next slot with its swim phase offset by slot. When all ducks arrive, the final
 * animations play, and a float animation event fades the tub and ducks out. OnRecycle and
 * OnDestroyed drop the subscriptions.
 */
using IxneLix.Common.Config;
using Spine.Unity;
using System.Collections.Generic;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayDuckBathtub :  DisplayBlock
    {
        /// <summary>
        /// Water effects attached to the spawned swimming ducks; they go back to the
        /// ParticleManager cache on recycle or when all ducks arrive.
        /// </summary>
        private List<ParticleInstance> _DuckSwimEffects = new List<ParticleInstance>();

        private Animation _SwimAnimation;
        private AnimationEvent _AnimationEvent;
        /// <summary>
        /// Slots inside the spine object; the duck counted as number n takes slot n - 1.
        /// </summary>
        private DisplayChipPlaceholder[] _DuckPlaceholders;
        
        public ChipDuckBathtub ChipBathtubOwner
        {
            get { return ChipOwner as ChipDuckBathtub; }
        }
        
        public override void Initialize(ICellChip chip)
        {
            base.Initialize(chip);
            ChipBathtubOwner.OnDuckReach += OnDuckReach;
            ChipBathtubOwner.OnAllDuckReach += OnAllDuckReach;
        }

        public override void OnStart()
        {
            base.OnStart();

            m_spine.AddLoadedCallBack(s =>
            {
                // The load callback can run after this display has been recycled, and returning
                // here avoids setting up a recycled object.
                if (IsRecycle)
                {
                    return;
                }
                _SwimAnimation = m_spine.SpineObj.GetComponent<Animation>();
                _DuckPlaceholders = m_spine.SpineObj.GetComponentsInChildren<DisplayChipPlaceholder>();
                _SwimAnimation.Play("vfx_duck_position");
                _AnimationEvent = m_spine.SpineObj.GetComponent<AnimationEvent>();

                if(ChipBathtubOwner != null)
                {
                    var pbChip = PBChipsManager.GetInstance().GetChipByType(EChipType.CT_Duck);
                    // Capped by both values: for example, Grade 2 with four placeholders fills
                    // slots 0 and 1.
                    for(int i = 0; i < ChipBathtubOwner.Grade && i < _DuckPlaceholders.Length; ++i)
                    {
                        _DuckPlaceholders[i].SpawnChip(new PBChipInfo() { chip_id = pbChip.chip_id});
                    }
                }

                // Matched by the removal in OnRecycle, so a reused spine object does not keep
                // calling this display.
                _AnimationEvent.OnFloatEvent += OnAllDuckReachFadeOut;
            });
        }

        /// <summary>
        /// Left empty so the base idle animation never plays on the tub.
        /// </summary>
        public override void PlayIdleAnim()
        {
            // no idle anim
        }

        public override void OnRecycle()
        {
            base.OnRecycle();
            foreach(var particle in _DuckSwimEffects)
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle);
            _DuckSwimEffects.Clear();

            if (_DuckPlaceholders != null)
            {
                for (int i = 0; i < _DuckPlaceholders.Length; ++i)
                {
                    _DuckPlaceholders[i].OnRecycle();
                }
            }
            
            if (_AnimationEvent != null)
                _AnimationEvent.OnFloatEvent -= OnAllDuckReachFadeOut;
        }

        public override void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect)
        {
            base.OnDestroyed(immediately, destroyType, collect);
            if (ChipBathtubOwner != null)
            {
                ChipBathtubOwner.OnDuckReach -= OnDuckReach;
                ChipBathtubOwner.OnAllDuckReach -= OnAllDuckReach;
            }
        }

        private void SetSwimStartAnimationTime(int index, SkeletonAnimation spine)
        {
            if (_SwimAnimation == null)
            {
                return;
            }
            var animState = _SwimAnimation["vfx_duck_position"];
            // Each slot is a quarter of the clip further along: for example, time 1 with length 4
            // at index 2 gives an offset of 3.
            var timeOffset = animState.time + index / 4.0f * animState.length;
            spine.skeleton.SetSkin("duck_down");
            var anim = spine.Skeleton.data.FindAnimation("swimduck");
            var track = spine.state.SetAnimation(1, anim, true);
            // Stretches the spine swim so that one loop lasts as long as the Unity positioning
            // clip.
            track.TimeScale = animState.length / anim.Duration;
            // Advances the spine track by the offset divided by the track's TimeScale, then
            // applies the pose at once so the duck does not appear for a frame at the loop start.
            spine.Update(timeOffset* 1.0f / track.TimeScale);
            spine.LateUpdate();
            // Once the positioning clip has stopped, for example after the final clip has taken
            // over, the swim track is cleared.
            if (!_SwimAnimation.IsPlaying("vfx_duck_position"))
            {
                spine.state.ClearTrack(1);

            }
            
        }
        
        /// <summary>
        /// Switches the tub to its final animations, freezes every placed duck and releases all
        /// swim effects.
        /// </summary>
        private void OnAllDuckReach(int animFrame)
        {
            AnimController.DoAnim("finalanimation");
            if (_SwimAnimation != null)
            {
                _SwimAnimation.Stop();
                _SwimAnimation.Play("vfx_duck_final");
            }

            for (int i = 0; i < _DuckPlaceholders.Length; ++i)
            {
                if (_DuckPlaceholders[i].DisplayChip != null)
                {
                    _DuckPlaceholders[i].DisplayChip.AnimController.StopAnim();
                }
            }

            for (int i = 0; i < _DuckSwimEffects.Count; ++i)
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_DuckSwimEffects[i]);
            }
            _DuckSwimEffects.Clear();
        }

        /// <summary>
        /// Called through AnimationEvent.OnFloatEvent, with the fade length taken from the event's
        /// float parameter.
        /// </summary>
        private void OnAllDuckReachFadeOut(float duration)
        {
            FadeOut(duration);

            for (int i = 0; i < _DuckPlaceholders.Length; ++i)
            {
                if (_DuckPlaceholders[i].DisplayChip != null)
                {
                    _DuckPlaceholders[i].DisplayChip.FadeOut(duration);
                }
            }
        }
            
        private void OnDuckReach(ICellChip duck, int animFrame)
        {
            DisplayDuck display = DisplayContent.Inst.GetChipObj(duck) as DisplayDuck;
            if (display != null)
            {
                // Targets the centre of the tub's cell, which is why 0.5 is added to each
                // coordinate.
                Vector3 toPos = LevelDisplayController.Inst.GetPos(ChipOwner.Cell.Pos.X + 0.5f, ChipOwner.Cell.Pos.Y + 0.5f);
                // The raised layer keeps the moving duck drawn above the board during its jump.
                display.SetLayer(1000);
                display.MoveController.MoveTo(animFrame, toPos);
                string endAnimDir = string.Empty;
                // Builds the jump clip name from the side the duck entered from, for example
                // Side_Top plays "jump_up".
                switch (display.Side)
                {
                    case ESide.Side_Left:
                        endAnimDir = "left";
                        break;
                    case ESide.Side_Right:
                        endAnimDir = "right";
                        break;
                    case ESide.Side_Top:
                        endAnimDir = "up";
                        break;
                    case ESide.Side_Bottom:
                        endAnimDir = "down";
                        break;
                }
                DisplayObjectActionQueue actionQueue = display.AccquireActionQueue(false);
                actionQueue.RunAnim("jump_" + endAnimDir);

                if (ChipBathtubOwner != null && _DuckPlaceholders != null)
                {
                    // The newest duck has just been counted, so the third duck uses slot 2; counts
                    // beyond the slots spawn nothing.
                    int index = ChipBathtubOwner.HasDuckCount - 1;
                    if (index < _DuckPlaceholders.Length)
                    {
                        // Runs with a delay of animFrame - 1 frames, using the same animFrame that
                        // drove the move above.
                        FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                            {
                                var pbChip = PBChipsManager.GetInstance().GetChipByType(EChipType.CT_Duck);
                                PBChipInfo info = new PBChipInfo() { chip_id = pbChip.chip_id };
                                // Reassigns the captured display, so the lines below work on the
                                // new swimming duck, not the one that jumped.
                                display = _DuckPlaceholders[index].SpawnChip(info) as DisplayDuck;
                                display.IgnoreIdleAnimaiton = true;

                                display.m_spine.AddLoadedCallBack(s =>
                                {
                                    SkeletonAnimation spine = display.m_spine.SpineAnimation;
                                    if (spine != null)
                                    {
                                        SetSwimStartAnimationTime(index, spine);
                                    }
                                    Animation ani = display.m_spine.SpineObj.GetComponent<Animation>();
                                    ani.Play("vfx_duck_scale");
                                });
                                
                                AnimController.DoAnim("water_fire");
                                
                                ParticleInstance effect = Spawner.Inst.SpawnEffect("vfx_duck_jumpwater", EParticleType.Other);
                                effect.SetPostion(toPos);
                                // Returned to the cache with a delay of 2, unlike effect2, which
                                // stays until released.
                                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 2f);
                                
                                ParticleInstance effect2 = Spawner.Inst.SpawnEffect("vfx_duck_water", EParticleType.Other);
                                // Parented to the swimming duck so the water follows it; it is
                                // tracked in _DuckSwimEffects for release.
                                effect2.SetParent(display.m_spine.rootTran);
                                effect2.SetLocalPositon(Vector3.zero);
                                _DuckSwimEffects.Add(effect2);
                                
                            }, animFrame - 1);
                    }
                }
            }
        }
    }
}
