/*
 * Loads, caches, shows and hides the editor's UI panels. Panels are prefabs loaded by name from
 * UI_path, then instantiated, initialized and kept in one of two dictionaries: the main and mask
 * panels in static_ui, every other panel in totla_ui. Showing a panel also toggles the grid
 * overlay through ShowGridPanel, and CoroutineShowUI returns the panel's wait instructor for a
 * coroutine to yield on. InitUIManager must run first: it finds the canvas root, opens the two
 * static panels and subscribes to editor state changes, which hide or restore the other panels.
 */
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorUIMgr : SingletonBase<EditorUIMgr>
    {
        public GameObject ui_root;
        public Transform Canvas_0;
        public Transform Canvas_1;
        public Transform Canvas_2;

        private string UI_path = "EditorUI/Panel/";
        /// <summary>
        /// Panel caches keyed by panel name; only panels in totla_ui are touched by HideUI,
        /// HasShowPanel and state changes.
        /// </summary>
        private Dictionary<string, UIBase> totla_ui = new Dictionary<string, UIBase>();
        private Dictionary<string, UIBase> static_ui = new Dictionary<string, UIBase>();

        public bool _showGrid = true;

        public void InitUIManager()
        {
            ui_root = GameObject.Find("Canvas_Editor");
            if (ui_root == null)
                Debug.LogError("ui root not find");

            Canvas_0 = ui_root.transform.Find("Canvas0");
            Canvas_1 = ui_root.transform.Find("Canvas1");
            Canvas_2 = ui_root.transform.Find("Canvas2");

            var grid_panel = EditorLoader.Load(string.Format("{0}{1}", UI_path, "Editor_Mask_Panel")) as GameObject;

            ShowUI("EditorMainPanel");
            ShowUI("Editor_Mask_Panel");

            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int) EClientEvent.EDITOR_STATE_CHANGE,
                OnEditorStateChanged);
        }

        /// <summary>
        /// Returns the cached main panel and reloads it if its Unity object was destroyed, since a
        /// destroyed UIBase compares equal to null. Returns null if the main panel was never shown.
        /// </summary>
        public UIBase GetEditorCanvasRoot()
        {
            UIBase v_ui = null;
            if (static_ui.TryGetValue("EditorMainPanel", out v_ui))
            {
                if (v_ui == null)
                    v_ui = ShowUI("EditorMainPanel");
                return v_ui;
            }

            return null;
        }

        private void Update()
        {
        }

        #region UI管理

        public UIBase ShowUI(string ui_name)
        {
            UIBase p_UI_Base = null;

            Dictionary<string, UIBase> t_Dic;
            // The two static panel names go to static_ui, so HideUI and state changes never affect
            // them.
            if (ui_name == "EditorMainPanel" || ui_name == "Editor_Mask_Panel")
                t_Dic = static_ui;
            else
                t_Dic = totla_ui;

            // A cached entry that is null, e.g. after its object was destroyed, falls through to a
            // fresh load, and that entry is replaced below.
            if (t_Dic.ContainsKey(ui_name) && t_Dic[ui_name] != null)
            {
                (t_Dic[ui_name]).gameObject.SetActive(true);
                p_UI_Base = t_Dic[ui_name];
            }
            else
            {
                GameObject p_res = EditorLoader.Load(string.Format("{0}{1}", UI_path, ui_name)) as GameObject;
                if (p_res == null)
                {
                    Debug.LogError(string.Format("the{0} editor ui not find,check your config plase!", ui_name));
                    return null;
                }

                GameObject p_ui_object = Object.Instantiate(p_res);
                // The clone takes the panel's name, which OnEditorStateChanged matches against to
                // skip LevelListPanel.
                p_ui_object.name = ui_name;
                p_ui_object.SetActive(true);

                p_UI_Base = p_ui_object.GetComponent<UIBase>();
                // Init runs once for each new instance; reusing a cached panel only activates it
                // again.
                p_UI_Base.Init();

                if (t_Dic.ContainsKey(ui_name))
                    t_Dic[ui_name] = p_UI_Base;
                else t_Dic.Add(ui_name, p_UI_Base);
            }

            if (!ui_name.Equals("EditorMainPanel") || !ui_name.Equals("Editor_Mask_Panel"))
                ShowGridPanel(true);

            return p_UI_Base;
        }

        /// <summary>
        /// Unlike ShowUI, this always uses totla_ui, turns the grid off, and returns the panel's
        /// WaitInstructor for the caller to wait on.
        /// </summary>
        public UIWaitInstructor CoroutineShowUI(string ui_name)
        {
            UIWaitInstructor t_Wait = null;
            if (totla_ui.ContainsKey(ui_name))
            {
                (totla_ui[ui_name]).gameObject.SetActive(true);
                t_Wait = totla_ui[ui_name].WaitInstructor;
            }
            else
            {
                GameObject p_res = EditorLoader.Load(string.Format("{0}{1}", UI_path, ui_name)) as GameObject;

                GameObject p_ui_object = Object.Instantiate(p_res);
                p_ui_object.name = ui_name;
                p_ui_object.SetActive(true);

                UIBase p_UI_Base = p_ui_object.GetComponent<UIBase>();
                p_UI_Base.Init();

                totla_ui.Add(ui_name, p_UI_Base);
                t_Wait = p_UI_Base.WaitInstructor;
            }

            ShowGridPanel(false);
            return t_Wait;
        }

        public void HideUI(string ui_name, bool is_hide = false, bool is_second = false)
        {
            // Unless is_second is set, the grid is turned back on, even when ui_name is not
            // cached.
            if(!is_second)
                ShowGridPanel(true);

            if (totla_ui.ContainsKey(ui_name))
            {
                // With is_hide the panel stays cached but inactive. Otherwise it is destroyed and
                // dropped from the cache, so the next ShowUI reloads and initializes it again. In
                // both cases a pending wait instructor stops waiting and is detached.
                if (is_hide)
                {
                    GameObject target = totla_ui[ui_name].gameObject;
                    target.SetActive(false);
                    UIBase baseUi = target.GetComponent<UIBase>();
                    if (baseUi != null && baseUi._waitInstructor != null)
                    {
                        baseUi._waitInstructor._keepWaiting = false;
                        baseUi._waitInstructor = null;
                    }
                }
                else
                {
                    GameObject target = totla_ui[ui_name].gameObject;
                    UIBase baseUi = target.GetComponent<UIBase>();
                    if (baseUi != null && baseUi._waitInstructor != null)
                    {
                        baseUi._waitInstructor._keepWaiting = false;
                        baseUi._waitInstructor = null;
                    }

                    Object.DestroyImmediate(target);
                    totla_ui.Remove(ui_name);
                }
            }
        }

        #endregion

        #region UI操作相关

        /// <summary>
        /// Also sets EditorDrawUtils.Enabled, so the grid flag and the drawing switch always change
        /// together.
        /// </summary>
        public void ShowGridPanel(bool is_show)
        {
            _showGrid = is_show;
            EditorDrawUtils.Enabled = _showGrid;
        }

        //是否有显示的panel
        public bool HasShowPanel()
        {
            // Only totla_ui is checked, so the main and mask panels don't count.
            foreach (KeyValuePair<string, UIBase> ui in totla_ui)
            {
                if (ui.Value.gameObject.activeSelf)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region 开关效果

        public void ShowTip(string content, bool is_second = true)
        {
            ShowUI("UITipPanel");
            // The cast requires the UITipPanel prefab's UIBase to be an EditorTipPanel.
            EditorTipPanel tipPanel = (EditorTipPanel)totla_ui["UITipPanel"];
            tipPanel.SetTipContent(content, is_second);
        }

        public void ShowTip(string content, int evet_id, ESaveType P_SaveType, bool is_second = true)
        {
            ShowUI("UITipPanel");
            EditorTipPanel tipPanel = (EditorTipPanel)totla_ui["UITipPanel"];
            tipPanel.SetTipContent(content, evet_id, P_SaveType, is_second);
        }

        /// <summary>
        /// On choose_cell, every cached non-static panel is hidden. Any other state shows them all
        /// again except LevelListPanel, whose visibility is left as it is.
        /// </summary>
        private void OnEditorStateChanged(ClientEvent eve)
        {
            EditorStateType cur_editor_state = SingletonBase<EditorStateMgr>.GetInstance().GetCurrentStateType();
            EditorStateType pre_editor_state = SingletonBase<EditorStateMgr>.GetInstance().GetPreStateType();
            // Nothing to toggle when no non-static panel has been opened.
            if (totla_ui == null || totla_ui.Count <= 0)
            {
                return;
            }

            if (cur_editor_state == EditorStateType.choose_cell)
            {
                foreach (KeyValuePair<string, UIBase> ui in totla_ui)
                {
                    ui.Value.gameObject.SetActive(false);
                }
            }
            else
            {
                foreach (KeyValuePair<string, UIBase> ui in totla_ui)
                {
                    if (ui.Value.name.Equals("LevelListPanel"))
                    {
                        continue;
                    }

                    ui.Value.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Uses activeInHierarchy, so a panel that is active itself but sits under an inactive
        /// parent reports false.
        /// </summary>
        public bool IsPanelShow(string ui_name)
        {
            Dictionary<string, UIBase> t_Dic;
            if (ui_name == "EditorMainPanel" || ui_name == "Editor_Mask_Panel")
                t_Dic = static_ui;
            else
                t_Dic = totla_ui;

            if (t_Dic.ContainsKey(ui_name) && t_Dic[ui_name] != null)
                return t_Dic[ui_name].gameObject.activeInHierarchy;

            return false;
        }
        #endregion 
    }
}
