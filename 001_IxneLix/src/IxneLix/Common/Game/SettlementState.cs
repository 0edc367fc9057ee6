/*
 * Drives the end-of-level sequence after every goal is collected. Each frame it first waits for
 * goal-collection flights and board animations, and it hands any automatic matches back to the
 * outer machine. Otherwise it walks fixed phases: fire the rainbow, kite and other bonus chips on
 * the board, then spend each remaining step to generate a bonus one interval apart, then fire
 * rainbow, kite and other bonuses again. Flags kept on FSMManager make the one-time setup run only
 * once, and the End phase marks settlement complete so CanEnter refuses re-entry.
 */
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game {
    using UnityEngine;

    public class SettlementState : IState<GameStateMachine.eStateType> {
        public SettlementState(ChessBoard chessBoard, GameStateMachine stateMachine) {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType {
            get { return GameStateMachine.eStateType.Settlement; }
        }

        /// <summary>
        /// The End phase sets the completed mark, so once the sequence finishes this state cannot
        /// be entered again.
        /// </summary>
        public bool CanEnter() {
            return GameSingletonBase<LevelController>.Inst.Level.LevelGoal.IsAllCollected() &&
                   !_stateMachine.IsSettlementCompleted;
        }

        /// <summary>
        /// The replay result is recorded as a success here, before any leftover steps are
        /// converted.
        /// </summary>
        public void Enter() {
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseSettlementStateEnter();
            GameSingletonBase<LevelController>.Inst.ReplayLog.UpdateResult(EPlayResult.Success);

            SingletonBase<RecoverManager>.GetInstance().SetRecoverData();
        }

        public void Exit() {
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseSettlementStateExit();
        }

        /// <summary>
        /// Returns true while any chip of the type is on the board, even on frames where nothing
        /// fires, so callers stay in the phase until that type is gone. A successful trigger sets
        /// the cooldown, which drops once per processed Update; a failed trigger leaves it at or
        /// below zero, so it retries next frame. With an interval of 10, two triggers are 10
        /// updates apart.
        /// </summary>
        private bool TriggerBonus(EBonusType bonus) {
            if (HasBonus(bonus)) {
                if (_triggerLeftFrame <= 0) {
                    if (_chessBoard.TriggerSettlementBonus(bonus)) {
                        _triggerLeftFrame = Match3Config.SettlementTriggerBonusIntervalFrame;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Bonus_None works as a wildcard for any bonus; other values need an exact match. An empty
        /// board returns false.
        /// </summary>
        private bool HasBonus(EBonusType bonus) {
            var cells = _chessBoard.Cells;
            for (int i = 0; i < _chessBoard.Cells.Length; i++) {
                if (bonus == EBonusType.Bonus_None) {
                    if (cells[i].GetChipBonusType() != EBonusType.Bonus_None) {
                        return true;
                    }
                } else {
                    if (cells[i].GetChipBonusType() == bonus) {
                        return true;
                    }
                }
            }
            return false;
        }

        public void Update() {
            // 先等连线动画结束
            if (SingletonDestroyOnLoad<FSMManager>.Inst.GoalCollectFlyCount > 0) {
                return;
            }

            // 第一次进入结算状态
            if (!SingletonDestroyOnLoad<FSMManager>.Inst.HasInSettlement) {
                // The flag lives on FSMManager rather than on this object, so OnSettlement and the
                // settlement event fire only once however many frames run here.
                SingletonDestroyOnLoad<FSMManager>.Inst.HasInSettlement = true;

                _chessBoard.OnSettlement();
                MonoBehaviourSingle<ClientEventManager>.GetInstance().PushImmediateEvent(GameEventID.E_Game_Settlement);
            }
            
            // 交换动画，落下动画，炸弹动画没播完，不能结算
            if (!SingletonDestroyOnLoad<FSMManager>.Inst.CanSettlement) {
                return;
            }

            // 结算时会自动连
            // 自动连的元素需要锁上
            List<MatchResult> matchResultList;
            // Automatic matches take priority over every phase: results are queued on FSMManager
            // and control leaves this state before any phase counter is decremented.
            if (_chessBoard.GetGlobalMatchList(out matchResultList) && (matchResultList.Count > 0)) {
                for (int i = 0; i < matchResultList.Count; ++i) {
                    var matchResult = matchResultList[i];
                    for (int j = 0; j < matchResult.CellPoss.Length; ++j) {
                        var cell = _chessBoard.GetCell(matchResult.CellPoss[j]);
                        if (null != cell) {
                            cell.LockFallingBy(cell); // 设置cell的锁定信息
                            cell.LockSwapBy(cell);
                        }
                    }
                }

                SingletonDestroyOnLoad<FSMManager>.Inst.MatchResultList.AddRange(matchResultList);
                _stateMachine.EnterNextState();
                
                return;
            }


            // Both counters may go below zero; zero or less means the wait has elapsed. Frames cut
            // short by the returns above do not count.
            _useLeftFrame--;
            _triggerLeftFrame--;

            switch (_innerState) {
                #region 棋盘上有的情况
                case SettlementInnerState.TriggerRainbow:
                    // While rainbows remain, the exit timer is re-armed each frame. After the last
                    // one is gone, the phase advances on a stable board or at the latest
                    // SettlementTriggerRainbowExitFrame frames later: with 30, a still-animating
                    // board moves on after 30 frames.
                    if (TriggerBonus(EBonusType.Bonus_Rainbow)) {
                        _useLeftFrame = Match3Config.SettlementTriggerRainbowExitFrame;
                    }
                    else {
                        if (_useLeftFrame <= 0 || _chessBoard.IsChessboardStable()) {
                            _innerState = SettlementInnerState.TriggerKite;
                        }
                    }
                    break;
                case SettlementInnerState.TriggerKite:
                    // Same pattern as the rainbow phase, using the kite exit timer.
                    if (TriggerBonus(EBonusType.Bonus_Kite)) {
                        _useLeftFrame = Match3Config.SettlementTriggerKiteExitFrame;
                    }
                    else {
                        if (_useLeftFrame <= 0 || _chessBoard.IsChessboardStable()) {
                            _innerState = SettlementInnerState.TriggerOtherBonus;
                        }
                    }
                    break;
                case SettlementInnerState.TriggerOtherBonus:
                    // No timer fallback here: after the last bonus chip is gone it waits for a
                    // stable board.
                    if (!TriggerBonus(EBonusType.Bonus_None)) {
                        if (_chessBoard.IsChessboardStable()) {
                            _innerState = SettlementInnerState.UseSteps;
                        }
                    }
                    break;
                #endregion

                #region 棋子挨个变成炸弹的情况
                case SettlementInnerState.UseSteps:
                    // Arming the interval only on first entry means the first step is spent one
                    // full interval after this phase begins.
                    if (!SingletonDestroyOnLoad<FSMManager>.Inst.HasInSettlementSteps) {
                        _useLeftFrame = Match3Config.SettlementStepsIntervalFrame;
                        SingletonDestroyOnLoad<FSMManager>.Inst.HasInSettlementSteps = true;
                    }

                    {
                        var levelGoal = GameSingletonBase<LevelController>.Inst.Level.LevelGoal;
                        if (!levelGoal.IsCanUseSteps()) {
                            _innerState = SettlementInnerState.StepsRainbow;
                        } else {
                            // Each elapsed interval spends one step and generates one bonus. With
                            // 3 steps left and an interval of 20, three bonuses appear 20 frames
                            // apart before the phase ends.
                            if (_useLeftFrame <= 0) {
                                Match3Sound.PlayStepFly();
                                levelGoal.UseSteps();
                                _chessBoard.SettlementGenerateBonus();

                                _useLeftFrame = Match3Config.SettlementStepsIntervalFrame;
                            }
                        }
                    }

                    break;
                case SettlementInnerState.StepsRainbow:
                    if (TriggerBonus(EBonusType.Bonus_Rainbow)) {
                        _useLeftFrame = Match3Config.SettlementTriggerRainbowExitFrame;
                    }
                    else {
                        if (_useLeftFrame <= 0 || _chessBoard.IsChessboardStable()) {
                            _innerState = SettlementInnerState.StepsKite;
                        }
                    }
                    break;
                case SettlementInnerState.StepsKite:
                    if (TriggerBonus(EBonusType.Bonus_Kite)) {
                        _useLeftFrame = Match3Config.SettlementTriggerKiteExitFrame;
                    }
                    else {
                        if (_useLeftFrame <= 0 || _chessBoard.IsChessboardStable()) {
                            _innerState = SettlementInnerState.StepsOtherBonus;
                        }
                    }
                    break;
                case SettlementInnerState.StepsOtherBonus:
                    if (!TriggerBonus(EBonusType.Bonus_None)) {
                        if (_chessBoard.IsChessboardStable()) {
                            _innerState = SettlementInnerState.End;
                        }
                    }
                    break;
                #endregion

                // Marking completion before leaving makes CanEnter false for any later attempt.
                case SettlementInnerState.End:
                    _stateMachine.UpdateIsSettlementCompleted();
                    _stateMachine.EnterNextState();
                    break;
            }
        }
        
        public enum SettlementInnerState {
            TriggerRainbow,
            TriggerKite,
            TriggerOtherBonus,
            UseSteps,
            StepsRainbow,
            StepsKite,
            StepsOtherBonus,
            End
        }

        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        /// <summary>
        /// Used as the exit fallback timer in trigger phases and as the step interval in UseSteps.
        /// Both counters start at zero, so the first trigger fires on the first processed frame.
        /// </summary>
        private int _useLeftFrame;
        private int _triggerLeftFrame;
        private SettlementInnerState _innerState = SettlementInnerState.TriggerRainbow;
    }
}
