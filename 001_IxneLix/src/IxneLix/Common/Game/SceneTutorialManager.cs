/*
 * Drives an in-scene tutorial UI whose logic lives in Lua, using a step list loaded from config
 * and the player's saved tutorial progress. Awake subscribes to client events and loads the steps.
 * On battle start, the first use looks up the Lua table "UISceneTutorail" and its functions, then
 * sends it the serialized steps through InitData. Progress is a 1-based step position: progress p
 * means step p-1 is current. The IfTriger methods compare it with each step's trigger type and
 * triggerID, and may store the matched step's triggerID in operID. Coroutines later pass operID or
 * an event id to the Lua ShowTutorial function.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxneLix.Common.ClientEvents;
using IxneLix.UI;
using UnityEngine;
using CKNetwork;
using IxneLix.Common.Config;
using LuaInterface;
using ProtoBuf;
using LuaFramework;


namespace IxneLix.Common.Game
{
	public class SceneTutorialManager : Manager
	{
        /// <summary>
        /// Step list loaded once in Awake; when it is null, every IfTriger check returns false and
        /// StartSceneTutorial does nothing.
        /// </summary>
        PBSceneTutorial _LevelTutorial;
        /// <summary>
        /// Set at the start of LazyInit, so the Lua lookups run at most once even if the table is
        /// missing.
        /// </summary>
        bool _IsInited;
        LuaTable _UITutorialPlayTable;


        LuaFunction _InitDataFunc;
        LuaFunction _HideOperFunc;
        LuaFunction _ShowTutorialFunc;
        LuaFunction _EndTutorialFunc;
        LuaFunction _CommonTutorialFunc;
        /// <summary>
        /// Scene name from the most recent ShowTutorail event; StartSceneTutorial skips its check
        /// while this equals "Portrait_Game".
        /// </summary>
        string _lastSaveScene = string.Empty;

        /// <summary>
        /// triggerID of the matched opera step, set by IfTrigerTutorial or IfTrigerTutorialOpera
        /// and consumed and reset to 0 by StartShowTutorail.
        /// </summary>
        private int  operID = 0;
        /// <summary>
        /// Each handler registered here is unregistered in OnDestroy with the same event and
        /// delegate; keep the two lists in step.
        /// </summary>
        void Awake()
		{
            ClientEventManager.instance.RegisterEvent(ClientEventList.BattleStartServerMessage, StartSceneTutorial);              //引导信息数据设置完成开始触发引导
            ClientEventManager.instance.RegisterEvent(ClientEventList.SceneTutoralCommonMessage, ShowTutorail);                    //触发引导
            ClientEventManager.instance.RegisterEvent(ClientEventList.Client_ShowNoLevelTutorial, ShowNoLevelTutorial);           //开始触发没有关卡引导
            ClientEventManager.instance.RegisterEvent(ClientEventList.Lose, ShowNoLevelTutorial);                                 //输了开始触发没有关卡引导
            _LevelTutorial = AppFacade.Instance.gameConfigManager.GetXmlByName<PBSceneTutorial>("tutorial_");
		}

        /// <summary>
        /// Step i matches progress i+1. An ET_Level step matches when its triggerID equals
        /// chapter-1. For example, chapter 3 with progress 5 returns true if step 4 is ET_Level
        /// with triggerID 2.
        /// </summary>
        public bool IfTrigerTutorial(int chapter, bool bOverride = false, bool IgnoreOper = false)
        {
            if (_LevelTutorial == null)
            {
                return false;
            }
            // Read once; the override pass below may change both this local and the saved value
            // before the main check runs.
            int challengeProgress = SingletonBase<PlayerData>.GetInstance().GetTutorialProgress();

            //通过当前关的序号强制前进进度，修正引导进度不对的问题
            if (bOverride)
            {
                for (int i = 0; i < _LevelTutorial.steps.Count; ++i)
                {
                    if ((_LevelTutorial.steps[i].trigger_type == ETutorialStepTriggerType.ET_Level)
                        && _LevelTutorial.steps[i].triggerID == chapter - 1)
                    {
                        // Progress already points at this level step, so nothing is saved and the
                        // main check below decides.
                        if (i + 1 == challengeProgress)
                        {
                            break;
                        }
                        else if (i + 1 > challengeProgress)
                        {
                            // Moves progress forward only, never back. For example, chapter 2,
                            // progress 1, and a matching step at index 3 save progress 4 and
                            // return true at once.
                            challengeProgress = i + 1;
                            SingletonBase<PlayerData>.GetInstance().SetTutorialProgress(challengeProgress);
                            return true;
                        }
                    }

                    if (_LevelTutorial.steps[i].trigger_type == ETutorialStepTriggerType.ET_Click
                        && _LevelTutorial.steps[i].triggerID == chapter - 1
                        && i + 2 == challengeProgress)  //培养界面的剧情点击引导，可能进度还会往前推进一步
                    {
                        // challengeProgress equals i+2 here, so the index challengeProgress-1 is
                        // at least 1. The Count check keeps it inside the list.
                        if (challengeProgress <= _LevelTutorial.steps.Count
                            && _LevelTutorial.steps[challengeProgress - 1].triggerID == chapter - 1)
                        {
                            // Saves progress as i+1, the position of this ET_Click step.
                            challengeProgress = i + 1;
                            SingletonBase<PlayerData>.GetInstance().SetTutorialProgress(challengeProgress);
                            break;
                        }
                    }
                }
            }

            for (int i = 0; i < _LevelTutorial.steps.Count; ++i)
            {
                if ((_LevelTutorial.steps[i].trigger_type == ETutorialStepTriggerType.ET_Level)
                    && _LevelTutorial.steps[i].triggerID == chapter - 1)
                {
                    // && binds tighter than ||, so for chapter 2 a matching level step also fires
                    // while progress is still at or before it.
                    if (challengeProgress == (i + 1) || challengeProgress <= i && chapter == 2)//第二关的引导为镜头回正和欢迎信息 表现特殊
                    {
                        return true;
                    }
                }

                // Steps are scanned in order and the first match returns, so a level match at a
                // lower index wins over an opera step.
                if (_LevelTutorial.steps[i].trigger_type == ETutorialStepTriggerType.ET_Opera
                    && challengeProgress == (i + 1))
                {
                    operID = (int)_LevelTutorial.steps[i].triggerID;
                    // StartSceneTutorial passes IgnoreOper true, so an opera step at the current
                    // progress never opens the UI from there and leaves operID at 0.
                    if (IgnoreOper)
                    {
                        operID = 0;
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// A read-only check: true only when the current step is ET_Opera with this triggerID. It
        /// sets neither operID nor progress.
        /// </summary>
        public bool IfTrigerTutorialPlus(int operid)
        {
            if (_LevelTutorial == null)
            {
                return false;
            }
            int challengeProgress = SingletonBase<PlayerData>.GetInstance().GetTutorialProgress();

            for (int i = 0; i < _LevelTutorial.steps.Count; ++i)
            {
                if ((_LevelTutorial.steps[i].trigger_type == ETutorialStepTriggerType.ET_Opera)
                      && challengeProgress == (i + 1) && (int)_LevelTutorial.steps[i].triggerID == operid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans opera steps only. Progress exactly on one stores its triggerID and returns true.
        /// </summary>
        public bool IfTrigerTutorialOpera(int operid)
        {
            if (_LevelTutorial == null)
            {
                return false;
            }
            int challengeProgress = SingletonBase<PlayerData>.GetInstance().GetTutorialProgress();

            for (int i = 0; i < _LevelTutorial.steps.Count; ++i)
            {
                if ((_LevelTutorial.steps[i].trigger_type == ETutorialStepTriggerType.ET_Opera))
                {
                    if (challengeProgress == (i + 1))
                    {
                        operID = (int)_LevelTutorial.steps[i].triggerID;
                        return true;
                    }
                    else if (challengeProgress > (i + 1) && challengeProgress <= _LevelTutorial.steps.Count
                        && _LevelTutorial.steps[i].triggerID == _LevelTutorial.steps[challengeProgress - 1].triggerID)
                    {
                        operID = (int)_LevelTutorial.steps[i].triggerID;
                        break;
                    }
                }
            }
            return false;
        }

        void Start()
        {

		}         
       
        void OnDestroy()
        {
            ClientEventManager.instance.UnRegisterEvent(ClientEventList.BattleStartServerMessage, StartSceneTutorial, true);
            ClientEventManager.instance.UnRegisterEvent(ClientEventList.SceneTutoralCommonMessage, ShowTutorail, true);
            ClientEventManager.instance.UnRegisterEvent(ClientEventList.Client_ShowNoLevelTutorial, ShowNoLevelTutorial, true);
            ClientEventManager.instance.UnRegisterEvent(ClientEventList.Lose, ShowNoLevelTutorial, true);

            // Each Dispose pairs with an AddRef in LazyInit.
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
            if (this._EndTutorialFunc != null)
            {
                this._EndTutorialFunc.Dispose();
            }
            if (this._CommonTutorialFunc != null)
            {
                this._CommonTutorialFunc.Dispose();
            }
        }

        private void LazyInit()
        {
            if (_IsInited)
            {
                return ;
            }

            // Set before any lookup, so a failed lookup is not retried on later battle starts.
            _IsInited = true;
            LuaManager manager = AppFacade.Instance.LuaManager;
            this._UITutorialPlayTable = manager.GetTable("UISceneTutorail");
            if (_UITutorialPlayTable != null)
            {
                _UITutorialPlayTable.AddRef();
                _InitDataFunc = _UITutorialPlayTable.GetLuaFunction("InitData");
                if (_InitDataFunc != null)
                {
                    _InitDataFunc.AddRef();
                }
                _ShowTutorialFunc = _UITutorialPlayTable.GetLuaFunction("ShowTutorial");
                if (_ShowTutorialFunc != null)
                {
                    _ShowTutorialFunc.AddRef();
                }
               
                _EndTutorialFunc = _UITutorialPlayTable.GetLuaFunction("EndTutorial");
                if (_EndTutorialFunc != null)
                {
                    _EndTutorialFunc.AddRef();
                }
                _CommonTutorialFunc= _UITutorialPlayTable.GetLuaFunction("CommonShowTutorial");
                if(_CommonTutorialFunc!= null)
                {
                    _CommonTutorialFunc.AddRef();
                }
            }

            // Sends the step list to Lua right after the lookups; it runs only on this first call.
            CallInitFunc(_LevelTutorial);
        }

        private void ClearData()
        { 
        }
        /// <summary>
        /// 发送datatable列表到lua中
        /// </summary>
        /// <param name="tutorial"></param>
        private void CallInitFunc(PBSceneTutorial tutorial)
        {
            // Writes the protobuf message into a BitMemStream, copies it into a MemoryStream, and
            // hands the bytes to Lua as a LuaByteBuffer. The table is passed as the first
            // argument, like a Lua method's self.
            BitMemStream bitMemStream = new BitMemStream(false);
            bitMemStream.WirtePB(tutorial);
            bitMemStream.Invert();
            MemoryStream arg2 = new MemoryStream();
            ((IStream)bitMemStream).Serial(ref arg2);
            LuaByteBuffer buffer = new LuaByteBuffer(arg2.ToArray());
            this._InitDataFunc.Call<LuaTable, LuaByteBuffer>(this._UITutorialPlayTable, buffer);
            arg2.Dispose();
        }

        /// <summary>
        /// 开局
        /// </summary>
        /// <param name="evt"></param>
        private void StartSceneTutorial(ClientEvent evt)
        {
            if (SceneMgr.Instance.IsEditorScene())
            {
                return;
            }

            if (_LevelTutorial != null)
            {
                LazyInit();

                // Skipped while the last ShowTutorail event named "Portrait_Game"; there the
                // tutorial UI is closed instead.
                if (_InitDataFunc != null && !string.Equals(_lastSaveScene, "Portrait_Game") == true )
                {
                    int chapter = SingletonBase<PlayerData>.GetInstance().GetChapter();
                    // Opens the tutorial UI when a level step matches this chapter, and closes any
                    // open copy otherwise, so a stale tutorial does not carry into a new battle.
                    if (AppFacade.Instance.SceneTutorialMgr.IfTrigerTutorial(chapter,false,true))
                    {
                        UIManager.Instance.OpenUI("UISceneTutorail");
                    }
                    else if (UIManager.Instance.IsUIOpen("UISceneTutorail") == true)
                    {
                        UIManager.Instance.CloseUI("UISceneTutorail");
                    }
                }
            }
        }


        /// <summary>
        /// Handles both Client_ShowNoLevelTutorial and Lose; an event with no parameters is
        /// ignored.
        /// </summary>
        void ShowNoLevelTutorial(ClientEvent evt)
        {
            if (evt.GetLength() > 0)
            {
                int id = evt.GetParameter<int>(0);
                // Cancels any pending StartShowTutorail or earlier no-level coroutine, so only the
                // newest request reaches Lua.
                this.StopAllCoroutines();
                StartCoroutine(StartShowNolevelTutorail(id));
            }
        }

        IEnumerator StartShowNolevelTutorail(int id)
        {
            // Polls once per frame until the main UI is loaded and, if it is open, has finished
            // its opening animation.
            while (false == UIManager.Instance.IsUILoaded("UIMain"))
            {
                yield return null;
            }

            if (UIManager.Instance.IsUIOpen("UIMain"))
            {
                // 必须等待“首页”打开动画播放完成
                while (UIManager.Instance.IsUIPlayAnimation("UIMain"))
                {
                    yield return null;
                }
            }
            // Also stores the opera triggerID in operID as a side effect. The event id, not
            // operID, is what goes to Lua below.
            if (AppFacade.Instance.SceneTutorialMgr.IfTrigerTutorialOpera(0))
            {
                              
                if (false == UIManager.Instance.IsUIOpen("UISceneTutorail"))
                {

                    // When the tutorial UI is not open yet, ShowTutorial is called from the open
                    // callback so the Lua side has its UI to work with.
                    UIManager.Instance.OpenUIWithCB("UISceneTutorail", delegate ()
                    {
                        if (this._ShowTutorialFunc != null)
                        {
                            this._ShowTutorialFunc.Call<LuaTable,int>(this._UITutorialPlayTable,id);
                        }
                    });
                }
                else
                {
                    if (this._ShowTutorialFunc != null)
                    {
                        this._ShowTutorialFunc.Call<LuaTable, int>(this._UITutorialPlayTable, id);
                    }
                }

            }
        }


        /// <summary>
        /// Parameter 1, when present, is the current scene name; it is saved in _lastSaveScene
        /// before the "Portrait_Game" check.
        /// </summary>
        public void ShowTutorail(ClientEvent evt)
        {
            if (SceneMgr.Instance.IsEditorScene())
            {
                return;
            }

            if (evt.GetLength() > 1)
            {
                string curScene = evt.GetParameter<string>(1);
                _lastSaveScene = curScene;
                if (string.Equals(curScene, "Portrait_Game") == true)
                {
                    if (UIManager.Instance.IsUIOpen("UISceneTutorail") == true)
                    {
                        UIManager.Instance.CloseUI("UISceneTutorail");
                    }
                    return;
                }
            }
            // Restarting replaces any earlier pending show, so only one ShowTutorial call is made
            // per latest event.
            this.StopAllCoroutines();
            StartCoroutine(StartShowTutorail());
        }

        IEnumerator StartShowTutorail()
        {
            while (false == UIManager.Instance.IsUILoaded("UIMain"))
            {
                yield return null;
            }

            if (UIManager.Instance.IsUIOpen("UIMain"))
            {
                // 必须等待“首页”打开动画播放完成
                while (UIManager.Instance.IsUIPlayAnimation("UIMain"))
                {
                    yield return null;
                }
            }

            // This coroutine does not open the tutorial UI itself; it waits each frame until
            // another path, such as StartSceneTutorial, has opened it.
            while(UIManager.Instance.IsUIOpen("UISceneTutorail") == false)
            {
                yield return null;
            }

            if (this._ShowTutorialFunc != null)
            {
                // Exceptions from the Lua call are caught here, so operID is still reset below.
                try
                {
                    this._ShowTutorialFunc.Call<LuaTable, int>(this._UITutorialPlayTable, operID);
                }
                catch(Exception)
                { 
                }
            }
            // Reset so the next show does not reuse this opera id.
            operID = 0;
        }

        public void CommonShowTutorial()
        {
            CallFunc(_CommonTutorialFunc);
        }

        /// <summary>
        /// EndTutorial is called only while the tutorial UI is open.
        /// </summary>
        public void EndTutorail()
        {
            if (UIManager.Instance.IsUIOpen("UISceneTutorail") == true)
            {
                CallFunc(_EndTutorialFunc);
            }
        }

        /// <summary>
        /// Calls a cached Lua function with the table as its only argument. A null function does
        /// nothing, and exceptions from the call are caught and dropped.
        /// </summary>
        private void CallFunc(LuaFunction func)
        {
            if (func != null)
            {
                try
                {
                    func.Call<LuaTable>(this._UITutorialPlayTable);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
