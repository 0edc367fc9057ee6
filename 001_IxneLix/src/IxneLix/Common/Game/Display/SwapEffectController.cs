/*
 * Shows a swap on the board. After a successful swap the logic has already exchanged the chips, so
 * each view slides from the other cell into its new cell; the chip the player moved (now in
 * cell2) grows and draws above the other while it travels. A failed swap slides both views to the
 * other cell and back. The swap effect (Match3Config.SwapEffect) is a shine stretched from one
 * cell to another, also used when a bonus gathers the chips it was made of.
 */
using DG.Tweening;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class SwapEffectController : SingletonDestroyOnLoad<SwapEffectController>
    {
        private const int SwapLayer = 100;
        private const float SwapEffectDuration = 1f;

        public void DoSwapSuccessEffect(ICell cell1, ICell cell2, bool isForceSwap, int beginFrame, int animFrame)
        {
            MoveChips(cell1, cell2, animFrame, false, Match3Config.SwapChipScale2, 0);
            MoveChips(cell2, cell1, animFrame, false, isForceSwap ? Match3Config.SwapChipScale2 : Match3Config.SwapChipScale1, SwapLayer);
        }

        public void DoSwapFailEffect(ICell cell1, ICell cell2, bool isForceSwap, int beginFrame, int animFrame)
        {
            MoveChips(cell1, cell2, animFrame, true, isForceSwap ? Match3Config.SwapChipScale2 : Match3Config.SwapChipScale1, SwapLayer);
            MoveChips(cell2, cell1, animFrame, true, Match3Config.SwapChipScale2, 0);
        }

        public void DoSwapBackEffect(ICell cell1, ICell cell2)
        {
            DoSwapEffect(cell1.Pos, cell2.Pos);
        }

        public void DoSwapEffect(Position from, Position to)
        {
            LevelDisplayController display = GameSingletonBase<LevelDisplayController>.Inst;
            Vector3 fromPos = display.GetPos(from);
            Vector3 toPos = display.GetPos(to);
            Vector3 dir = toPos - fromPos;
            ParticleInstance effect = LevelDisplayController.ShowEffect(Match3Config.SwapEffect, fromPos, SwapEffectDuration);
            effect.SetRotation(Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg));
            effect.AddLoadedCallBack(delegate (ParticleInstance p)
            {
                EffectSwapLength length = p.rootTran.GetComponentInChildren<EffectSwapLength>();
                if (length != null)
                {
                    length.SetLengthScale(dir.magnitude / display.CellSize);
                }
            });
        }

        /// <summary>
        /// Moves the views of the chips that sit in cell (after a success) or that must visit
        /// other (after a failure); scale and layerBump set them apart while they travel.
        /// </summary>
        private void MoveChips(ICell cell, ICell other, int animFrame, bool goAndBack, float scale, int layerBump)
        {
            LevelDisplayController display = GameSingletonBase<LevelDisplayController>.Inst;
            Vector3 cellPos = display.GetPos(cell);
            Vector3 otherPos = display.GetPos(other);
            float time = GameSingletonBase<FrameSchedule>.Inst.FrameToTime(animFrame);
            ICellChip[] chips = cell.CouldSwapChips;
            for (int i = 0; i < chips.Length; i++)
            {
                DisplayChip view = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips[i]);
                if (view == null)
                {
                    continue;
                }
                DisplayObjectActionQueue queue = view.AccquireActionQueue(true, false);
                if (goAndBack)
                {
                    queue.RunMoveImmediately(cellPos);
                    queue.PushMove(animFrame / 2, otherPos);
                    queue.PushMove(animFrame - animFrame / 2, cellPos);
                }
                else
                {
                    queue.RunMoveImmediately(otherPos);
                    queue.PushMove(animFrame, cellPos);
                }
                if (layerBump != 0)
                {
                    view.SetLayer(view.Layer + layerBump);
                    queue.PushAction(delegate ()
                    {
                        view.SetLayer(view.Layer);
                    });
                }
                if (scale != 1f)
                {
                    view.transform.DOScale(scale, time / 2).SetLoops(2, LoopType.Yoyo);
                }
            }
        }
    }
}
