/*
 * Runs one puzzle level as a state machine. GameStateMachine builds one state object per
 * eStateType. Each state says in CanEnter when it may be entered and calls EnterNextState on the
 * machine when it is done. States pass data through FSMManager.Inst: match results, swap positions
 * and type, the chosen booster, a settlement flag and the count of goal pieces still flying.
 * CheckFallingMatchState fills the match list and ExecuteMatchState consumes and clears it. Cells
 * picked for a match or booster are locked by themselves first and unlocked just before they are
 * cleared or triggered. CheckObstaclesState also listens for successful swaps and holds obstacle
 * handlers keyed by chip id.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Game;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// 游戏状态状态机
    /// </summary>
    public class GameStateMachine : StateMachine<GameStateMachine.eStateType>
    {
        /// <summary>
        /// 状态类型枚举
        /// </summary>
        public enum eStateType
        {
            /// <summary>
            /// GameStateRelations pairs each FromState with the states it may move to. Initialize
            /// leads only to CheckFallingMatch, which fans out to seven states; ExecuteMatch,
            /// ExecuteBooster, CameraMovement and CheckObstacles all return to it. Wait, GameFail
            /// and GameSuccess have no listed successors, and ExecuteBooster appears only as a
            /// FromState.
            /// </summary>
            Initialize,
            CheckFallingMatch,
            ExecuteMatch,
            ExecuteBooster,
            CheckObstacles,
            Wait,
            Reshuffle,
            AddSteps,
            GameFail,
            Settlement,
            GameSuccess,
            CameraMovement,
        }

        /// <summary>
        /// 状态关系图
        /// </summary>
        static StateRelation<eStateType>[] GameStateRelations = new StateRelation<eStateType>[]
        {
            new StateRelation<eStateType>{FromState = eStateType.Initialize, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>{FromState = eStateType.CheckFallingMatch, ToState = eStateType.ExecuteMatch},
            new StateRelation<eStateType>{FromState = eStateType.CheckFallingMatch, ToState = eStateType.CheckObstacles},
            new StateRelation<eStateType>{FromState = eStateType.CheckFallingMatch, ToState = eStateType.CameraMovement},
            new StateRelation<eStateType>{FromState = eStateType.CheckFallingMatch, ToState = eStateType.Settlement},
            new StateRelation<eStateType>{FromState = eStateType.CheckFallingMatch, ToState = eStateType.AddSteps},
            new StateRelation<eStateType>{FromState = eStateType.CheckFallingMatch, ToState = eStateType.Reshuffle},
            new StateRelation<eStateType>{FromState = eStateType.CheckFallingMatch, ToState = eStateType.Wait},
            new StateRelation<eStateType>{FromState = eStateType.ExecuteMatch, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>{FromState = eStateType.ExecuteBooster, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>{FromState = eStateType.Settlement, ToState = eStateType.ExecuteMatch},
            new StateRelation<eStateType>{FromState = eStateType.Settlement, ToState = eStateType.GameSuccess},
            new StateRelation<eStateType>{FromState = eStateType.CameraMovement, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>{FromState = eStateType.CheckObstacles, ToState = eStateType.CheckFallingMatch},
            new StateRelation<eStateType>{FromState = eStateType.AddSteps, ToState = eStateType.GameFail},
            new StateRelation<eStateType>{FromState = eStateType.AddSteps, ToState = eStateType.Wait},
            new StateRelation<eStateType>{FromState = eStateType.Reshuffle, ToState = eStateType.GameFail},
            new StateRelation<eStateType>{FromState = eStateType.Reshuffle, ToState = eStateType.Wait},
        };

        /// <summary>
        /// 结算是否完成
        /// </summary>
        public bool IsSettlementCompleted { get; private set; } = false;
   

        /// <summary>
        /// 重新洗牌失败
        /// </summary>
        public bool IsReshuffleFail { get; set; } = false;

        /// <summary>
        /// Obstacles 状态
        /// </summary>
        public CheckObstaclesState ObstaclesState { get; private set; }

        /// <summary>
        /// The flag only changes when this is called. It becomes true once no steps are usable and
        /// the board holds no bonus pieces, so it stays false while a bonus remains to be played
        /// out.
        /// </summary>
        public void UpdateIsSettlementCompleted()
        {
            IsSettlementCompleted = !LevelController.Inst.Level.LevelGoal.IsCanUseSteps() && !_chessBoard.HasBonusInChessBoard();
        }

        /// <summary>
        /// Initialize is passed to the base as the start state. When recover data exists, the start
        /// state is replaced so a resumed level skips the initial fill.
        /// </summary>
        public GameStateMachine(ChessBoard chessBoard) : base(chessBoard, GameStateRelations, eStateType.Initialize)
        {
            var account = GlobalProfileData.GetInstance().GetRecoverData();
            if (account != null)
            {
                // A resumed level whose goals are all collected starts at Settlement; otherwise it
                // starts at Wait, ready for input.
                if (LevelController.Inst.Level.LevelGoal.IsAllCollected())
                {
                    _startStateType = eStateType.Settlement;
                }
                else
                    _startStateType = eStateType.Wait;
                // On the resume path, initial falling is set up directly here, because Initialize
                // is skipped.
                _chessBoard.InitializeCellFalling();
            }
        }

        /// <summary>
        /// Factory for state objects. Every state except Wait receives the machine so it can call
        /// EnterNextState.
        /// </summary>
        protected override IState<eStateType> NewState(eStateType type)
        {
            switch (type)
            {
                case eStateType.Initialize:
                    return new InitializeState(_chessBoard, this);

                case eStateType.CheckFallingMatch:
                    return new CheckFallingMatchState(_chessBoard, this);

                case eStateType.ExecuteMatch:
                    return new ExecuteMatchState(_chessBoard, this);

                case eStateType.Wait:
                    return new WaitState(_chessBoard);

                case eStateType.AddSteps:
                    return new AddStepsState(_chessBoard, this);

                case eStateType.GameFail:
                    return new GameFailState(_chessBoard, this);

                case eStateType.GameSuccess:
                    return new GameSuccessState(_chessBoard, this);
         
                case eStateType.Reshuffle:
                    return new ReshuffleState(_chessBoard, this);

                case eStateType.Settlement:
                    return new SettlementState(_chessBoard, this);

                case eStateType.CameraMovement:
                    return new CameraMovementState(_chessBoard, this);

                case eStateType.CheckObstacles:
                    // The instance is kept in ObstaclesState so code outside the machine can
                    // register obstacle handlers on it. It is made once: the board has it made
                    // before its chips register (ChessBoard.Setup), and Start keeps it.
                    ObstaclesState = ObstaclesState ?? new CheckObstaclesState(_chessBoard, this);
                    return ObstaclesState;

                case eStateType.ExecuteBooster:
                    return new ExecuteBoosterState(_chessBoard, this);
            }
            // Any enum value without a case here fails loudly instead of returning null.
            throw new Exception("Error State Type: " + type);
        }
    }

    /// <summary>
    /// 加步数状态
    /// </summary>
    public class AddStepsState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        /// <summary>
        /// Makes sure UIContinuePanel is opened only once per entry; Enter resets it.
        /// </summary>
        private bool _isOpenUI = false;

        public AddStepsState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType
        {
            get
            {
                return GameStateMachine.eStateType.AddSteps;
            }
        }

        /// <summary>
        /// Entered only when the level goal reports that no steps can be used.
        /// </summary>
        public bool CanEnter()
        {
            return !LevelController.Inst.Level.LevelGoal.IsCanUseSteps();
        }

        public void Enter()
        {
            // The popup answer arrives as a client event. Registering on each Enter and
            // unregistering in Exit means OnSelect only reacts while this state is active.
            ClientEventManager.instance.RegisterEvent(ClientEventTypeEnum.E_Add_Five_Steps_Popup_Sure, OnSelect);
            _isOpenUI = false;
        }

        private void OnSelect(ClientEvent p_eve)
        {
            // Parameter 0 is the player's choice: true accepts the extra moves.
            bool isSelected = p_eve.GetParameter<bool>(0);
            if (isSelected)
            {
                // Accepting adds exactly 5 steps, plays the sound and records one more extra-moves
                // use with RecoverManager.
                LevelController.Inst.Level.LevelGoal.AddSteps(5);
                WwiseInterface.PostEvent(AK.EVENTS.SE_ITEM_5MOVES);
                RecoverManager.GetInstance().AddExtraMovesTimes();
            }
            // Called on both answers; GameFail and Wait are the listed successors. Accepted: 5
            // steps are usable, so GameFail's CanEnter is false unless IsReshuffleFail is true.
            // Declined: no steps, so GameFail qualifies.
            _stateMachine.EnterNextState();
        }

        public void Exit()
        {
            ClientEventManager.instance.UnRegisterEvent(ClientEventTypeEnum.E_Add_Five_Steps_Popup_Sure, OnSelect);
        }

        /// <summary>
        /// Opens the panel only once no goal pieces are still flying to their counters, so the last
        /// collection finishes before the offer appears.
        /// </summary>
        public void Update()
        {
            if (FSMManager.Inst.GoalCollectFlyCount > 0)
            {
                return;
            }
            if (!_isOpenUI)
            {
                IxneLix.UI.UIManager.Instance.OpenUI("UIContinuePanel");
                _isOpenUI = true;
            }
        }
    }

    /// <summary>
    /// 视角切换状态
    /// </summary>
    public class CameraMovementState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        /// <summary>
        /// Ensures the camera move is started once per entry, even though Update runs every tick.
        /// </summary>
        private bool _hasMove = false;

        public CameraMovementState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType
        {
            get
            {
                return GameStateMachine.eStateType.CameraMovement;
            }
        }

        public bool CanEnter()
        {
            // All three must hold: the level's goals are not all collected, a next camera exists,
            // and the current camera's goals are all collected. Example: with 3 cameras and
            // current Index 1, 3 > 2 passes; at Index 2, 3 > 3 fails, so the last section never
            // moves on.
            return !LevelController.Inst.Level.LevelGoal.IsAllCollected() && LevelController.Inst.Level.Cameras.Count > _chessBoard.Camera.Index + 1 && _chessBoard.Camera.IsAllCollected();
        }

        public void Enter()
        {
            // Player input is off for the whole move, and any selected position is cleared so a
            // half-made swap does not carry into the new section.
            if (IxneLix.Common.Game.Display.GeneralInput.Inst != null)
                IxneLix.Common.Game.Display.GeneralInput.Inst.Enable = false;

            _chessBoard.ClearSelectedPos();
            _hasMove = false;
        }

        /// <summary>
        /// Input comes back when the state is left, whichever path leaves it.
        /// </summary>
        public void Exit()
        {
            if (IxneLix.Common.Game.Display.GeneralInput.Inst != null)
                IxneLix.Common.Game.Display.GeneralInput.Inst.Enable = true;
        }

        public void Update()
        {
            // Waits for flying goal pieces to land before moving, like AddStepsState.
            if (FSMManager.Inst.GoalCollectFlyCount > 0)
            {
                return;
            }
            if (!_hasMove)
            {
                _hasMove = true;
                // The board's MinPos is read before and after SetCamera, because switching camera
                // changes it.
                Position borderPos = _chessBoard.MinPos;

                _chessBoard.SetCamera(_chessBoard.Camera.Index + 1);
                uint distance = Distance.Between(borderPos, _chessBoard.MinPos);
                // The same value, 60, is given both as the camera move time and as the delay
                // before EnterNextState, so CheckFallingMatch resumes when the move is timed to
                // finish.
                int time = 60;
                LevelLogicDelegate.Inst.RaiseMoveCamera(_chessBoard.Camera.Index, time);
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    _stateMachine.EnterNextState();
                }, (int)time);
            }
        }
    }


    /// <summary>
    /// 检测棋盘落子后是否产生三消状态
    /// </summary>
    public class CheckFallingMatchState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public CheckFallingMatchState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType
        {
            get
            {
                return GameStateMachine.eStateType.CheckFallingMatch;
            }
        }

        public bool CanEnter()
        {
            return true;
        }

        public void Enter()
        {
            // During settlement, this state passes straight on at Enter instead of re-enabling
            // input.
            if (FSMManager.Inst.HasInSettlement)
            {
                _stateMachine.EnterNextState();
            }
            else
            {
                if (IxneLix.Common.Game.Display.GeneralInput.Inst != null)
                    IxneLix.Common.Game.Display.GeneralInput.Inst.Enable = true;
            }
        }

        public void Exit()
        {

        }

        public void Update()
        {
            List<MatchResult> result;
            // Matches are only looked for once the initial fill has fallen and the board returns a
            // global match list.
            if (_chessBoard.IsInitializeFalling() && _chessBoard.GetGlobalMatchList(out result))
            {
                // If the list comes back true but empty, this Update neither moves on nor checks
                // stability, and the state waits for a later Update.
                if (result.Count > 0)
                {
                    for (int i = 0; i < result.Count; i++)
                    {
                        MatchResult matchResult = result[i];
                        for (int j = 0; j < matchResult.CellPoss.Length; j++)
                        {
                            Cell cell = _chessBoard.GetCell(matchResult.CellPoss[j]);
                            if (cell != null)
                            {
                                // Each matched cell locks its own falling and swapping so nothing
                                // moves it before ExecuteMatchState clears it. ExecuteMatchState
                                // releases these same locks with UnLockFallingBy and UnLockSwapBy
                                // on the same cell.
                                cell.LockFallingBy(cell);
                                cell.LockSwapBy(cell);
                            }
                        }
                    }

                    // Results are appended, not assigned, and ExecuteMatchState clears the shared
                    // list after using it.
                    FSMManager.Inst.MatchResultList.AddRange(result);

                    _stateMachine.EnterNextState();
                }
            }
            else
            {
                // With no matches, the state advances only when the board is stable, so cascades
                // finish before obstacles, camera moves, extra moves or settlement are considered.
                if (_chessBoard.IsChessboardStable())
                {
                    _stateMachine.EnterNextState();
                }
            }
        }
    }

    /// <summary>
    /// Obstacles行为
    /// </summary>
    public class ObstaclesAction : IComparable<ObstaclesAction>
    {
        /// <summary>
        /// Only consulted for EObstaclesType.Order actions, limiting them to one run until Reset.
        /// </summary>
        private bool hasExecute = false;
        /// <summary>
        /// One action groups all handlers for the chip ids listed in one obstacles config; Id,
        /// type, swap_execute and chip_ids come from that config.
        /// </summary>
        public ObstaclesAction(PBObstaclesConfig config)
        {
            Handles = new List<Func<bool>>();
            Id = config.id;
            Type = config.type;
            NeedSwapExecute = config.swap_execute;
            ChipIds = config.chip_ids;
        }

        /// <summary>
        /// 操作函数
        /// </summary>
        public List<Func<bool>> Handles { get; private set; }

        /// <summary>
        /// Type
        /// </summary>
        public EObstaclesType Type { get; private set; }

        /// <summary>
        /// 是否交换执行
        /// </summary>
        public bool NeedSwapExecute { get; private set; }
        /// <summary>
        /// ChipIds
        /// </summary>
        public List<uint> ChipIds { get; private set; }

        /// <summary>
        /// Every handler is invoked even after one returns true, and the result is true if any did.
        /// An Order action returns false without running when it has already run since the last
        /// Reset. No handlers means false.
        /// </summary>
        public bool Execute()
        {
            if (Type == EObstaclesType.Order && hasExecute)
            {
                return false;
            }
            hasExecute = true;
            bool success = false;
            for (int i = 0; i < Handles.Count; i++)
            {
                if (Handles[i].Invoke())
                {
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Called by CheckObstaclesState after each successful swap, so Order actions can run again
        /// for the next move.
        /// </summary>
        public void Reset()
        {
            hasExecute = false;
        }

        public int Id { get; private set; }

        /// <summary>
        /// Orders actions by ascending Id, so the sorted list runs lower ids first.
        /// </summary>
        public int CompareTo(ObstaclesAction other)
        {
            if (Id == other.Id)
            {
                return 0;
            }

            if (Id < other.Id)
            {
                return -1;
            }

            return 1;
        }
    }

    /// <summary>
    /// 检测盘面阻碍物状态
    /// </summary>
    public class CheckObstaclesState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        /// <summary>
        /// False means an obstacle pass is still owed for the current swap. OnSwapSuccess clears
        /// it, Enter sets it, and an action that ran clears it again.
        /// </summary>
        private bool _hasExecuteComplete;
        /// <summary>
        /// Kept sorted by Id, which sets the order Enter tries actions in.
        /// </summary>
        private List<ObstaclesAction> _obstaclesActionList = new List<ObstaclesAction>();

        public CheckObstaclesState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
            // Subscribed for the object's lifetime; nothing in this class unsubscribes.
            LevelLogicDelegate.Inst.OnSwapSuccess += OnSwapSuccess;
        }

        public GameStateMachine.eStateType StateType
        {
            get
            {
                return GameStateMachine.eStateType.CheckObstacles;
            }
        }

        /// <summary>
        /// Runs only after a swap, while a pass is still owed, and once the board has settled.
        /// </summary>
        public bool CanEnter()
        {
            bool can = FSMManager.Inst.IsSwap && !_hasExecuteComplete && _chessBoard.IsChessboardStable();
            return can;
        }

        public void AddHandle(Func<bool> handle, uint chipId)
        {
            // A handler joins the first action whose ChipIds contains the chip. A new action is
            // made only when none matches.
            for (int i = 0; i < _obstaclesActionList.Count; i++)
                if (_obstaclesActionList[i].ChipIds.Contains(chipId))
                {
                    _obstaclesActionList[i].Handles.Add(handle);
                    return;
                }
            // If no obstacles config exists for the chip, the handler is dropped and nothing is
            // stored.
            var config = PBChipsManager.GetInstance().GetObstaclesConfig(chipId);
            if (config != null)
            {
                var action = new ObstaclesAction(config);
                action.Handles.Add(handle);
                _obstaclesActionList.Add(action);
                // Sorted on every insert so ascending Id order holds.
                _obstaclesActionList.Sort();
            }
        }

        /// <summary>
        /// Only the first action holding the chip is touched. Removing its last handler removes the
        /// whole action, so a later AddHandle rebuilds it from config.
        /// </summary>
        public void RemoveHandle(Func<bool> handle, uint chipId)
        {
            for (int i = 0; i < _obstaclesActionList.Count; i++)
                if (_obstaclesActionList[i].ChipIds.Contains(chipId))
                {
                    _obstaclesActionList[i].Handles.Remove(handle);
                    // Remove compares delegates, so the same delegate instance used in AddHandle
                    // must be passed.
                    if (_obstaclesActionList[i].Handles.Count == 0)
                    {
                        _obstaclesActionList.RemoveAt(i);
                    }
                    break;
                }
        }
        /// <summary>
        /// True only if the first action holding the chip still has handlers.
        /// </summary>
        public bool HasHandle(uint chipId)
        {
            for (int i = 0; i < _obstaclesActionList.Count; i++)
            {
                if (_obstaclesActionList[i].ChipIds.Contains(chipId))
                {
                    return _obstaclesActionList[i].Handles.Count > 0;
                }
            }
            return false;
        }
        
        public void Enter()
        {
            // Assumes the pass is finished unless an action below reports work done.
            _hasExecuteComplete = true;
            // Obstacles only act while the current camera section still has goals left to collect.
            if (!_chessBoard.Camera.IsAllCollected())
            {
                for (int i = 0; i < _obstaclesActionList.Count; i++)
                {
                    var action = _obstaclesActionList[i];
                    // At most one action acts per entry, lowest Id first. Example with Order
                    // actions A (Id 1) and B (Id 2): the first entry runs A and leaves the pass
                    // open; back through CheckFallingMatch, the next entry finds A already run, so
                    // it runs B; a third entry finds both spent and marks the pass complete.
                    if (action.Execute())
                    {
                        // Leaving the pass open lets CanEnter accept this state again once the
                        // board settles after this action's effects.
                        _hasExecuteComplete = false;
                        break;
                    }
                }
            }
            // Leaves at once in every case; CheckFallingMatch is the only listed successor.
            _stateMachine.EnterNextState();
        }

        void OnSwapSuccess()
        {
            // A swap with no steps left triggers no obstacle work and does not reopen the pass.
            if (LevelController.Inst.Level.LevelGoal.Steps <= 0)
            {
                return;
            }

            // Actions flagged swap_execute run right at swap time, in Id order. Every action is
            // reset afterwards, even those that just ran, so Order actions can act again in the
            // following pass.
            for (int i = 0; i < _obstaclesActionList.Count; i++)
            {
                var action = _obstaclesActionList[i];
                if (action.NeedSwapExecute)
                {
                    action.Execute();
                }
                action.Reset();
            }

            // Reopens the obstacle pass for this swap.
            _hasExecuteComplete = false;
        }

        public void Exit()
        {

        }

        public void Update()
        {

        }
    }

    /// <summary>
    /// 道具状态
    /// </summary>
    public class ExecuteBoosterState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public ExecuteBoosterState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType
        {
            get
            {
                return GameStateMachine.eStateType.ExecuteBooster;
            }
        }

        /// <summary>
        /// Gated only by FSMManager's UseBooster flag, which Enter clears.
        /// </summary>
        public bool CanEnter()
        {
            return FSMManager.Inst.UseBooster;
        }

        public void Enter()
        {
            // Hammer, Corss and Exchange each lock their target cells now and act after a
            // configured delay. Enter moves on right away, so the locks hold those cells until the
            // delayed action releases them.
            if (FSMManager.Inst.BoosterType == eBoosterType.Hammer)
            {
                Cell cell = _chessBoard.GetCell(FSMManager.Inst.BoosterPos1);
                cell.SetFlag(eCellFlag.UpdateSortingLayer);
                // The cell locks itself. The delayed action releases falling, match and swap by
                // the same owner.
                cell.Lock(cell);
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    cell.UnLockFallingBy(cell);
                    cell.UnLockMatchBy(cell);
                    cell.UnLockSwapBy(cell);
                    cell.RemoveFlag(eCellFlag.UpdateSortingLayer);

                    // A bonus chip hit by the hammer is set off as a bonus; any other content is
                    // destroyed by the hammer.
                    if (cell.HasDestroyableChips && cell.FirstDestroyableChip.ChipType == EChipType.CT_Bonus)
                    {
                        cell.TriggerBonus(new BonusTriggerParam());
                    }
                    else
                    {
                        cell.Destroy(new CellDestroyParam(eCellDestroyType.DestroyByHammer));
                    }
                }, Match3Config.HammerDelayDestroyChip);

                // Spending and the use event are skipped while a replay runs, so replays don't use
                // up stock. The item is also not deducted while its booster tutorial applies.
                if (!LevelController.Inst.ReplayLog.IsReplaying)
                {
                    if (!LevelManager.GetInstance().IsBoosterTutorail((int)BoostersType.Booster_3))
                        PlayerData.GetInstance().MinusProp(BoostersType.Booster_3, 1, "level_cost");

                    // 关更使用道具
                    ClientEventHelper.PushEvent(GameEventID.E_Game_LevelUseBooster, (int)BoostersType.Booster_3);

                }
            }
            else if (FSMManager.Inst.BoosterType == eBoosterType.Corss)
            {
                Cell cell = _chessBoard.GetCell(FSMManager.Inst.BoosterPos1);
                cell.SetFlag(eCellFlag.UpdateSortingLayer);
                cell.Lock(cell);
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    cell.RemoveFlag(eCellFlag.UpdateSortingLayer);
                    cell.UnLock(cell);

                    // RocketIncludeSelf is set and one horizontal and one vertical rocket effect
                    // fire from the same cell, giving a cross that also hits the cell itself.
                    var para = new BonusTriggerParam { RocketIncludeSelf = true };
                    cell.TriggerHRocketEffect(para, new BonusTriggerList());
                    cell.TriggerVRocketEffect(para, new BonusTriggerList());

                }, Match3Config.CorssDelayDestroyChip);

                if (!LevelController.Inst.ReplayLog.IsReplaying)
                {
                    if (!LevelManager.GetInstance().IsBoosterTutorail((int)BoostersType.Booster_5))
                        PlayerData.GetInstance().MinusProp(BoostersType.Booster_5, 1, "level_cost");

                    // 关更使用道具
                    ClientEventHelper.PushEvent(GameEventID.E_Game_LevelUseBooster, (int)BoostersType.Booster_5);

                }
            }
            else if (FSMManager.Inst.BoosterType == eBoosterType.Exchange)
            {
                // Exchange uses both booster positions and locks each cell by itself until the
                // delayed swap animation.
                Cell cell1 = _chessBoard.GetCell(FSMManager.Inst.BoosterPos1);
                Cell cell2 = _chessBoard.GetCell(FSMManager.Inst.BoosterPos2);
                cell1.SetFlag(eCellFlag.UpdateSortingLayer);
                cell1.Lock(cell1);
                cell2.SetFlag(eCellFlag.UpdateSortingLayer);
                cell2.Lock(cell2);
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    cell1.RemoveFlag(eCellFlag.UpdateSortingLayer);
                    cell1.UnLock(cell1);
                    cell2.RemoveFlag(eCellFlag.UpdateSortingLayer);
                    cell2.UnLock(cell2);
                    // The swap is played only after both cells are unlocked and their sorting
                    // flags removed.
                    _chessBoard.PlaySwapAnim(FSMManager.Inst.BoosterPos1, FSMManager.Inst.BoosterPos2,true,null,false,true);

                }, Match3Config.SwapDelayDestroyChip);

                if (!LevelController.Inst.ReplayLog.IsReplaying)
                {
                    if (!LevelManager.GetInstance().IsBoosterTutorail((int)BoostersType.Booster_4))
                        PlayerData.GetInstance().MinusProp(BoostersType.Booster_4, 1, "level_cost");

                    // 关更使用道具
                    ClientEventHelper.PushEvent(GameEventID.E_Game_LevelUseBooster, (int)BoostersType.Booster_4);

                }
            }
            // Cleared before leaving so CanEnter won't accept this state again for the same use.
            FSMManager.Inst.UseBooster = false;
            _stateMachine.EnterNextState();
        }

        public void Exit()
        {

        }

        public void Update()
        {

        }
    }


    /// <summary>
    /// 三消消除结算状态
    /// </summary>
    public class ExecuteMatchState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public ExecuteMatchState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType
        {
            get
            {
                return GameStateMachine.eStateType.ExecuteMatch;
            }
        }

        /// <summary>
        /// Releases the self-locks that CheckFallingMatchState put on every matched cell and
        /// removes the sorting-layer flag, so the cells can be cleared and refilled.
        /// </summary>
        void StopSwapStateForCells(List<MatchResult> matchResultList)
        {
            for (int i = 0; i < matchResultList.Count; i++)
            {
                MatchResult matchResult = matchResultList[i];
                for (int j = 0; j < matchResult.CellPoss.Length; j++)
                {
                    Cell cell = _chessBoard.GetCell(matchResult.CellPoss[j]);

                    cell.UnLockFallingBy(cell);
                    cell.UnLockSwapBy(cell);
                    cell.RemoveFlag(eCellFlag.UpdateSortingLayer);
                }
            }
        }

        /// <summary>
        /// Handles three sources in order: matches found after falling, matches from the player's
        /// swap, and bonus swaps. Afterwards the shared lists are cleared.
        /// </summary>
        public void Enter()
        {
            if (FSMManager.Inst.MatchResultList.Count > 0)
            {
                StopSwapStateForCells(FSMManager.Inst.MatchResultList);

                _chessBoard.ExecuteMatchResultList(FSMManager.Inst.MatchResultList);
            }

            // Swap match cells are always unlocked, but a Rainbow_Normal swap doesn't execute its
            // matches here; the bonus trigger below uses them instead.
            if (FSMManager.Inst.SwapMatchResultList.Count > 0)
            {
                StopSwapStateForCells(FSMManager.Inst.SwapMatchResultList);

                if (FSMManager.Inst.SwapType != eSwapType.Rainbow_Normal)
                {
                    _chessBoard.ExecuteMatchResultList(FSMManager.Inst.SwapMatchResultList);
                }
            }

            // Any swap type other than Normal_Normal involves a bonus piece, so a bonus trigger
            // follows.
            if (FSMManager.Inst.SwapType != eSwapType.Normal_Normal)
            {
                // Equal positions mean a single bonus cell is set off in place rather than swapped
                // with another cell.
                if (FSMManager.Inst.SwapPos1 == FSMManager.Inst.SwapPos2)
                {
                    Cell cell = _chessBoard.GetCell(FSMManager.Inst.SwapPos1);
                    if (cell != null)
                    {
                        cell.UnLockFallingBy(cell);
                        cell.UnLockSwapBy(cell);
                        cell.RemoveFlag(eCellFlag.UpdateSortingLayer);
                    }
                    _chessBoard.TriggerBonus(FSMManager.Inst.SwapPos1);
                }
                else
                {
                    Cell cell1 = _chessBoard.GetCell(FSMManager.Inst.SwapPos1);
                    if (cell1 != null)
                    {
                        cell1.UnLockFallingBy(cell1);
                        cell1.UnLockSwapBy(cell1);
                        cell1.RemoveFlag(eCellFlag.UpdateSortingLayer);
                    }
                    Cell cell2 = _chessBoard.GetCell(FSMManager.Inst.SwapPos2);
                    if (cell2 != null)
                    {
                        cell2.UnLockFallingBy(cell2);
                        cell2.UnLockSwapBy(cell2);
                        cell2.RemoveFlag(eCellFlag.UpdateSortingLayer);
                    }

                    EBonusType type = EBonusType.Bonus_None;
                    // For Rainbow_Normal, the bonus type comes from the first swap match result;
                    // other swap types pass Bonus_None.
                    if (FSMManager.Inst.SwapType == eSwapType.Rainbow_Normal && FSMManager.Inst.SwapMatchResultList.Count > 0)
                    {
                        type = FSMManager.Inst.SwapMatchResultList[0].BonusType;
                    }

                    _chessBoard.TriggerBonus(FSMManager.Inst.SwapType, FSMManager.Inst.SwapPos1, FSMManager.Inst.SwapPos2, type);
                }
            }

            // Clears the shared match and swap data so HasMatchOrBonusSwap is false until the next
            // match or swap, then returns to CheckFallingMatch.
            FSMManager.Inst.ClearMatchAndBonusSwap();
            _stateMachine.EnterNextState();
        }

        public void Exit()
        {

        }

        public void Update()
        {

        }

        public bool CanEnter()
        {
            bool can = FSMManager.Inst.HasMatchOrBonusSwap();
            return can;
        }
    }

    /// <summary>
    /// 游戏失败状态
    /// </summary>
    public class GameFailState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;

        private GameStateMachine _stateMachine;

        public GameFailState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType
        {
            get
            {
                return GameStateMachine.eStateType.GameFail;
            }
        }

        public bool CanEnter()
        {
            bool status = true;
            bool hasMove = LevelController.Inst.Level.LevelGoal.IsCanUseSteps();
            // Entered when no steps are usable, or when IsReshuffleFail has been set to true, even
            // with steps left.
            return !hasMove || _stateMachine.IsReshuffleFail == status;
        }

        public void Enter()
        {
            Match3Sound.PlayGameFail();
            ClientEventManager.GetInstance().PushImmediateEvent(ClientEventTypeEnum.E_GameFail);

            LevelController.Inst.ReplayLog.UpdateResult(Common.Config.EPlayResult.Fail);//记录失败
            // Recover data is removed so the constructor of GameStateMachine finds none and a
            // later start does not resume this failed board.
            RecoverManager.GetInstance().RemoveRecoverData();
        }

        public void Exit()
        {
        }

        public void Update()
        {
        }
    }

}
