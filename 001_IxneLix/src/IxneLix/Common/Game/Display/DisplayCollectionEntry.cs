/*
 * Collection entry marker. It hides while the camera moves and reappears afterwards only if its
 * cell is inside the camera's area. It ignores masks, and its position and rotation follow its
 * cell's gravity.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayCollectionEntry : DisplayChip
    {
        public override void OnStart()
        {
            base.OnStart();

            SetIgnoreMask(true);

            GameSingletonBase<CameraController>.GetInstance().OnBeginCameraMove += OnBeginCameraMove;
            GameSingletonBase<CameraController>.GetInstance().OnEndCameraMove += OnEndCameraMove;
            PlayIdleAnim();
        }

        protected override void OnDestroy()
        {
            // The camera singleton can already be gone at teardown, so unsubscribing is guarded.
            if (GameSingletonBase<CameraController>.GetInstance() != null)
            {
                GameSingletonBase<CameraController>.GetInstance().OnBeginCameraMove -= OnBeginCameraMove;
                GameSingletonBase<CameraController>.GetInstance().OnEndCameraMove -= OnEndCameraMove;
            }
            base.OnDestroy();
        }

        void OnBeginCameraMove()
        {
            HideChip();
        }

        void OnEndCameraMove()
        {
            if (GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Camera.ContainPos(ChipOwner.Cell.Pos))
                ShowChip();
        }

        public override void SetPosition(Vector3 pos)
        {
            // The base position is offset by the cell's gravity, and the spine is rotated to
            // match.
            MoveController.ImmediatelyMoveTo(GetPositionByGravity(pos, ChipOwner.Cell.Gravity));
            m_spine.SetRotation(GetRotationByGravity(ChipOwner.Cell.Gravity));
        }
    }
}
