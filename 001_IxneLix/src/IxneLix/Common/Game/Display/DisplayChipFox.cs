/*
 * View for the fox element, which walks along a chain of fox path chips. It faces left or right by
 * flipping the skeleton, choosing the side from the path node it stands on. A move plays fire
 * animations on the path cells it leaves and enters, and the facing change is delayed to mid-move.
 * It also animates energy pickups flying to the fox, hit effects and sounds, and the win
 * animations when the fox reaches its end.
 */
using IxneLix.Common.Config;
using UnityEngine;
using Spine.Unity;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game.Display
{
    public class DisplayChipFox : DisplayBlock {
        ESide _Side;
        public override void OnStart() {
            base.OnStart();
            var foxPath = ChipOwner.Cell.GetChipByType(EChipType.CT_FoxPath) as ChipPathBase;
            _Side = GetSide(foxPath);
            UpdateSide();
        }

        /// <summary>
        /// The current side is kept when there is no path or the fox is at the last node. On a
        /// vertical step (same X as the next node), the fox faces toward the X of the last node in
        /// the head's path; otherwise it faces toward the next node's X.
        /// </summary>
        ESide GetSide(ChipPathBase foxPath) {
            if(foxPath == null || foxPath.IsLast) {
                return _Side;
            }
            if(foxPath.Cell.Pos.X == foxPath.Next.Cell.Pos.X) {
                if(foxPath.Head.Path[foxPath.Head.Path.Count-1].Cell.Pos.X > foxPath.Cell.Pos.X) {
                    return ESide.Side_Right;
                }
                return ESide.Side_Left;
            }
            if(foxPath.Next.Cell.Pos.X > foxPath.Cell.Pos.X) {
                return ESide.Side_Right;
            }
            return ESide.Side_Left;
        }

        void UpdateSide() {
            SetFlipX(_Side == ESide.Side_Right);
        }

        public void OnHit(ICell fromCell, ICell hitCell, ICellChip hitChip,bool move, int animFrame) {
            // The hit effect is skipped when there is no hit chip or it is a colour chip, but the
            // hit sound always plays. Fire followed by idle runs only when the fox is not moving.
            if (hitChip != null) {
                if(hitChip.ChipType != EChipType.CT_Color) {
                    LevelDisplayController.ShowEffect("hit_blue_1", GameSingletonBase<LevelDisplayController>.Inst.GetPos(hitCell), animFrame);
                }
            }
            WwiseInterface.PostEvent(AK.EVENTS.SE_ELEMENT_FOX_HIT);
            if (!move) {
                var queue = AccquireActionQueue(false, true);
                queue.PushAnim("fox_fire", false);
                queue.PushAction(delegate () {
                    PlayIdleAnim();
                });
            }
        }

        public void OnMove(ICell fromCell, ICell toCell,  int animFrame) {
            var foxPath = fromCell.GetChipByType(EChipType.CT_FoxPath) as ChipPathBase;
            var toFoxPath = toCell.GetChipByType(EChipType.CT_FoxPath) as ChipPathBase;
            var displayFoxPath = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(foxPath);
            var displayToFoxPath = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(toFoxPath);
            var toPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(toCell);
            // On the last path node, the move target is raised by 0.65 of a cell.
            if(toFoxPath.IsLast) {
                toPos += new Vector3(0, GameSingletonBase<LevelDisplayController>.Inst.CellSize * 0.65f);
            }
            MoveController.MoveTo(animFrame, toPos);
            WwiseInterface.PostEvent(AK.EVENTS.SE_ELEMENT_FOX_MOVE);
            if (displayFoxPath != null) {
                displayFoxPath.PlayFireAnim();
            }
            if (displayToFoxPath != null) {
                displayToFoxPath.PlayFireAnim();
            }
            var queue = AccquireActionQueue(false, true);
            queue.PushAnim("fox_moveon", false);
            queue.PushAction(delegate () {
                PlayIdleAnim();
            });
            var side = GetSide(toFoxPath);
            if(side != _Side) {
                _Side = side;
                // The flip is scheduled animFrame/2 frames later so the fox turns halfway through
                // the move; for example, a 20 frame move flips after 10.
                GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, UpdateSide, animFrame/2);
            }
        }

        public void OnCollectEnergy(ICellChip energy, int animFrame) {
            // A temporary view is spawned for the energy chip at its cell and plays its fire
            // animation, with FrameToTime(animFrame) passed to Play. It then moves to the fox over
            // animFrame frames and is destroyed after the letter fly effect shows at the fox.
            DisplayChip displayEnergy = GameSingletonBase<Spawner>.Inst.SpawnChip(energy);
            displayEnergy.SetPosition(GameSingletonBase<LevelDisplayController>.Inst.GetPos(energy.Cell.Pos));
            displayEnergy.m_spine.AddLoadedCallBack(delegate (SpineInstance s) {
                var animName = DisplayChipExtends.GetFireAnimName(displayEnergy);
                if (!string.IsNullOrEmpty(animName)) {
                    displayEnergy.m_spine.Play(0, animName, false, GameSingletonBase<FrameSchedule>.Inst.FrameToTime(animFrame));
                }
            });
            displayEnergy.SetLayer(10000);
            var nextDisplayQueue = displayEnergy.AccquireActionQueue(true, true);
            nextDisplayQueue.PushMove(animFrame, transform.position);
            nextDisplayQueue.PushAction(delegate () {
                LevelDisplayController.ShowEffect("vfx_letter_fly", this.transform.position, 2f);
                GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(displayEnergy);
            });
        }

        public void OnFoxReach(ICellChip fox, ICellChip foxEnd, int animFrame) {
            var displayFoxEnd = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(foxEnd);
            if (displayFoxEnd != null) {
                displayFoxEnd.AnimController.DoAnim("box_win", false);
            }
            // The fox end view plays box_win only if it exists; the fox plays fox_win on its own
            // queue.
            var queue = AccquireActionQueue(true, true);
            queue.PushAnim("fox_win", false);
            WwiseInterface.PostEvent(AK.EVENTS.SE_ELEMENT_FOX_WIN);
        }
    }
}
