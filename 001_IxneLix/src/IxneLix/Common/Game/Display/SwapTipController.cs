/*
 * Shows the tutorial's swap tips on the board: a frame drawn around the given cells
 * (DisplaySwapTipEffect), and the chips of the given cells rocking. Both stop when the player
 * swaps, or when a new tip replaces them.
 */
using System.Collections.Generic;
using DG.Tweening;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    /// <summary>
    /// Holds the current tip in two fields, the frame component in _frame and the rocking chip
    /// views in _rockingChips, so that HideFrame and StopAnimation can undo them. Each Show call
    /// clears its own kind of tip before drawing a new one. Setup subscribes to the cell swap
    /// event, and from then on any swap, whether it succeeds or fails, clears both. Setup must run
    /// before swaps can clear a tip.
    /// </summary>
    public class SwapTipController : GameSingletonBase<SwapTipController>
    {
        private const string FrameEffectName = "vfx_swap_tips_frame";
        private const string RotateTweenId = "swapTip";

        private DisplaySwapTipEffect _frame;
        /// <summary>
        /// Filled by ShowTutorialAnimation and emptied by StopAnimation, so each view is reset once
        /// per tip.
        /// </summary>
        private List<DisplayChip> _rockingChips = new List<DisplayChip>();

        public override void Setup()
        {
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipSwap += OnCellChipSwap;
        }

        public void ShowTutorialFrameEffect(Position[] cellPoss)
        {
            HideFrame();
            // The effect's particles are parented to the spawner root. A separate GameObject
            // carries the DisplaySwapTipEffect that holds the effect and the cell positions.
            ParticleInstance effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(FrameEffectName, EParticleType.Other, GameSingletonBase<Spawner>.Inst.Layer_ChessBoard);
            effect.SetParent(GameSingletonBase<Spawner>.Inst.Root);
            GameObject obj = new GameObject("SwapTipFrame");
            obj.transform.SetParent(GameSingletonBase<Spawner>.Inst.Root, false);
            _frame = obj.AddComponent<DisplaySwapTipEffect>();
            _frame.Effect = effect;
            _frame.CellPoss = cellPoss;
        }

        public void ShowTutorialAnimation(Position[] cellPoss)
        {
            StopAnimation();
            ChessBoard board = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            for (int i = 0; i < cellPoss.Length; i++)
            {
                Cell cell = board.GetCell(cellPoss[i]);
                // Positions that have no cell are skipped, so the remaining cells still rock.
                if (cell == null)
                {
                    continue;
                }
                ICellChip[] chips = cell.CouldSwapChips;
                for (int j = 0; j < chips.Length; j++)
                {
                    DisplayChip view = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips[j]);
                    if (view != null)
                    {
                        view.PlayRotateSwapTipAnim();
                        _rockingChips.Add(view);
                    }
                }
            }
        }

        private void OnCellChipSwap(ICell cell1, ICell cell2, bool isSuccess, int beginFrame, int animFrame, bool isSwapBlocked, bool isForceSwap)
        {
            HideFrame();
            StopAnimation();
        }

        private void HideFrame()
        {
            if (_frame == null)
            {
                return;
            }
            // The effect goes back to the particle cache before its holder is destroyed. Clearing
            // _frame makes a second call return early.
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_frame.Effect);
            Destroy(_frame.gameObject);
            _frame = null;
        }

        private void StopAnimation()
        {
            // Kills every tween under this id at once, before each chip's rotation is put back to
            // identity.
            DOTween.Kill(RotateTweenId);
            for (int i = 0; i < _rockingChips.Count; i++)
            {
                // Views destroyed by Unity since the tip started compare equal to null and are
                // skipped.
                if (_rockingChips[i] != null)
                {
                    _rockingChips[i].transform.localRotation = Quaternion.identity;
                    _rockingChips[i].StopSwapTipAnim();
                }
            }
            _rockingChips.Clear();
        }
    }
}
