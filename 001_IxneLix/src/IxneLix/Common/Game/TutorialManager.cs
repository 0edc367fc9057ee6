/*
 * Opens the script-side tutorial panel when a level's goal panel closes and the level carries
 * tutorial data, then forwards gameplay events to that panel's Lua functions. Handlers registered
 * in Awake drive everything. The goal-panel handler resets state and binds the UITutorialPlay
 * table and its functions once. It then starts a coroutine that blocks input until the FSM
 * finishes initializing and opens the panel. The panel receives the serialized tutorial through
 * InitData and is then shown. Step and booster events call HideOper, and entering a wait re-shows
 * the tutorial after goal fly-outs finish.
 */
using System;
using System.Collections;

using UnityEngine;
using LuaInterface;
using IxneLix.UI;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game.Display;
using CKNetwork;
using System.IO;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// All state is per level except the Lua references, which are bound once and released in
    /// OnDestroy.
    /// </summary>
    public class TutorialManager : Manager
    {
        //当前打开Level
        private PBTutorial _LevelTutorial;

        /// <summary>
        /// Runs at each level start, so a level without tutorial data leaves no previous tutorial
        /// or panel behind. The Lua bindings are kept.
        /// </summary>
        public void ClearData()
        {
            _LevelTutorial = null;
            _TutorialPlay = null;
        }

        // is init
        private bool _IsInited = false;

        //Level是否已经开始
        private bool _StartLevel = false;

        //lua表
        private LuaTable _UITutorialPlayTable = null;

        //回调 Func
        private LuaFunction _InitDataFunc = null;
        private LuaFunction _HideOperFunc = null;
        private LuaFunction _ShowTutorialFunc = null;

        //具体面板
        private UIBase _TutorialPlay = null;

        /// <summary>
        /// The handlers stay registered for the object's whole life, matching the unregistration in
        /// OnDestroy.
        /// </summary>
        private void Awake()
        {
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_LevelUseStep, OnLevelUseStep);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_LevelUseBooster, OnLevelUseBooster);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_GoalPanelClosed, OnStartLevelTutorial);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_EnterWait, OnEnterWait);
        }

        private void OnDestroy()
        {
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_LevelUseStep, OnLevelUseStep);
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_LevelUseBooster, OnLevelUseBooster);
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_GoalPanelClosed, OnStartLevelTutorial);
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_EnterWait, OnEnterWait);
            // Releases the references taken with AddRef in LazyInit.
            if (_InitDataFunc != null)
            {
                _InitDataFunc.Dispose();
            }

            if (_UITutorialPlayTable != null)
            {
                _UITutorialPlayTable.Dispose();
            }

            if (_HideOperFunc != null)
            {
                _HideOperFunc.Dispose();
            }

            if (_ShowTutorialFunc != null)
            {
                _ShowTutorialFunc.Dispose();
            }
        }

        // call once
        private void LazyInit()
        {
            // _IsInited is set before the lookups. If the table or a function is missing the first
            // time, it is never looked up again and the related calls stay skipped.
            if (_IsInited)
            {
                return;
            }

            _IsInited = true;

            var LuaManager = AppFacade.Instance.LuaManager;

            _UITutorialPlayTable = LuaManager.GetTable("UITutorialPlay");
            if (_UITutorialPlayTable != null)
            {
                // AddRef keeps the table and functions held across frames until OnDestroy disposes
                // them.
                _UITutorialPlayTable.AddRef();

                _InitDataFunc = _UITutorialPlayTable.GetLuaFunction("InitData");
                if (_InitDataFunc != null)
                {
                    _InitDataFunc.AddRef();
                }

                _HideOperFunc = _UITutorialPlayTable.GetLuaFunction("HideOper");
                if (_HideOperFunc != null)
                {
                    _HideOperFunc.AddRef();
                }

                _ShowTutorialFunc = _UITutorialPlayTable.GetLuaFunction("ShowTutorial");
                if (_ShowTutorialFunc != null)
                {
                    _ShowTutorialFunc.AddRef();
                }
            }
        }
      
        private void CallInitFunc(PBTutorial tutorial)
        {
            // The tutorial message is written through a BitMemStream, and its bytes are handed to
            // Lua as a LuaByteBuffer. The table is passed first so the Lua function receives it as
            // self.
            var Stream = new BitMemStream(false);
            Stream.WirtePB<PBTutorial>(tutorial);
            Stream.Invert();

            MemoryStream buffer = new MemoryStream();
            Stream.Serial(ref buffer);

            LuaByteBuffer args2 = new LuaByteBuffer(buffer.ToArray());
            // _InitDataFunc is not null here because OnStartLevelTutorial only starts the
            // coroutine after checking it.
            _InitDataFunc.Call<LuaTable, LuaByteBuffer>(_UITutorialPlayTable, args2);
            buffer.Dispose();
        }

        /// <summary>
        /// 每一关开始的强制教程
        /// </summary>
        /// <returns></returns>
        IEnumerator StartLevelTutorial()
        {
            // 等待打开关卡面板提示面板的回调
            var GamePanel = UIManager.Instance.FindOpenUI("UIGamePanel");
            Transform GamePanelCanvas = null;
            if (GamePanel != null)
            {
                GamePanelCanvas = GamePanel.transform.Find("Canvas");
            }

            // 此时先禁用Input输入以及canvas的GraphicRaycaster
            if (GeneralInput.Inst != null)
            {
                // Input and the game panel's raycaster stay off while waiting, so the board cannot
                // be played before the tutorial opens. The open callback turns them back on.
                GeneralInput.Inst.Enable = false;
            }
            if (GamePanelCanvas != null && GamePanelCanvas.GetComponent<UnityEngine.UI.GraphicRaycaster>() != null)
            {
                GamePanelCanvas.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
            }

            // Polls once per frame until the FSM reports initialization complete.
            while(!SingletonDestroyOnLoad<FSMManager>.Inst.IsInitializeCompleted)
            {
                yield return null;
            }

            // Inside the callback, input is restored first. InitData runs before ShowTutorial so
            // the panel has its data before it is shown, and the panel reference is cached last
            // for IsTutorialShow.
            UIManager.Instance.OpenUIWithCB("UITutorialPlay", () => {
                // 设置Input启用
                if (GeneralInput.Inst != null)
                {
                    GeneralInput.Inst.Enable = true;
                }
                if (GamePanelCanvas != null && GamePanelCanvas.GetComponent<UnityEngine.UI.GraphicRaycaster>() != null)
                {
                    GamePanelCanvas.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
                }

                CallInitFunc(_LevelTutorial);
                ShowLevelTutorail();
                _TutorialPlay = UIManager.Instance.FindOpenUI("UITutorialPlay");
                _StartLevel = true;
            });
        }


        /// <summary>
        /// 当前Level教程
        /// </summary>
        /// <returns></returns>
        IEnumerator ShowNextTutorial()
        {
            // 等待goal飞行全部结束, != 0则视为没有结束
            while (SingletonDestroyOnLoad<FSMManager>.Inst.GoalCollectFlyCount > 0)
            {
                // Checks once per frame until no goal collect fly is in flight.
                yield return null;
            }

            //关掉中的情况不处理
            if (UIManager.Instance.IsUIOpen("UITutorialPlay"))
            {
                    // A level without tutorial data leaves _LevelTutorial null, so nothing is
                    // shown.
                    if (_LevelTutorial != null)
                    {
                        if (_ShowTutorialFunc != null)
                        {
                            _ShowTutorialFunc.Call<LuaTable>(_UITutorialPlayTable);
                        }
                    }
            }
        }

        public bool IsTutorialShow()
        {
            // activeSelf reflects only the panel's own flag, not whether its parents are active.
            // Before any panel has opened, this returns false.
            if (_TutorialPlay != null && _TutorialPlay.gameObject != null)
            {
                return _TutorialPlay.gameObject.activeSelf;
            }
            return false;
        }

        private void OnStartLevelTutorial(ClientEvents.ClientEvent evt)
        {
            // Each handler returns at once when skipTutorial is set.
            if (skipTutorial)
            {
                return;
            }

            ClearData();

            // Taken from the current level's data, so the tutorial can only start after
            // LevelController has loaded the level.
            _LevelTutorial = LevelController.Inst.Level.Data.tutorial;

            if (_LevelTutorial != null)
            {
                LazyInit();

                // Without an InitData function the panel is never opened, although _LevelTutorial
                // stays set for the other handlers.
                if (_InitDataFunc != null)
                {
                    StartCoroutine(StartLevelTutorial());
                }
            }
        }

        /// <summary>
        /// 在棋盘中WaitConst期间，隐藏掉具体玩法
        /// </summary>
        /// <param name="evt"></param>
        private void OnLevelUseStep(ClientEvents.ClientEvent evt)
        {
            if (skipTutorial)
            {
                return;
            }

            if (_LevelTutorial != null && _HideOperFunc != null)
            {
                // HideOper gets true for a step and false for a booster. Unlike the booster path,
                // this one does not check that the panel is open.
                _HideOperFunc.Call<LuaTable, bool>(_UITutorialPlayTable, true);
            }
        }

        /// <summary>
        /// 在棋盘中WaitConst期间，隐藏掉具体玩法
        /// </summary>
        /// <param name="evt"></param>
        private void OnLevelUseBooster(ClientEvents.ClientEvent evt)
        {
            if (skipTutorial)
            {
                return;
            }

            if (_LevelTutorial != null && _HideOperFunc != null && UIManager.Instance.IsUIOpen("UITutorialPlay"))
            {
                _HideOperFunc.Call<LuaTable, bool>(_UITutorialPlayTable, false);
            }
        }

        private void OnEnterWait(ClientEvent eve)
        {
            if (skipTutorial)
            {
                return;
            }
            // Each wait event starts its own coroutine, so overlapping waits can each call
            // ShowTutorial once the fly count reaches zero.
            StartCoroutine(ShowNextTutorial());
        }

        private void ShowLevelTutorail()
        {
            if (_ShowTutorialFunc != null)
            {
                _ShowTutorialFunc.Call<LuaTable>(_UITutorialPlayTable);
            }
        }

        /// <summary>
        /// Checked at the top of each handler. Coroutines that are already running are not
        /// affected.
        /// </summary>
        public bool skipTutorial = false;
    }
}
