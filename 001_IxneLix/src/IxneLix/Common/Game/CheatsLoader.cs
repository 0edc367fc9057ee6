using IxneLix.Common.Resource;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class CheatsLoader : MonoBehaviour
    {
        private GameObject _panel;
        /// <summary>
        /// Lazily created instance, shared by every caller of Inst.
        /// </summary>
        private static CheatsLoader _s_inst;

#region 初始化
        public static CheatsLoader Inst
        {
            get
            {
                if (_s_inst == null)
                {
                    GameObject go = new GameObject("CheatsLoader");
                    DontDestroyOnLoad(go);
                    _s_inst = go.AddComponent<CheatsLoader>();
                    // The loader starts inactive, so OnGUI stays silent until SetActive(true) is
                    // called.
                    go.SetActive(false);

                    // The panel arrives through a callback; when it does, it is given the loader's
                    // current active state, so a SetActive call made before loading finished still
                    // applies to it.
                    UIResMgr.GetInstance().LoadPanel("UICheatsPanel", (name, prefab) =>
                    {
                        if (prefab != null)
                        {
                            _s_inst._panel = prefab;
                            DontDestroyOnLoad(_s_inst._panel);
                            _s_inst._panel.SetActive(Inst.IsActive);
                        }
                    });
                }

                return _s_inst;
            }
        }
#endregion

        public bool IsActive
        {
            get
            {
                // Reports false before Inst has first been read.
                return _s_inst != null && _s_inst.gameObject.activeSelf;
            }
        }

        /// <summary>
        /// The panel may still be null while it loads; the load callback then syncs it.
        /// </summary>
        public void SetActive(bool active)
        {
            if (_panel != null)
            {
                _panel.SetActive(active);
            }

            // Toggles the shared instance's object, which is what starts or stops OnGUI.
            _s_inst.gameObject.SetActive(active);
        }

        private void Label(string str)
        {
            GUILayout.Label("<size=40><color=black>" + str + "</color></size>");
        }

        void OnGUI()
        {
            // The A/B test group is drawn in every scene; the match details below need a match
            // scene and a live LevelController.
            Label(string.Format("<color=red>{0}</color>", PlayerData.GetInstance().GetABTestGroup()));

            if (!SceneMgr.Instance.IsInMatchScene())
            {
                return;
            }

            if (LevelController.Inst == null)
            {
                return;
            }

            GUILayout.Space(120);
            using (new GUILayout.VerticalScope())
            {
                Label(FrameSchedule.Inst.FrameCount.ToString());
                Label(FSMManager.Inst.GameStateMachine.GetCurrentStateType().ToString());
                // The reshuffle button is offered only in the wait state, and a click moves the
                // state machine to Reshuffle.
                if (FSMManager.Inst.IsWaitState())
                {
                    GUILayout.Space(20);
                    if (GUILayout.Button("<size=40>重置期盘</size>", GUILayout.Width(200)))
                    {
                        FSMManager.Inst.GameStateMachine.Enter(GameStateMachine.eStateType.Reshuffle);
                    }
                }
            }
        }
    }
}
