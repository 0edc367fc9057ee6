/*
 * Where the board camera stands for one camera area of a multi-screen level, and the mask (the
 * world rectangle xMin, yMin, xMax, yMax of the area's cells) that hides the chips outside it.
 * The level's first area is centred on the board root (LevelDisplayController.OnLevelSetup), so
 * the camera moves from the place it was set up at by the offset of the area's centre from the root.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public partial class CameraController
    {
        private Vector3? _SetupCameraPos;

        private Vector3 GetCameraPos(MatchCamera camera, out Vector4 mask)
        {
            if (_SetupCameraPos == null)
            {
                _SetupCameraPos = _Camera.transform.position;
            }
            LevelDisplayController display = GameSingletonBase<LevelDisplayController>.Inst;
            Vector3 min = display.GetPos(camera.MinPos);
            Vector3 max = display.GetPos(camera.MaxPos);
            float half = display.CellSize / 2f;
            mask = new Vector4(min.x - half, min.y - half, max.x + half, max.y + half);
            Vector3 offset = (min + max) / 2f - display.RootPos;
            offset.z = 0;
            return _SetupCameraPos.Value + offset;
        }
    }
}
