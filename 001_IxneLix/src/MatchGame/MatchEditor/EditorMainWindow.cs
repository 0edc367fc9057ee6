/*
 * Boots the match editor scene and drives its managers. Awake starts the framework and wires the
 * UI camera. It sets the play state to editor and, behind a static flag that OnDestroy resets,
 * initializes several editor singletons and then four per-frame managers. Start polls once a
 * second until chip resources have loaded, then loads the last edited level. A second poll feeds
 * board values into global shader properties, and a coroutine waits for the Lua game manager
 * before loading the level list. Update ticks the managers every frame, and ShowTip and HideTip
 * place the tooltip.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorMainWindow : MonoBehaviour
    {
        /// <summary>
        /// Static, so it outlives a window instance; OnDestroy resets it so the next window runs
        /// the init again.
        /// </summary>
        static  bool s_Inited = false;
        public   static EditorMainWindow Inst = null;
        /// <summary>
        /// Static, so the list persists across window instances; it is cleared before refilling so
        /// a second init does not add each manager twice.
        /// </summary>
        static List<IEditorManagerBase> _managers = new List<IEditorManagerBase>();

        public RectTransform TipObj;
        public Text TipText;

        public static EditorMainWindow GetInstance()
        {
            return Inst;
        }

        void Awake()
        {
            // The framework (config, Lua) starts first: the editor reads config while it wakes.
            AppFacade.Instance.StartUp();
            SingletonBase<DisplayResolution.GameViewUtils>.GetInstance().UI_Camera= GameObject.Find("Main Camera").GetComponent<Camera>();
            Inst = this;
            SingletonBase<GlobalProfileData>.GetInstance().GameState = GlobalProfileData.PlayState.E_Editor;
            if (!s_Inited)
            {
                s_Inited = true;

                SingletonBase<EditorChipResourceMgr>.GetInstance().Init();

                SingletonBase<EditorUIMgr>.GetInstance().InitUIManager();

                SingletonBase<EditorLevelDataMgr>.GetInstance().Init();
         
                SingletonBase<EditorBrithPointMgr>.GetInstance().Init();

                SingletonBase<EditorRandomChipManager>.GetInstance().Init();

                SingletonBase<EventCount>.GetInstance().Init();

                _managers.Clear();
                _managers.Add(SingletonBase<EditorChipEventManager>.GetInstance());
                _managers.Add(SingletonBase<EditorLocalizationManager>.GetInstance());
                _managers.Add(SingletonBase<EditorOperationManager>.GetInstance());
                _managers.Add(SingletonBase<CameraMgr>.GetInstance());

                // Managers run Initialize and then LoadDefault one after another, in the order
                // they were added.
                for (var i = 0; i < _managers.Count; i++)
                {
                    _managers[i].Initialize();
                    _managers[i].LoadDefault();
                }
            }

            // Runs on every Awake, outside the init guard, so each new window finds the tooltip
            // under the current UI root.
            TipObj = ((EditorUIMainPanel)SingletonBase<EditorUIMgr>.GetInstance().GetEditorCanvasRoot()).m_tip_obj;
            TipText = TipObj.Find("Text").GetComponent<Text>();
        }

        private void OnDestroy()
        {
            s_Inited = false;
            SingletonBase<EditorLevelDataMgr>.GetInstance().Clear();
            MonoBehaviourSingle<IxneLix.Common.SpineManager>.GetInstance().ClearAll();
            MonoBehaviourSingle<IxneLix.Common.Resource.SpineResMgr>.GetInstance().ClearAllUseless();
        }

        void LoadLevel()
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadLastEditorLevel();
        }

        void Start()
        {
            // Both checks run from the first frame and repeat every second; CheckResFinish cancels
            // itself once resources are loaded, so LoadLevel runs once.
            InvokeRepeating("CheckResFinish", 0.0f, 1.0f);
            InvokeRepeating("CheakResolution", 0.0f, 1.0f);
            StartCoroutine(InitLevels());

        }

        // The level list, as the client's Main loads it once the Lua layer runs: the level scene reads it.
        System.Collections.IEnumerator InitLevels()
        {
            // Polls once per frame until the Lua game manager reports that it has initialized.
            while (!LuaFramework.GameManager.initialize)
            {
                yield return null;
            }
            SingletonBase<IxneLix.Common.Game.LevelManager>.GetInstance().Init();
        }

        void CheckResFinish()
        {
            if (SingletonBase<EditorChipResourceMgr>.GetInstance().CheckResLoadFinish())
            {
                CancelInvoke("CheckResFinish");

                LoadLevel();
            }
        }

        void CheakResolution()
        {
            // When GetDeffDisplaySet returns true, the shader globals are left unchanged;
            // otherwise the board's world rect goes to _WorldPos along with a fixed clip factor
            // and a mask spanning ±10000.
            if (SingletonBase<DisplayResolution.GameViewUtils>.GetInstance().GetDeffDisplaySet())
                return;
            var rect = MonoBehaviourSingle<EditorGridSet>.GetInstance().GetChessBoardRectWorldPos();
            Shader.SetGlobalVector("_WorldPos", rect);
            Shader.SetGlobalFloat("_ClipFactor", 0.1f);
            Shader.SetGlobalVector("_GlobalMask", new Vector4(-10000, -10000, 10000, 10000));
        }

        void Update()
        {
            for (var i = 0; i < _managers.Count; i++)
            {
                _managers[i].Update();
            }
        }

        public void ManagersClear()
        {
            for (var i = 0; i < _managers.Count; i++)
            {
                _managers[i].Clear();
            }
        }

        public void ManagersLoadDefault()
        {
            for (var i = 0; i < _managers.Count; i++)
            {
                _managers[i].LoadDefault();
            }
        }

        public void ShowTip(string str,Vector2 screenPos)
        {
            Vector2 localpos;
            // Maps the screen point into the tip parent's local space through the editor UI
            // camera; if the point cannot be mapped, the tip stays as it was.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(TipObj.parent as RectTransform, screenPos, EditorUIConfig.Inst.Camera, out localpos))
            {
                TipObj.gameObject.SetActive(true);
                TipObj.transform.localPosition = localpos;
                TipText.text = str;
            }
        }

        public void HideTip()
        {
            TipObj.gameObject.SetActive(false);
        }
    }
}
