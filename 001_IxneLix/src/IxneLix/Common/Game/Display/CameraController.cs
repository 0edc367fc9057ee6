/*
 * Moves the scene camera between a level's camera setups and animates the shader-global
 * "_GlobalMask" vector along with each move. Setup caches the camera, opens the mask to a ±10000
 * box and subscribes OnMoveCamera to the level logic's move event, so it must run before any call
 * that touches _Camera. OnMoveCamera tweens to one camera. Preview jumps to the last camera in a
 * list and tours back to the first. Both raise OnBeginCameraMove before tweening and
 * OnEndCameraMove when done.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using IxneLix.SceneResLoad;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
public partial class CameraController : GameSingletonBase<CameraController> {

    private Camera _Camera;
    /// <summary>
    /// Holds the target mask of the latest move and is set as soon as the move starts, so the next
    /// move tweens from it and not from an in-between value.
    /// </summary>
    public Vector4 _GlobalMask;

    public override void Setup()
    {
        _Camera = CameraMgr.GetInstance().Camera;
        _GlobalMask = new Vector4(-10000, -10000, 10000, 10000);
        Shader.SetGlobalVector("_GlobalMask", _GlobalMask);

        SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnMoveCamera += OnMoveCamera;
    }

    public event System.Action OnBeginCameraMove;
    public event System.Action OnEndCameraMove;

    public void HideCamera()
    {
        _Camera.cullingMask = 0;
    }

    public void ShowCamera()
    {
        // Renders only the chessboard layer; a layer index of 8 gives a culling mask of 256.
        _Camera.cullingMask = 1 << Spawner.Inst.Layer_ChessBoard;
    }

    void OnMoveCamera(int cameraIndex, int animFrame)
    {
        var l = GameSingletonBase<LevelController>.Inst.Level;
        var camera = l.Cameras[cameraIndex];

        float animTime = FrameSchedule.Inst.FrameToTime(animFrame);
        Vector4 toMask;
        _Camera.transform.DOMove(GetCameraPos(camera, out toMask), animTime, false);

        // Captured before _GlobalMask is overwritten below, so the mask tween starts from the
        // previous target.
        var fromMask = _GlobalMask;
        if (null != OnBeginCameraMove)
        {
            OnBeginCameraMove();
        }
        // The getter returns the captured start value and the setter writes only the shader
        // global, so the _GlobalMask field itself is never tweened.
        var tween = DOTween.To(() => { return fromMask; }, v => { Shader.SetGlobalVector("_GlobalMask", v); }, toMask, animTime);
        tween.onComplete += 
            () => 
            {
                if (null != OnEndCameraMove)
                {
                    OnEndCameraMove();
                }
            };
        _GlobalMask = toMask;
    }

    public void Preview(List<MatchCamera> cameras, System.Action cb)
    {
        var seq1 = DOTween.Sequence();
        var seq2 = DOTween.Sequence();

        // An empty list fails on index -1 here; with one camera the loop below does not run.
        var toPos = GetCameraPos(cameras[cameras.Count - 1], out _GlobalMask);
        _Camera.transform.position = toPos;
        Shader.SetGlobalVector("_GlobalMask", _GlobalMask);

        for (int i = cameras.Count - 2; i >= 0; i--)
        {
            var fromMask = _GlobalMask;
            var camera = cameras[i];
            var nextMask = new Vector4();
            var pos = GetCameraPos(camera, out nextMask);
            float disp = Vector3.Distance(toPos, pos);
            // Duration scales with distance, so a 25-unit step takes 2.5 seconds.
            float time = disp / 10;
            seq1.Append(_Camera.transform.DOMove(pos, time, false));
            seq2.Append(DOTween.To(() => { return fromMask; }, v => { Shader.SetGlobalVector("_GlobalMask", v); }, nextMask, time));
            _GlobalMask = nextMask;
            toPos = pos;
        }

        if (null != OnBeginCameraMove)
        {
            OnBeginCameraMove();
        }

        // Only the move sequence carries the callback; seq2 runs alongside with the same step
        // durations, so both end together.
        seq1.AppendCallback(() => 
        {
            cb();
            if (null != OnEndCameraMove)
            {
                OnEndCameraMove();
            }
        });
    }
}
}
