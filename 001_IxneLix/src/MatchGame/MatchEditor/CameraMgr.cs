/*
 * Keeps the editor's list of CameraInfo objects and at most one selected camera. Initialize must
 * run first, since it creates the list and finds the cameras panel. A camera's index is its
 * position in the list, and deletion re-sorts and renumbers the rest so the indices run from 0 to
 * count minus one. CameraInfo's pointer handlers call SelectCamera and DeleteCamera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MatchGame.MatchEditor
{
    public class CameraMgr : SingletonBase<CameraMgr>, IEditorManagerBase
    {
        /// <summary>
        /// Falls back to searching Canvas_Editor by name when Initialize has not set the panel.
        /// </summary>
        public Transform cameraPanel
        {
            get
            {
                if (camera_Panel == null)
                {
                    var canvas = GameObject.Find("Canvas_Editor");
                    camera_Panel = canvas.transform.Find("root/chessboard/cameras").transform;
                }
                return camera_Panel;
            }
        }
        private List<CameraInfo> _camera_Info;
        
        public CameraInfo currentCamera;
        private Transform camera_Panel;

        /// <summary>
        /// A camera placed by the user replaces the current selection and becomes selected itself.
        /// </summary>
        public void AddNewCamera(int pX, int pY)
        {
            UnSelect();
            currentCamera = new CameraInfo(pX, pY);
            currentCamera.OnSelect();
            _camera_Info.Add(currentCamera);
            currentCamera.CameraIndex = _camera_Info.Count - 1;
        }

        /// <summary>
        /// Builds a camera from stored bounds; for example, maxX 8, maxY 6, minX 0, minY 0 gives
        /// corners (0,6) and (8,0). The camera is added unselected and leaves currentCamera
        /// unchanged.
        /// </summary>
        public void AddNewCamera(int maxX, int maxY, int minX, int minY)
        {
            Vector2 leftpos = new Vector2(minX,maxY);
            Vector2 rightpos = new Vector2(maxX, minY);
            CameraInfo cam = new CameraInfo(leftpos, rightpos);
            cam.UnSelect();
            _camera_Info.Add(cam);
            cam.CameraIndex = _camera_Info.Count - 1;
        }

        public void UnSelect()
        {
            if (currentCamera == null)
            {
                return;
            }
            currentCamera.UnSelect();
            currentCamera = null;
        }

        public void SelectCamera(CameraInfo cam)
        {
            if (currentCamera == cam)
            {
                return;
            }
            if (currentCamera == null )
            {
                currentCamera = cam;
                currentCamera.OnSelect();
                return;
            }
            currentCamera.UnSelect();    
            cam.OnSelect();     
            currentCamera = cam;
        }

        /// <summary>
        /// Removes and destroys the camera only when it is the current selection; in every case,
        /// the remaining indices are renumbered.
        /// </summary>
        public void DeleteCamera(CameraInfo cam)
        {
            if (currentCamera == cam)
            {
                currentCamera.UnSelect();
                _camera_Info.Remove(currentCamera);
                currentCamera = null;
                Object.Destroy(cam.cameraObj);                
            }
            UpdateCameraIndex();        
        }

        private void UpdateCameraIndex()
        {
            if (_camera_Info.Count < 0)
            {
                return;
            }
            _camera_Info.Sort();
            for (var i = 0; i < _camera_Info.Count; i++)
            {
                _camera_Info[i].CameraIndex = i;
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when there are no cameras.
        /// </summary>
        public List<CameraInfo> GetAllCamera()
        {
            if (_camera_Info != null && _camera_Info.Count > 0)
            {
                return _camera_Info;
            }
            return null;
        }

        /// <summary>
        /// Destroys each camera's object; the list itself is then emptied and kept.
        /// </summary>
        public void Clear()
        {
            currentCamera = null;
            if (_camera_Info != null)
            {
                foreach (var cam in _camera_Info)
                {
                    Object.Destroy(cam.cameraObj);
                }
            }

            _camera_Info.Clear();
        }

        public void Initialize()
        {
            _camera_Info = new List<CameraInfo>();
            UIBase cb = SingletonBase<EditorUIMgr>.GetInstance().GetEditorCanvasRoot();
          camera_Panel= cb.transform.Find("ChessBoardPanel/root/chessboard/cameras").transform;
        }

        public void Update()
        {

        }

        public void LoadDefault()
        {
        }
    }
}
