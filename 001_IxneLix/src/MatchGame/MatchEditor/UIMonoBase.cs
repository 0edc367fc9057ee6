/*
 * Base for editor panels: Init attaches the panel to one of three editor canvases and stretches it
 * to its parent, and WaitInstructor hands out a yield instruction that waits until its
 * _keepWaiting is cleared. Folders exposes two level folder paths.
 */
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class UIWaitInstructor : CustomYieldInstruction
    {
        public bool _keepWaiting;
        public override bool keepWaiting => _keepWaiting;
    }

    public class UIBase : MonoBehaviour
    {
        public UIWaitInstructor _waitInstructor;
        /// <summary>
        /// Each read creates a fresh instruction with _keepWaiting true and replaces
        /// _waitInstructor, so only the latest one can be reached through the field to end a wait.
        /// </summary>
        public UIWaitInstructor WaitInstructor
        {
            get
            {
                _waitInstructor = new UIWaitInstructor();
                _waitInstructor._keepWaiting = true;
                return _waitInstructor;
            }
        }
        private static string _s_levelsFolder = "/levels/st/";
        private static string _s_levelsABTestFolder = "/levels/ab_test/";
        private string[] _folders = new string[] { _s_levelsFolder,_s_levelsABTestFolder};
        public string[] Folders
        {
            get { return _folders; }
        }
        public void Init()
        {
            RectTransform rect =  GetComponent<RectTransform>();

            // Builds the UI manager on first use so the canvases exist before parenting.
            if (EditorUIMgr.GetInstance().ui_root == null)
            {
                EditorUIMgr.GetInstance().InitUIManager();
            }
            
            // The layer comes from EditorGUIConfig keyed by the GameObject's name; a name without
            // an entry goes to Canvas_0.
            if (EditorGUIConfig.GetInstance().UILayerInfo.ContainsKey(name))
            {
                switch (EditorGUIConfig.GetInstance().UILayerInfo[name])
                {
                    case GUIShowLayer.Canvas0:
                        rect.SetParent(EditorUIMgr.GetInstance().Canvas_0);
                        break;
                    case GUIShowLayer.Canvas1:
                        rect.SetParent(EditorUIMgr.GetInstance().Canvas_1);
                        break;
                    case GUIShowLayer.Canvas2:
                        rect.SetParent(EditorUIMgr.GetInstance().Canvas_2);
                        break;
                }   
            }
            else
            {
                rect.SetParent(EditorUIMgr.GetInstance().Canvas_0);

            }

           

            rect.localPosition = Vector3.zero;
            rect.localScale = Vector3.one;
            rect.localRotation = Quaternion.identity;
            // Zero offsets put the rect's edges exactly on its anchors.
            rect.offsetMax = Vector2.zero;
            rect.offsetMin = Vector2.zero;
        }

        void Update()
        {
            
        }
    }
}
