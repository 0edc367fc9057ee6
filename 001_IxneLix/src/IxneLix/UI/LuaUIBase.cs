/*
 * Bridges a UI panel to a Lua table. Awake fetches the table named by LuaScript and calls its
 * AwakeUI with the inspector-assigned LuaObjs. Later, each overridden UIBase lifecycle hook passes
 * a numeric event code to the table's OnUIEvent, plus the clip name when an animation starts.
 * _isInit gates all forwarding, so a script that failed to load leaves the panel running on plain
 * UIBase behaviour. OnDestroy sends the last event and disposes the Lua references.
 */
using LuaFramework;
using LuaInterface;
using UnityEngine;

namespace IxneLix.UI
{
    /// <summary>
    /// Lua支持的界面
    /// </summary>
    public class LuaUIBase : UIBase
    {
        public string LuaScript;

        [Header("传递给lua脚本的组件")]
        public Object[] LuaObjs = { };

        private LuaFunction _luaAwake;
        private LuaFunction _luaOnUIEvent;
        private LuaTable _luaTable;

        private bool _isInit;

        protected override void Awake()
        {
            base.Awake();

            // If the lookup or AwakeUI throws, the error is logged, the references obtained so far
            // are disposed and _isInit stays false.
            try
            {
                Init();
                _luaAwake.Call(_luaTable, LuaObjs);
                _isInit = true;
            }
            catch (System.Exception e)
            {
                Debug.LogError("UI " + LuaScript + " load lua script Error: " + e.Message);

                if (_luaTable != null)
                {
                    _luaTable.Dispose();
                }
                if (_luaAwake != null)
                {
                    _luaAwake.Dispose();
                }
                if (_luaOnUIEvent != null)
                {
                    _luaOnUIEvent.Dispose();
                }
            }
        }

        private void Init()
        {
            var lm = AppFacade.Instance.LuaManager;

            _luaTable = lm.GetTable(LuaScript);
            _luaTable.AddRef();

            _luaAwake = _luaTable.GetLuaFunction("AwakeUI");
            _luaOnUIEvent = _luaTable.GetLuaFunction("OnUIEvent");
        }

        #region 各个事件

        /// <summary>
        /// These codes are the second argument OnUIEvent receives, after the table. Changing a
        /// value changes what the Lua handler sees.
        /// </summary>
        private const int Event_OnOpenUI = 1;
        private const int Event_OnReOpenUI = 2;
        private const int Event_OnOpenAnimCompleted = 3;
        private const int Event_OnBeginPlayAnimation = 4;
        private const int Event_OnClosePanel = 5;
        private const int Event_OnCloseUI = 6;
        private const int Event_OnDestroyUI = 7;

        public override void OnOpen()
        {
            // Lua hears of the open before the base starts the open animation.
            if (_isInit)
            {
                _luaOnUIEvent.Call(_luaTable, Event_OnOpenUI);
            }

            base.OnOpen();
        }

        public override void OnReopen()
        {
            if (_isInit)
            {
                _luaOnUIEvent.Call(_luaTable, Event_OnReOpenUI);
            }

            base.OnReopen();
        }

        public override void OnOpenAnimCompleted()
        {
            // The base runs first, clearing the open coroutine and firing the stored callback,
            // before Lua is told.
            base.OnOpenAnimCompleted();

            if (_isInit)
            {
                _luaOnUIEvent.Call(_luaTable, Event_OnOpenAnimCompleted);
            }
        }

        public override void OnClose()
        {
            base.OnClose();

            if (_isInit)
            {
                _luaOnUIEvent.Call(_luaTable, Event_OnCloseUI);
            }
        }

        protected override void OnBeginPlayAnimation(string animName)
        {
            base.OnBeginPlayAnimation(animName);

            if (_isInit)
            {
                _luaOnUIEvent.Call(_luaTable, Event_OnBeginPlayAnimation, animName);
            }
        }

        /// <summary>
        /// The base is not called, so a mask click closes the window only if the Lua handler does
        /// so.
        /// </summary>
        protected override void OnClosePanel()
        {
            if (_isInit)
            {
                _luaOnUIEvent.Call(_luaTable, Event_OnClosePanel);
            }
        }

        protected override void OnDestroy()
        {
            // Before GameManager is initialized, destruction skips the Lua event, the disposal and
            // base.OnDestroy.
            if (GameManager.initialize == false)
            {
                return;
            }

            if (_isInit)
            {
                _luaOnUIEvent.Call(_luaTable, Event_OnDestroyUI);
                _luaTable.Dispose();
                _luaAwake.Dispose();
                _luaOnUIEvent.Dispose();
                _isInit = false;
            }

            base.OnDestroy();
        }

        #endregion
    }
}
