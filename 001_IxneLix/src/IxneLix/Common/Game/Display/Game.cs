/*
 * Runs one level scene. Awake creates one GameObject per listed listener type and subscribes to
 * the client game events, Start launches the LoadScene coroutine, and OnDestroy undoes both the
 * subscriptions and the writer states. LoadScene waits for GameManager and prepares fresh or
 * recovered level data. It then calls Setup on every listener and the FSM, and waits until the
 * board's chip spines and a fixed set of effects have loaded. After that it closes the tips UI and
 * pushes E_EndLoading. From then on, the handlers relay pause, resume, start, booster and success
 * events to the listeners, the ChessBoard, the camera and the FSM.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using IxneLix.FileWriter;
using IxneLix.Game;
using IxneLix.UI;
using LuaFramework;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class Game : MonoBehaviour
    {
        /// <summary>
        /// Handed to Spawner.Inst.Root in LoadScene before any listener's Setup runs.
        /// </summary>
        public Transform Root;

        /// <summary>
        /// Every type here must implement IGameListener, because Awake casts with as and a
        /// non-listener would add null. The list order sets the order of every Setup, OnStart,
        /// OnPause and OnResume call.
        /// </summary>
        private static Type[] SingletonTypes = new Type[]
        {
            typeof(GravityTipController),
            typeof(LevelDisplayController),
            typeof(CameraController),
            typeof(FrameSchedule),
            typeof(SwapTipController),
            typeof(Spawner),
            typeof(RainbowEffectCached),
            typeof(LevelController),
        };

        /// <summary>
        /// Filled in Awake in SingletonTypes order and never changed afterwards.
        /// </summary>
        private List<IGameListener> _GameListeners = new List<IGameListener>();
        /// <summary>
        /// Stays null until LoadScene reads it after listener setup. Until then, the skip, booster,
        /// pause and resume handlers check it and drop their events.
        /// </summary>
        private ChessBoard _chessBoard;
        /// <summary>
        /// Holds the instances requested in InitAllEff only until WaitPreload finishes. ClearAllEff
        /// then hands them back and empties this list and the one below.
        /// </summary>
        List<SpineInstance> _Spines = new List<SpineInstance>();
        List<ParticleInstance> _Effects = new List<ParticleInstance>();

        private void Awake()
        {
            // The replay log writer runs for the life of the level and the player resource writer
            // is paused for it. OnDestroy reverses both, so the two calls must stay paired.
            ReplayLogWriter.GetInstance().Start();
            ReplayLogWriter.GetInstance().Resume();

            PlayerResDataWriter.GetInstance().Suspend();

            //监听客户端事件
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_Skip_Settlement, OnSkipSettlement);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_Try_Select_Booster, OnSelectBooster);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_Pause, OnPause);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_Resume, OnResume);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_Settlement, OnSettlement);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_StartSettlement, OnStartSettlement);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_Start, OnStart);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_Success, OnSuccess);
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_ShowChessBoard, OnShowChessBoard);

            AppFacade.Instance.TutorialManager.ClearData();
            
            for (int i = 0; i < SingletonTypes.Length; ++i)
            {
                // AddComponent runs the new component's Awake at once. For GameSingletonBase types
                // this means Inst is already set when the loop moves on.
                GameObject gameObject = new GameObject(SingletonTypes[i].Name);
                _GameListeners.Add(gameObject.AddComponent(SingletonTypes[i]) as IGameListener);
            }

            ALog.Info("ABTest:{0} {1}", SingletonBase<PlayerData>.GetInstance().GetABTestGroup(), SingletonBase<LevelManager>.GetInstance().GetLevelName(SingletonBase<PlayerData>.GetInstance().GetChapter()));
        }

        private void OnDestroy()
        {
            ReplayLogWriter.GetInstance().Suspend();
            PlayerResDataWriter.GetInstance().Resume();

            //移除客户端事件
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_Skip_Settlement, OnSkipSettlement);
            // Each handler must be the same method that Awake registered, or the removal misses
            // and a destroyed Game keeps receiving events.
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_Try_Select_Booster, OnSelectBooster);
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_Pause, OnPause);
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_Resume, OnResume);
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_Settlement, OnSettlement);
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_StartSettlement, OnStartSettlement);
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_Start, OnStart);
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_Success, OnSuccess);
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_ShowChessBoard, OnShowChessBoard);

            // Closes the panel that LoadScene opened when the scene object goes away.
            UIManager.Instance.ForceCloseUI("UIGamePanel", null);
        }

        private void Start()
        {
            // Unity runs Start after Awake, so every listener exists before LoadScene calls Setup
            // on them.
            SingletonBase<RecoverManager>.GetInstance().ClearRecoverFlag();

            StartCoroutine(LoadScene());
        }

        private void OnSettlement(ClientEvent eve)
        {

        }

        /// <summary>
        /// Requests one spine or particle instance per effect used in play and keeps it, so
        /// WaitPreload can poll until each has loaded its object.
        /// </summary>
        void InitAllEff()
        {
            _Spines.Add(MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(Match3Config.KiteFlyingPrefab, ESpineType.Bonus));
            _Effects.Add(MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteTrailEffect, EParticleType.KiteTrailEffect));
            _Effects.Add(MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteEffect, EParticleType.KiteEffect));
            _Effects.Add(MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.BombEffect, EParticleType.BombEffect));
            _Effects.Add(MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RocketMissile, EParticleType.HRocketEffect));
            _Effects.Add(MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEffect, EParticleType.RainbowEffect));
            _Effects.Add(MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowLightPathEffect, EParticleType.RainbowLightPathEffect));
            _Effects.Add(MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEndEffect, EParticleType.RainbowEndEffect));
            _Spines.Add(MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(Match3Config.CellDestroyByBonusEffect, ESpineType.Other));
            _Effects.Add(MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance("vfx_caiqiu", EParticleType.RainbowEffect));

            // Adds one particle instance per entry of DestroyChipDefaultEffect, using the entry's
            // value as the prefab and EParticleType.Other as the type.
            foreach (var kv in Match3Config.DestroyChipDefaultEffect)
            {
                _Effects.Add(MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(kv.Value, EParticleType.Other));
            }
        }

        /// <summary>
        /// Returns every preloaded instance to its manager through AddCache and empties both lists,
        /// so a later InitAllEff starts from nothing.
        /// </summary>
        void ClearAllEff()
        {
            for (int i = 0; i < _Spines.Count; ++i)
            {
                MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(_Spines[i]);
            }
            _Spines.Clear();

            for (int i = 0; i < _Effects.Count; ++i)
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_Effects[i]);
            }
            _Effects.Clear();
        }

        /// <summary>
        /// Polls once per frame until every spine has a SpineObj and every effect has a
        /// ParticleObj. With both lists empty, it ends on the first pass.
        /// </summary>
        System.Collections.IEnumerator WaitPreload()
        {
            while (true)
            {
                bool wait = false;

                for (int i = 0; i < _Spines.Count; ++i)
                {
                    if (_Spines[i].SpineObj == null)
                    {
                        wait = true;
                        break;
                    }
                }

                // Effects are checked only once all spines are ready, since one missing spine
                // already means another frame is needed.
                if (!wait)
                {
                    for (int i = 0; i < _Effects.Count; ++i)
                    {
                        if (_Effects[i].ParticleObj == null)
                        {
                            wait = true;
                            break;
                        }
                    }
                }

                if (wait)
                {
                    yield return null;
                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// Needs _chessBoard to be set, which LoadScene does just before starting this. It gathers
        /// the display chip of every chip in every cell, then waits for their spines.
        /// </summary>
        System.Collections.IEnumerator WaitLevelSetup()
        {
            var cells = _chessBoard.Cells;
            var displayChips = new List<DisplayChip>();

            for (int i = 0; i < cells.Length; ++i)
            {
                var chips = cells[i].Chips;
                for (int j = 0; j < chips.Length; ++j)
                {
                    var dc = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips[j]);

                    // Chips without a display object are left out, so they are never waited on.
                    if (dc != null)
                    {
                        displayChips.Add(dc);
                    }
                }
            }

            // Yields a frame whenever any collected chip's spine object is still null. It ends
            // only when the whole list is loaded.
            while (true)
            {
                bool wait = false;

                for (int i = 0; i < displayChips.Count; ++i)
                {
                    if (displayChips[i].m_spine.SpineObj == null)
                    {
                        wait = true;
                        break;
                    }
                }

                if (wait)
                {
                    yield return null;
                    continue;
                }

                break;
            }
        }

        private System.Collections.IEnumerator LoadScene()
        {
            // Nothing below runs until the GameManager reports it is initialized.
            while (!GameManager.initialize)
            {
                yield return null;
            }

            // A game-state start with no recover data is a fresh play. It loads the current level
            // data and discards stored recovery. When recover data exists it is kept, and
            // OnEndLoading later pushes E_Game_RecoverGame.
            if (SingletonBase<GlobalProfileData>.GetInstance().GameState == GlobalProfileData.PlayState.E_Game &&
                SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData() == null)
            {
                SingletonBase<GlobalProfileData>.GetInstance().SetLevelData(SingletonBase<LevelManager>.GetInstance().GetCurrentLevelData());
                SingletonBase<RecoverManager>.GetInstance().RemoveRecoverData();
            }

            // Set before the Setup loop so the Spawner has its root during listener setup.
            Spawner.Inst.Root = Root;

            for (int i = 0; i < _GameListeners.Count; ++i)
            {
                _GameListeners[i].Setup();
            }

            // The FSM is set up after all listeners, and it is started in OnStart only after their
            // OnStart.
            SingletonDestroyOnLoad<FSMManager>.Inst.Setup();

            CameraController.GetInstance().HideCamera();

            // The board is taken from LevelController only after every listener's Setup has run.
            _chessBoard = LevelController.Inst.Level.ChessBoard;
            UIManager.Instance.OpenUI("UIGamePanel");
            // Order matters: chip spines are awaited first, then the extra effects are requested
            // and awaited, and only then are they returned to the caches.
            yield return StartCoroutine(WaitLevelSetup());

            InitAllEff();
            yield return StartCoroutine(WaitPreload());
            ClearAllEff();

            // E_EndLoading and OnEndLoading run only once the tips UI has finished closing.
            UIManager.Instance.CloseUI("UITips", () =>
            {
                ClientEventHelper.PushEvent(GameEventID.E_EndLoading);
                OnEndLoading();
            });
        }

        private void OnSkipSettlement(ClientEvent eve)
        {
            if (_chessBoard != null)
            {
                _chessBoard.SkipSettlement();
            }
        }

        private void OnSelectBooster(ClientEvent eve)
        {
            if (_chessBoard != null)
            {
                var id = eve.GetParameter<int>(0);
                // Enum.IsDefined accepts only declared eBoosterType values. Any other id clears
                // the current selection, and only if a booster is selected.
                if (Enum.IsDefined(typeof (eBoosterType), id))
                {
                    _chessBoard.SetSelectedBooster((eBoosterType) id);
                }
                else if (_chessBoard.SelectedBooster != null)
                {
                    _chessBoard.ClearSelectedPos();
                }
            }
        }

        private void OnResume(ClientEvent eve)
        {
            if (_chessBoard != null)
            {
                for (int i = 0; i < _GameListeners.Count; ++i)
                {
                    _GameListeners[i].OnResume();
                }
            }
        }

        private void OnPause(ClientEvent eve)
        {
            if (_chessBoard != null)
            {
                for (int i = 0; i < _GameListeners.Count; ++i)
                {
                    _GameListeners[i].OnPause();
                }
            }
        }

        /// <summary>
        /// Unlike pause and resume, this is not gated on the board. Listeners get OnStart first,
        /// then the FSM starts, then the chapter is recorded.
        /// </summary>
        private void OnStart(ClientEvent eve)
        {
            for (int i = 0; i < _GameListeners.Count; ++i)
            {
                _GameListeners[i].OnStart();
            }

            SingletonDestroyOnLoad<FSMManager>.Inst.Start();

            NewbieBI.RecordChapter();
        }

        private void OnSuccess(ClientEvent eve)
        {
            // The camera is hidden only in the callback, after the board has finished ending; then the
            // player goes back to the home (Lua Home.Enter).
            ChessBoardController.End(() => { CameraController.GetInstance().HideCamera(); ClientEventHelper.PostTableEventToLua("Home", "Enter"); });
        }

        private void OnShowChessBoard(ClientEvent eve)
        {
            CameraController.GetInstance().ShowCamera();
            // A level with no preview cameras starts the board here. With one or more, it is not
            // started in this handler.
            if (LevelController.Inst.Level.Cameras.Count <= 0)
            {
                ChessBoardController.Start(() => { });
            }
        }

        private void OnEndLoading()
        {
            // Recovery takes priority: with recover data in game state, only E_Game_RecoverGame is
            // pushed and no panels are opened here.
            if (SingletonBase<GlobalProfileData>.GetInstance().GameState == GlobalProfileData.PlayState.E_Game && SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData() != null)
            {
                ClientEventHelper.PushEvent(GameEventID.E_Game_RecoverGame);
            }
            else
            {
                // A camera preview runs only with two or more cameras, and the panels open when it
                // finishes. With zero or one camera, they open at once without a preview.
                if (LevelController.Inst.Level.Cameras.Count > 1)
                {
                    CameraController.GetInstance().ShowCamera();
                    CameraController.GetInstance().Preview(LevelController.Inst.Level.Cameras,
                    () =>
                    {
                        ClientEventHelper.PushEvent(GameEventID.E_Game_OpenGamePanel);
                        ClientEventHelper.PushEvent(GameEventID.E_Game_OpenGoalPanel);
                    });
                }
                else
                {
                    ClientEventHelper.PushEvent(GameEventID.E_Game_OpenGamePanel);
                    ClientEventHelper.PushEvent(GameEventID.E_Game_OpenGoalPanel);
                }
            }
        }

        private void OnStartSettlement(ClientEvent eve)
        {
            // Only sets the FSM's CanSettlement flag, and nothing here resets it.
            SingletonDestroyOnLoad<FSMManager>.Inst.CanSettlement = true;
        }
    }
}
