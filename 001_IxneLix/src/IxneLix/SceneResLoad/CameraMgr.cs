/*
 * The game's main camera (the board camera in the level scene, the home camera at home), found
 * again after each scene load. Storyline nodes place it or move it over time, and switch the
 * player's camera movement (the home camera's CameraMovement input) off while they run and on
 * again at their end.
 */
using DG.Tweening;
using UnityEngine;

namespace IxneLix.SceneResLoad
{
    public class CameraMgr : SingletonBase<CameraMgr>
    {
        private Camera _camera;

        public Camera Camera
        {
            get
            {
                if (_camera == null)
                {
                    _camera = Camera.main;
                }
                return _camera;
            }
        }

        public void DisableCameraMovement()
        {
            CameraMovement movement = Camera != null ? Camera.GetComponent<CameraMovement>() : null;
            if (movement != null)
            {
                movement.DisableInput();
            }
        }

        public void EnableCameraMovement()
        {
            CameraMovement movement = Camera != null ? Camera.GetComponent<CameraMovement>() : null;
            if (movement != null)
            {
                movement.EnableInput();
            }
        }

        public void SetCamera(Vector3 position, Vector3 eulerAngles, bool isLocal)
        {
            Transform t = Camera.transform;
            t.DOKill(false);
            if (isLocal)
            {
                t.localPosition = position;
                t.localEulerAngles = eulerAngles;
            }
            else
            {
                t.position = position;
                t.eulerAngles = eulerAngles;
            }
        }

        public void RunCameraAnim(Vector3 position, Vector3 eulerAngles, float time, bool isLocal)
        {
            Transform t = Camera.transform;
            t.DOKill(false);
            if (isLocal)
            {
                Vector3 fromAngles = t.localEulerAngles;
                t.DOLocalMove(position, time);
                DOTween.To(() => 0f, k => t.localEulerAngles = Vector3.Lerp(fromAngles, eulerAngles, k), 1f, time).SetTarget(t);
            }
            else
            {
                t.DOMove(position, time);
                t.DORotate(eulerAngles, time);
            }
        }
    }
}
