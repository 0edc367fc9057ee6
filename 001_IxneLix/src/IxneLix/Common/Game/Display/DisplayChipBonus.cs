/*
 * Display for bonus chips. On start, a rainbow bonus subscribes to the level's wait-state event
 * and picks its skin. It uses the selected chip's first grade resource, plus a colour-change
 * effect on its root bone, when a swappable neighbour holds a non-rainbow bonus and the cell
 * reports a select chip id; otherwise it shows chip_default. OnSpawn hides the chip for a
 * configured delay, plays appear then idle, and for match-formed bonuses draws swap effects from
 * the bonus cell to the farthest source cells. OnDestroyed removes the view at once and drops the
 * subscription.
 */
using IxneLix.Common.Config;
using UnityEngine;
using Spine.Unity;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game.Display
{
    public class DisplayChipBonus : DisplayChip {
        
        /// <summary>
        /// The cell itself must be a Cell that can be a swap source. The result is true if any of
        /// the four neighbours exists, can be a swap target, is not walled off from this cell and
        /// holds a bonus other than none or rainbow.
        /// </summary>
        bool HasSwapNeighborBonus() {
            if (!(ChipOwner.Cell is Cell cell) || !cell.CouldBeSwapSource) {
                return false;
            }
            var chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            var leftCell = chessBoard.GetCell(cell.Pos.Left);
            if (leftCell != null && leftCell.CouldBeSwapTarget && !Cell.IsPreStraightCellBlockByWall(cell, leftCell)) {
                if (leftCell.GetChipBonusType() != EBonusType.Bonus_None && leftCell.GetChipBonusType() != EBonusType.Bonus_Rainbow) {
                    return true;
                }
            }
            var rightCell = chessBoard.GetCell(cell.Pos.Right);
            if (rightCell != null && rightCell.CouldBeSwapTarget && !Cell.IsPreStraightCellBlockByWall(cell, rightCell)) {
                if (rightCell.GetChipBonusType() != EBonusType.Bonus_None && rightCell.GetChipBonusType() != EBonusType.Bonus_Rainbow) {
                    return true;
                }
            }
            var upCell = chessBoard.GetCell(cell.Pos.Up);
            if (upCell != null && upCell.CouldBeSwapTarget && !Cell.IsPreStraightCellBlockByWall(cell, upCell)) {
                if (upCell.GetChipBonusType() != EBonusType.Bonus_None && upCell.GetChipBonusType() != EBonusType.Bonus_Rainbow) {
                    return true;
                }
            }
            var downCell = chessBoard.GetCell(cell.Pos.Down);
            if (downCell != null && downCell.CouldBeSwapTarget && !Cell.IsPreStraightCellBlockByWall(cell, downCell)) {
                if (downCell.GetChipBonusType() != EBonusType.Bonus_None && downCell.GetChipBonusType() != EBonusType.Bonus_Rainbow) {
                    return true;
                }
            }
            return false;
        }

        void UpdateRainbowView() {
            if (ChipOwner.Cell == null) {
                return;
            }
            // GetRainbowSelectChipId is only asked when a bonus neighbour exists, and the chipId
            // it returns picks the skin.
            if (HasSwapNeighborBonus() && (ChipOwner.Cell as Cell).GetRainbowSelectChipId(out var chipId)) {
                m_spine.AddLoadedCallBack(delegate (SpineInstance s) {
                    if (s.SpineAnimation != null) {
                        var effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance("vfx_bonus_color_change", EParticleType.Other, LayerMask.NameToLayer("ChessBoard"));
                        effect.SetParent(GameSingletonBase<Spawner>.Inst.Root);
                        effect.SetPostion(transform.position);
                        effect.SetRotation(Quaternion.identity);
                        // The particle cache gets the effect with a 2 second lifetime. The
                        // BoneFollower keeps it on the skeleton's root bone position without
                        // copying rotation, z, scale or flip.
                        MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 2f);
                        var bf = effect.rootTran.gameObject.AddComponent<BoneFollower>();
                        bf.followBoneRotation = false;
                        bf.followZPosition = false;
                        bf.followLocalScale = false;
                        bf.followSkeletonFlip = false;
                        bf.skeletonRenderer = s.SpineAnimation;
                        bf.SetBone("root");
                    }
                });
                SetSkin(PBChipsManager.GetInstance().GetChipData(chipId).grade_resource[0]);
            }
            else {
                SetSkin("chip_default");
            }
        }

        public override void OnStart() {
            base.OnStart();
            // The subscription re-evaluates the rainbow look each time the level enters its wait
            // state. The immediate call covers a chip that starts while the state machine is
            // already waiting, because the event will not fire again for that state.
            if (ChipOwner.Data.bonus_type == EBonusType.Bonus_Rainbow) {
                SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnWaitStateEnter += UpdateRainbowView;
                SetSkin("chip_default");
                if (SingletonDestroyOnLoad<FSMManager>.Inst.IsWaitState()) {
                    UpdateRainbowView();
                }
            }
        }

        public override void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect) {
            base.OnDestroyed(immediately, destroyType, collect);
            GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(this);
            // Without this removal, the level delegate would keep calling UpdateRainbowView on a
            // destroyed view. Removing a handler that was never added, as for non-rainbow bonuses,
            // has no effect.
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnWaitStateEnter -= UpdateRainbowView;
        }

        public override void OnSpawn() {
            var actionQueue = AccquireActionQueue(false, true);
            // Captured once so the spawn effect is placed at the spawn position.
            var parentPos = transform.position;
            HideChip();
            // The chip stays hidden for CellSpawnBonusDelayTime, then becomes visible with its
            // configured layer. The appear animation and the looping idle are queued after that.
            actionQueue.PushDelayAction(Match3Config.CellSpawnBonusDelayTime, delegate {
                ShowChip();
                SetLayer(Layer);
            });
            actionQueue.PushAnim("appear", false);
            actionQueue.PushAction(PlayIdleAnim);
            var effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.SpawnBonusEffect, EParticleType.ChipSwap, LayerMask.NameToLayer("ChessBoard"));
            effect.SetPostion(parentPos);
            effect.SetParent(GameSingletonBase<Spawner>.Inst.Root);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 1.3f, true);
            var effectQueue = AccquireActionQueue(false, false);
            // A separate queue does PushEmpty(1) before drawing the match lines, independent of
            // the appear sequence.
            effectQueue.PushEmpty(1);
            effectQueue.PushAction(delegate () {
                var ownter = ChipOwner as ChipBonus;
                //匹配生成的才show effect
                if(ownter.MatchGenerateSources != null) {
                    // Builds the bounding box of the bonus cell and all match sources, then draws
                    // a swap effect from the bonus cell to each edge that extends past it, along
                    // its row or column. For example, a bonus at (3,3) with sources (1,3), (2,3)
                    // and (3,5) draws lines to (1,3) and (3,5) only.
                    var minX = ownter.Cell.Pos.X;
                    var minY = ownter.Cell.Pos.Y;
                    var maxX = ownter.Cell.Pos.X;
                    var maxY = ownter.Cell.Pos.Y;
                    for (int i = 0; i < ownter.MatchGenerateSources.Length; i++) {
                        var p = ownter.MatchGenerateSources[i];
                        if (minX > p.X) {
                            minX = p.X;
                        }
                        if (minY > p.Y) {
                            minY = p.Y;
                        }
                        if (maxX < p.X) {
                            maxX = p.X;
                        }
                        if (maxY < p.Y) {
                            maxY = p.Y;
                        }
                    }
                    if (minX < ownter.Cell.Pos.X) {
                        SingletonDestroyOnLoad<SwapEffectController>.Inst.DoSwapEffect(ChipOwner.Cell.Pos,new Position(minX, ownter.Cell.Pos.Y));
                    }
                    if(minY < ownter.Cell.Pos.Y) {
                        SingletonDestroyOnLoad<SwapEffectController>.Inst.DoSwapEffect(ChipOwner.Cell.Pos, new Position(ownter.Cell.Pos.X,minY));
                    }
                    if(maxX > ownter.Cell.Pos.X) {
                        SingletonDestroyOnLoad<SwapEffectController>.Inst.DoSwapEffect(ChipOwner.Cell.Pos, new Position(maxX, ownter.Cell.Pos.Y));
                    }
                    if (maxY > ownter.Cell.Pos.Y) {
                        SingletonDestroyOnLoad<SwapEffectController>.Inst.DoSwapEffect(ChipOwner.Cell.Pos, new Position(ownter.Cell.Pos.X, maxY));
                    }
                }
            });
        }
    }
}
