/*
 * Keeps every configured panel in one of two states, open or cached, and moves panels between them
 * as they are opened, closed, preloaded or destroyed. Opening looks in the open table first, then
 * in the cache, and only then asks UIResMgr to load the prefab; the load callback registers the
 * panel and initializes it under its layer. Closing either plays the close animation first or
 * removes the panel at once, then caches or destroys it depending on its DontCache option, and
 * trims the cache against a limit that depends on quality. Init must run before any name or id
 * lookup, and Start must run before ScreenRect, the screen size helpers or ScreenToUIPoint are
 * used.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using IxneLix.Common;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;

namespace IxneLix.UI
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; if more than one instance wakes, the last one wins.
        /// </summary>
        public static UIManager Instance;

        public Camera UICamara;
        public Transform UIRoot;
        public Transform Canvas2D;

        /// <summary>
        /// Screen size in reference units, centred on the origin; InitScreenRect fills it once in
        /// Start.
        /// </summary>
        public Rect ScreenRect { get; private set; }

        private const string UIInfoConfig = "ui_info";

        /// <summary>
        /// Factor from screen pixels to UI units, computed once in Start by SetUIScale.
        /// </summary>
        private float uiScale;
        private LayerManager _layerManager;
        /// <summary>
        /// How many panels, open plus cached, may stay loaded before CheckCacheUnload starts
        /// destroying cached ones. Init raises it by 1 on High quality and by 3 on Low; any other
        /// quality keeps 5.
        /// </summary>
        private int TotalCount = 5;

        /// <summary>
        /// Reference size of the UI root. Start replaces these defaults with UIRoot's sizeDelta
        /// when UIRoot is a RectTransform.
        /// </summary>
        private float Width = 1080;
        private float Height = 1920;

        private Dictionary<String, int> _nameDic = new Dictionary<String, int>();
        private Dictionary<int, PBUIInfo> _infoDic = new Dictionary<int, PBUIInfo>();
        /// <summary>
        /// A panel id sits in at most one of _openDic and _cacheDic. Every transfer removes it from
        /// one table before adding it to the other.
        /// </summary>
        private Dictionary<int, UIBase> _openDic = new Dictionary<int, UIBase>();
        private ListDictionary<int, UIBase> _cacheDic = new ListDictionary<int, UIBase>();

        private void Awake()
        {
            Instance = this;
            _layerManager = new LayerManager(UIRoot);
        }

        private void Start()
        {
            RectTransform rect = UIRoot as RectTransform;
            if (rect != null)
            {
                Width = rect.sizeDelta.x;
                Height = rect.sizeDelta.y;
            }
            SetUIScale();
            InitScreenRect();
        }

        public void Init()
        {
            // Dictionary.Add throws on a repeated id or name, so the config entries must be unique
            // and Init must run only once.
            PBUIInfos infos = AppFacade.Instance.gameConfigManager.GetXmlByName<PBUIInfos>(UIInfoConfig);
            foreach (var info in infos.infos)
            {
                _infoDic.Add(info.id, info);
                _nameDic.Add(info.name, info.id);
            }
            int qualtiy = GameQualitySetting.GetQualitySetting();
            if (qualtiy == (int) EQuality.High)
            {
                TotalCount += 1;
            }
            else if (qualtiy == (int) EQuality.Low)
            {
                TotalCount += 3;
            }
        }

        //强制打开UI，用于切场景打开正确UI
        public void ForceOpenUI(int id)
        {
            // Unlike OpenUI, a panel that is neither open nor cached is not loaded here, so the
            // call does nothing for it.
            UIBase ui;
            if (_openDic.TryGetValue(id, out ui))
            {
                //已经打开直接刷新
                ForceReopenUI(ui, null, true);
            }
            else if (_cacheDic.TryGetValue(id, out ui))
            {
                //cache里面打开要先从cache移到open
                _cacheDic.Remove(id);
                _openDic.Add(id, ui);
                ForceReopenUI(ui, null, false);
            }
        }

        public void OpenUI(int id)
        {
            _Open(id, null);
        }

        public void OpenUIWithCB(int id, Action cb)
        {
            _Open(id, cb);
        }

        [LuaInterface.NoToLuaAttribute]
        public void OpenUIWithOpenAnimationCB(string name, Action cb)
        {
            int id = 0;
            if (_nameDic.TryGetValue(name, out id))
            {
                OpenUIWithOpenAnimationCB(id, cb);
            }
            else
            {
                Debug.LogError("Can`t find UI: " + name);
            }
        }

        [LuaInterface.NoToLuaAttribute]
        public void OpenUIWithOpenAnimationCB(EUIIDs id, Action cb)
        {
            OpenUIWithOpenAnimationCB((int)id, cb);
        }

        public void OpenUIWithOpenAnimationCB(int id, Action cb)
        {
            _Open(id, null, cb);
        }

        /// <summary>
        /// openCB runs once the panel is open. For open or cached panels it runs synchronously;
        /// otherwise it runs after the asynchronous load. On the load path, openAnimationCB is
        /// handed over only after OnLoadCb has already run OnOpen.
        /// </summary>
        private void _Open(int id, Action openCB, Action openAnimationCB = null)
        {
            UIBase ui;
            if (_openDic.TryGetValue(id, out ui))
            {
                ui.SetOpenAnimationCB(openAnimationCB);
                //如果UI已经打开，直接将UI摆到最上层
                ReopenUI(ui, openCB, true);
            }
            else if (_cacheDic.TryGetValue(id, out ui))
            {
                _cacheDic.Remove(id);

                _openDic.Add(id, ui);
                ui.SetOpenAnimationCB(openAnimationCB);
                ReopenUI(ui, openCB, false);
            }
            else
            {
                // Indexing throws KeyNotFoundException for an id that is missing from the config.
                var uiName = _infoDic[id].name;
                UIResMgr.GetInstance().LoadPanel(uiName, (name, obj) =>
                {
                    // Two opens of the same id before the first load finishes both start a load.
                    // Whichever callback runs second finds the panel already registered, logs an
                    // error and stops here.
                    if (IsUILoaded(uiName))
                    {
                        Debug.LogError("UI load twice: " + uiName);
                        return;
                    }
                    ui = OnLoadCb(name, obj);
                    if (ui != null)
                    {
                        ui.SetOpenAnimationCB(openAnimationCB);
                        if (openCB != null)
                        {
                            openCB();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// SetAsLastSibling makes the panel draw above its siblings in the same layer parent.
        /// isOpen says whether the panel was already open. OnReopen is called only when it was and
        /// the panel uses StrictMode, so a panel coming from the cache always gets OnOpen.
        /// </summary>
        private void ReopenUI(UIBase ui, Action openCB, bool isOpen)
        {
            if (!ui.gameObject.activeSelf)
            {
                ui.gameObject.SetActive(true);
            }
            ui.transform.SetAsLastSibling();
            if (isOpen && ui.HasOption(UIOptions.StrictMode))
            {
                ui.OnReopen();
            }
            else
            {
                ui.OnOpen();
            }
            if (openCB != null)
            {
                openCB();
            }
        }

        /// <summary>
        /// Same steps as ReopenUI, except IsAnimation is false while the hooks run and is set to
        /// true afterwards, whatever it was before.
        /// </summary>
        private void ForceReopenUI(UIBase ui, Action openCB, bool isOpen)
        {
            if (!ui.gameObject.activeSelf)
            {
                ui.gameObject.SetActive(true);
            }
            ui.transform.SetAsLastSibling();
            ui.IsAnimation = false;
            if (isOpen && ui.HasOption(UIOptions.StrictMode))
            {
                ui.OnReopen();
            }
            else
            {
                ui.OnOpen();
            }
            if (openCB != null)
            {
                openCB();
            }
            ui.IsAnimation = true;
        }
        
        [LuaInterface.NoToLuaAttribute]
        public void OpenUI(String name)
        {
            int id;
            if (_nameDic.TryGetValue(name, out id))
            {
                OpenUI(id);
            }
            else
            {
                Debug.LogError("Can`t find " + name + " in name/id map");
            }
        }

        [LuaInterface.NoToLuaAttribute]
        public void ForceOpenUI(String name)
        {
            int id;
            if (_nameDic.TryGetValue(name, out id))
            {
                ForceOpenUI(id);
            }
            else
            {
                Debug.LogError("Can`t find " + name + " in name/id map");
            }
        }

        [LuaInterface.NoToLuaAttribute]
        public void OpenUIWithCB(String name, Action cb)
        {
            int id;
            if (_nameDic.TryGetValue(name, out id))
            {
                OpenUIWithCB(id, cb);
            }
            else
            {
                Debug.LogError("Can`t find " + name + " in name/id map");
            }
        }

        [LuaInterface.NoToLuaAttribute]
        public T FindOpenUI<T>(EUIIDs id) where T : UIBase
        {
            UIBase ui;
            _openDic.TryGetValue((int) id, out ui);
            return ui as T;
        }

        [LuaInterface.NoToLuaAttribute]
        public UIBase FindOpenUI(String name)
        {
            UIBase ui = null;
            int id;
            if (_nameDic.TryGetValue(name, out id))
            {
                _openDic.TryGetValue(id, out ui);
            }
            return ui;
        }

        [LuaInterface.NoToLuaAttribute]
        public UIBase FindCachedUI(String name)
        {
            UIBase ui = null;
            int id;
            if (_nameDic.TryGetValue(name, out id))
            {
                _cacheDic.TryGetValue(id, out ui);
            }
            return ui;
        }

        [LuaInterface.NoToLuaAttribute]
        public void OpenUI(EUIIDs id)
        {
            OpenUI((int) id);
        }

        [LuaInterface.NoToLuaAttribute]
        public void CloseUI(EUIIDs id)
        {
            CloseUI((int)id, null);
        }

        [LuaInterface.NoToLuaAttribute]
        public void CloseUI(String name, Action cb = null)
        {
            int id;
            if (_nameDic.TryGetValue(name, out id))
            {
                CloseUI(id, cb);
            }
            else
            {
                Debug.LogError("Can`t find " + name + " in name/id map");
            }
        }

        [LuaInterface.NoToLuaAttribute]
        public void ForceCloseUI(EUIIDs id, Action cb = null)
        {
            ForceCloseUI((int) id, cb);
        }

        [LuaInterface.NoToLuaAttribute]
        public void ForceCloseUI(String name, Action cb = null)
        {

            int id;
            if (_nameDic.TryGetValue(name, out id))
            {
                ForceCloseUI(id, cb);
            }
            else
            {
                Debug.LogError($"Can`t find ui: {name}");
            }
        }

        /// <summary>
        /// Skips the close animation and the IsClosing check and removes the panel at once, with
        /// cache trimming. Does nothing until GameManager reports it is initialized. cb fires only
        /// if the panel was open.
        /// </summary>
        public void ForceCloseUI(int id, Action cb = null)
        {
            if (!LuaFramework.GameManager.initialize)
            {
                return;
            }
            UIBase ui;
            if (_openDic.TryGetValue(id,out ui))
            {
                RemoveFromUIDic(id, ui, true);
                if (cb != null)
                {
                    cb();
                }
            }
        }

        /// <summary>
        /// IsClosing turns repeated calls during the close animation into no-ops.
        /// </summary>
        public void CloseUI(int id, Action cb = null)
        {
            if (!LuaFramework.GameManager.initialize)
            {
                return;
            }
            UIBase ui;
            if (_openDic.TryGetValue(id, out ui))
            {
                if (ui.IsClosing)
                {
                    return;
                }
                ui.IsClosing = true;
                ui.PlayCloseAnimation(() =>
                {
                    if (!LuaFramework.GameManager.initialize)
                    {
                        return;
                    }
                    // The panel may have been removed while the animation played, for example by
                    // ForceCloseUI. In that case cb is not called.
                    if (_openDic.ContainsKey(id))
                    {
                        RemoveFromUIDic(id, ui, true);
                    }
                    else
                    {
                        return;
                    }

                    if (cb != null)
                    {
                        cb();
                    }
                }
            );
            }
        }

        //跳转场景时调用，不需indexUI的面板一律移除Cache里
        public void CloseAll()
        {
            // Ids are collected first because removing from _openDic while enumerating it would
            // throw. Loading panels, UIGamePanel and panels already closing stay open. Each
            // removal passes checkUnload false, so the cache is trimmed once at the end.
            List<int> closedIDs = null;
            foreach (var pair in _openDic)
            {
                if (!IsLoadingUI(pair.Key) && !IsGamePanelUI(pair.Key) && !pair.Value.IsClosing)
                {
                    if (closedIDs == null)
                    {
                        closedIDs = new List<int>();
                    }
                    closedIDs.Add(pair.Key);                    
                }
            }
            if (closedIDs != null)
            {
                foreach (var id in closedIDs)
                {
                    UIBase ui;
                    if (_openDic.TryGetValue(id,out ui))
                    {
                        RemoveFromUIDic(id, ui, false);
                    }
                }
                CheckCacheUnload();
            }
        }

       /// <summary>
       /// On the cache path, MoveToCache trims while this panel still counts as open, then moves
       /// it, and OnClose runs after the move. On the DontCache path, OnClose runs before the panel
       /// is removed and destroyed.
       /// </summary>
       private void RemoveFromUIDic(int id, UIBase closeUI, bool checkUnload)
        {
            if (!closeUI.HasOption(UIOptions.DontCache))
            {
                MoveToCache(id, closeUI, checkUnload);
                closeUI.OnClose();
            }
            else
            {
                closeUI.OnClose();
                _openDic.Remove(id);
                DestroyUI(closeUI);
            }
        }

        [LuaInterface.NoToLuaAttribute]
        public void PlayAnimation(String uiName, string animName, Action cb)
        {
            int id;
            if (_nameDic.TryGetValue(uiName, out id))
            {
                PlayAnimation(id, animName, cb);
            }
		}
        /// <summary>
        /// Does nothing when the panel is not open.
        /// </summary>
        public void PlayAnimation(int id, string name, Action cb)
        {
            UIBase ui;
            if (_openDic.TryGetValue(id, out ui))
            {
                ui.PlayAnimation(name, cb);
            }
		}

        public void SampleAnimation(int id, string name)
        {
            UIBase ui;
            if (_openDic.TryGetValue(id, out ui))
            {
                ui.SampleAnimation(name);
            }
        }

        [LuaInterface.NoToLuaAttribute]
        public void DestroyAllCache()
        {
            // Destroys every cached panel, including the dontDestroy ones that CheckCacheUnload
            // spares.
            foreach (UIBase ui in _cacheDic)
            {
                DestroyUI(ui);
            }
            _cacheDic.Clear();
        }

        private void MoveToCache(int id, UIBase ui, bool checkUnload)
        {
            if (checkUnload)
            {
                CheckCacheUnload();
            }
            _openDic.Remove(id);
            _cacheDic.Add(id, ui);
        }

        private void CheckCacheUnload()
        {
            // 一定要有个弹窗缓冲
           
            int free = _openDic.Count + _cacheDic.Count - TotalCount-1;//最后一个cache池是给一个弹窗的
            // With TotalCount at 5, 3 open and 4 cached panels give free = 3 + 4 - 5 - 1 = 1, so
            // one cached panel is destroyed. The scan starts at index 0 and steps past dontDestroy
            // entries, so it can end with free still above zero when only such panels remain.
            if (free > 0)
            {
                int index = 0;
                while (index < _cacheDic.Count)
                {
                    var ui = _cacheDic[index];
                    //部分面板是需要常驻且不能销毁,而且也不打开
                    if (ui.dontDestroy)
                    {
                        index += 1;
                    }
                    else
                    {
                        _cacheDic.RemoveAt(index);
                        DestroyUI(ui);
                        --free;
                        if (free <= 0) break;
                    }
                }
            }
        }


        /// <summary>
        /// DestroyClean runs while the GameObject still exists. Then the resource manager is told
        /// to release the panel by its name.
        /// </summary>
        private void DestroyUI(UIBase ui)
        {
            ui.DestroyClean();
            UnityEngine.Object.Destroy(ui.gameObject);
            UIResMgr.GetInstance().Destroy(ui.name);
        }


        #region Preload

        /// <summary>
        /// Does not check whether the panel is already open or cached; the id overload does. cb
        /// runs right after OnPreloadCb.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void PreloadUI(string name, Action cb = null)
        {
            UIResMgr.GetInstance().LoadPanel(name, (n, obj) =>
            {
                OnPreloadCb(n, obj);
                if (cb != null)
                {
                    cb();
                }
            });
        }

        /// <summary>
        /// An already loaded panel calls cb at once. An id missing from the config does nothing,
        /// and cb is never called.
        /// </summary>
        public void PreloadUI(int id, Action cb)
        {
            if (_openDic.ContainsKey(id) || _cacheDic.ContainsKey(id))
            {
                if (cb != null)
                {
                    cb();
                }
            }
            else
            {
                PBUIInfo info;
                if (_infoDic.TryGetValue(id, out info))
                {
                    PreloadUI(info.name, cb);
                }
            }
        }

        /// <summary>
        /// The preloaded panel is hidden and goes straight into the cache, ready for the cache path
        /// of _Open. Its id comes from the GameObject name, which must be a configured name or the
        /// lookup throws. If a copy is already open, that copy is destroyed and replaced by this
        /// one in the cache.
        /// </summary>
        private void OnPreloadCb(string name, GameObject obj)
        {
            if (obj.activeSelf)
            {
                obj.SetActive(false);
            }
            var ui = obj.GetComponent<UIBase>();
            int id = _nameDic[ui.name];
            if (_openDic.ContainsKey(id))
            {
                Debug.LogError("ui should not in openDic: " + name);
                DestroyUI(_openDic[id]);
                _openDic.Remove(id);
            }
            _cacheDic.Add(id, ui);
            ui.InitUI(_layerManager.GetTransform(ui.Layer), id);
        }
        #endregion

        [LuaInterface.NoToLuaAttribute]
        public void CloseUI(String name)
        {
            int id;
            if (_nameDic.TryGetValue(name, out id))
            {
                CloseUI(id);
            }
            else
            {
                Debug.LogError("Can`t find " + name + " in name/id map");
            }
        }
        [LuaInterface.NoToLuaAttribute]
        public bool IsUIOpen(String name)
        {
            int id;
            if (_nameDic.TryGetValue(name, out id))
            {
               return IsUIOpen(id);
            }
            return false;
        }
        /// <summary>
        /// Counts both open and cached panels, including a panel that is still playing its close
        /// animation.
        /// </summary>
        public bool IsUILoaded(int id)
        {
            if (_cacheDic.ContainsKey(id))
            {
                return true;
            }
            if (_openDic.ContainsKey(id))
            {
                return true;
            }
            return false;
        }
        [LuaInterface.NoToLuaAttribute]
        public bool IsUILoaded(String name)
        {
            int id;
            if (_nameDic.TryGetValue(name, out id))
            {
                return IsUILoaded(id);
            }
            return false;
        }
        [LuaInterface.NoToLuaAttribute]
        #region CSharp

        public bool IsUIOpen(EUIIDs id)
        {
            return IsUIOpen((int) id);
        }

        public bool IsUIPlayAnimation(string strName)
        {
            int id;
            UIBase ui = null;
            if (_nameDic.TryGetValue(strName, out id)
                && _openDic.TryGetValue(id, out ui)
                && null != ui)
            {
                return ui.IsPlayAnimation();
            }
            return false;
        }
        #endregion

        /// <summary>
        /// A closing panel is reported as not open, even though it stays in _openDic until its
        /// animation finishes.
        /// </summary>
        public bool IsUIOpen(int id)
        {
            UIBase ui;
            if (_openDic.TryGetValue(id,out ui))
            {
                return !ui.IsClosing;
            }
            return false;
        }

        public void SetSkin(int id, int skinType)
        {
            UIBase ui;
            if (_openDic.TryGetValue(id, out ui))
            {
                ui.SetSkin((eSkinType)skinType);
            }
        }

      

        /// <summary>
        /// A null object returns null, so _Open skips its callbacks. The indexer overwrites an
        /// entry instead of throwing. InitUI runs before OnOpen so the panel is already under its
        /// layer parent and knows its id.
        /// </summary>
        private UIBase OnLoadCb(String name, GameObject obj)
        {
            if (obj != null)
            {
                if (!obj.activeSelf)
                {
                    obj.SetActive(true);
                }
                var ui = obj.GetComponent<UIBase>();
                int id = _nameDic[ui.name];
                _openDic[id] = ui;
                ui.InitUI(_layerManager.GetTransform(ui.Layer), id);
                ui.OnOpen();
                return ui;
            }
            return null;
        }


        /// <summary>
        /// Example: with Width 1080, Height 1920 and uiScale 2, screen point (270, 480) becomes
        /// (540, 960) - (540, 960) = (0, 0), the centre.
        /// </summary>
        public Vector2 ScreenToUIPoint(Vector2 screenPos)
        {
            Vector2 point = screenPos * uiScale;
            point.x -= Width / 2;
            point.y -= Height / 2;
            return point;
        }

        /// <summary>
        /// Interpolates linearly between the width and height ratios by matchWidthOrHeight, then
        /// inverts the result. Example: a 1080×2400 screen against 1080×1920 with match 0.5 gives 1
        /// and 1.25, a lerp of 1.125, and uiScale ≈ 0.889.
        /// </summary>
        private void SetUIScale()
        {
            float ws = Screen.width / Width;
            float hs = Screen.height / Height;
            CanvasScaler uiRoot = UIRoot.GetComponent<CanvasScaler>();
            float rate = uiRoot.matchWidthOrHeight;
            float tscaleFactor = uiRoot.scaleFactor;

            uiScale = Mathf.Lerp(ws, hs, rate);
            uiScale = 1 / uiScale;
        }

        /// <summary>
        /// Only a match of exactly 1 scales by height; any other value scales by width. Example:
        /// reference 1080×1920 on a 1080×2400 screen with match 0 gives scale 1, so the rect is
        /// (-540, -1200, 1080, 2400).
        /// </summary>
        private void InitScreenRect()
        {
            CanvasScaler uiRoot = UIRoot.GetComponent<CanvasScaler>();
            float scale = uiRoot.matchWidthOrHeight == 1 ? uiRoot.referenceResolution.y / Screen.height :
                                                            uiRoot.referenceResolution.x / Screen.width;
            float width = Screen.width * scale;
            float height = Screen.height * scale;
            ScreenRect = new Rect(-width / 2, -height / 2, width, height);
        }

        /// <summary>
        /// Returns true only when a hit comes from a GraphicRaycaster; hits from other raycaster
        /// modules are ignored.
        /// </summary>
        public bool IsPointerOver(Vector2 screenPosition)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = new Vector2(screenPosition.x, screenPosition.y);
            List<RaycastResult> result = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, result);
            for (int i = 0; i < result.Count; i++)
            {
                if (result[i].module is GraphicRaycaster)
                {
                    return true;
                }
            }
            return false;
        }

        #region Utils
        /// <summary>
        /// Reparents to the Top layer parent. PutBackToParent undoes it when given the original
        /// parent.
        /// </summary>
        public void PutTopMost(Component com)
        {
            if (null != com)
            {
                com.transform.SetParent(_layerManager.GetTransform(UILayer.Top));
            }
        }

        public void PutBackToParent(Component source, Component dest)
        {
            if (null != source && null != dest)
            {
                source.transform.SetParent(dest.transform);
            }
        }
        #endregion

        #region Cloud Loading
        /// <summary>
        /// If UITips is already open, the open callback, the animation and callback all start
        /// synchronously.
        /// </summary>
        public void OpenCloudLoading(Action callback)
        {
            OpenUIWithCB("UITips", delegate() {
                PlayAnimation("UITips", "UITips_Open2", callback);
            });
        }

        public void CloseCloudLoading()
        {
            CloseUI("UITips");
        }
        #endregion

        #region Helper

        public float GetScreenWidth()
        {
            return ScreenRect.width;
        }

        public float GetScreenHeight()
        {
            return ScreenRect.height;
        }

        //是不是loading界面
        public bool IsLoadingUI(int id)
        {
            // Id 10011 counts as a loading panel without a config lookup, and UITips counts by
            // name. CloseAll leaves both open.
            if (10011 == id)//WorldLoading
            {
                return true;
            }
            PBUIInfo info;
            if (_infoDic.TryGetValue(id, out info))
            {
                if (info.name == "UITips")//LocalLoading
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsGamePanelUI(int id)
        {
            PBUIInfo info;
            if (_infoDic.TryGetValue(id, out info))
            {
                if (info.name == "UIGamePanel")
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
