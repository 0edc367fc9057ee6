/*
 * Drives a timeline record that is looked up by timelineId when the component wakes. Play passes
 * the record's show_characters list on and opens each UI listed in open_ui. Stop closes each UI in
 * close_ui and then switches off the active cameras under this object.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.UI;

namespace PixelCrushers.DialogueSystem
{
    /// <summary>
    /// 时间线控制器
    /// </summary>
    public class TimelineCtrl : MonoBehaviour
    {
        /// <summary>
        /// 时间线Id
        /// </summary>
        public string timelineId;
        private PBTimeline _timeline;

        private void Awake()
        {
            // timelineId must already hold its inspector value at Awake. A missing record leaves
            // _timeline null, so Play does nothing and Stop only switches cameras off.
            _timeline = SingletonBase<PBTimelinesMgr>.GetInstance().Get(timelineId);
        }

        //播放时间线
        public void Play()
        {
            if (_timeline != null)
            {
                ShowCharacters(_timeline.show_characters);
                OpenUI(_timeline.open_ui);
            }
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public void Stop()
        {
            if (_timeline != null)
            {
                CloseUI(_timeline.close_ui);
            }
            CloseCamera();
        }

        private void ShowCharacters(List<int> show_characters)
        {
            if (show_characters.Count == 0)
            {
                return;
            }
        }

        private void OpenUI(List<string> names)
        {
            foreach (string name in names)
            {
                UIManager.Instance.OpenUI(name);
            }
        }

        private void CloseUI(List<string> names)
        {
            foreach (string name in names)
            {
                UIManager.Instance.CloseUI(name);
            }
        }

        private void CloseCamera()
        {
            // GetComponentsInChildren includes this object's own camera and by default skips
            // inactive ones, so cameras that are already off are not touched.
            Camera[] cameras = this.GetComponentsInChildren<Camera>();
            if (cameras != null)
            {
                foreach (Camera camera in cameras)
                {
                    if (camera != null)
                    {
                        camera.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
