/*
 * Evaluates a swap. Selecting the same cell twice is treated as a double-click activation;
 * otherwise the board decides whether the swap matches, forms a special combination or is blocked.
 * Transitions run synchronously, so the following states read the stored fields during
 * EnterNextState. This method clears those fields and spends a step only after that call returns;
 * a blocked swap spends none.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game {
    public class CheckSwapState : IState<InputStateMachine.eStateType> {
        public CheckSwapState(ChessBoard chessBoard, InputStateMachine stateMachine) {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType {
            get { return InputStateMachine.eStateType.CheckSwap; }
        }

        public bool CanEnter() {
            // Only plain swaps are routed here; a pending tool goes to CheckUseBooster instead.
            return !_stateMachine.UseBooster;
        }

        public void Enter() {
            // With no match list, a non-Normal type and no block, SwapSuccessState qualifies, so
            // the chain runs through SwapSuccess to the step check.
            if (_stateMachine.SelectedPos1 == _stateMachine.SelectedPos2) {
                _stateMachine.SwapType = eSwapType.Bonus_DoubleClick;
                
                var cell = _chessBoard.GetCell(_stateMachine.SelectedPos1);
                if (null != cell) {
                    cell.LockFallingBy(cell);
                    cell.LockSwapBy(cell);
                    cell.SetFlag(512);
                }
                
                _stateMachine.EnterNextState();
                    
                _stateMachine.SwapType = eSwapType.Normal_Normal;
                _chessBoard.ResetSequenceMatchTimes();
                GameSingletonBase<LevelController>.Inst.Level.LevelGoal.UseSteps();
                _chessBoard.OnUserOperation();
                return;
            }
            
            List<MatchResult> matchResultList;
            eSwapType swapType;
            bool swapBlocked;
            // A true result still leads to SwapFail if the swap is blocked; otherwise matches or a
            // special type lead to SwapSuccess.
            if (_chessBoard.CheckSwapResult(_stateMachine.SelectedPos1, _stateMachine.SelectedPos2, out matchResultList, out swapType, out swapBlocked)) {
                _stateMachine.SwapMatchResultList = matchResultList;
                _stateMachine.SwapType = swapType;
                _stateMachine.IsSwapBlocked = swapBlocked;

                // 交换可消除时，锁住炸弹
                for (int i = 0; i < matchResultList.Count; ++i) {
                    var matchResult = matchResultList[i];
                    for (int j = 0; j < matchResult.CellPoss.Length; ++j) {
                        var cell = _chessBoard.GetCell(matchResult.CellPoss[j]);
                        if (null != cell) {
                            cell.LockFallingBy(cell);
                            cell.LockSwapBy(cell);
                            cell.SetFlag(512);
                        }
                    }
                }

                // 如果是魔力组合，则强制消除
                if (swapType != eSwapType.Normal_Normal) {
                    // Both selected cells are locked as well, since they need not appear in any
                    // match result.
                    var cell = _chessBoard.GetCell(_stateMachine.SelectedPos1);
                    if (null != cell) {
                        cell.LockFallingBy(cell);
                        cell.LockSwapBy(cell);
                        cell.SetFlag(512);
                    }

                    cell = _chessBoard.GetCell(_stateMachine.SelectedPos2);
                    if (null != cell) {
                        cell.LockFallingBy(cell);
                        cell.LockSwapBy(cell);
                        cell.SetFlag(512);
                    }
                }
                    
                _stateMachine.EnterNextState();
                
                // Reset only after the chain has read them, so the next swap starts with no
                // results, Normal_Normal and not blocked.
                _stateMachine.SwapMatchResultList = null;
                _stateMachine.SwapType = eSwapType.Normal_Normal;
                _stateMachine.IsSwapBlocked = false;
                _chessBoard.ResetSequenceMatchTimes();
                if (!swapBlocked) {
                    GameSingletonBase<LevelController>.Inst.Level.LevelGoal.UseSteps();
                }
                _chessBoard.OnUserOperation();
            }
            else {
                // With no stored results and a Normal type, SwapFail is the state that qualifies,
                // blocked or not. No step is spent.
                _stateMachine.IsSwapBlocked = swapBlocked;
                _stateMachine.EnterNextState();
                _stateMachine.IsSwapBlocked = false;
            }
        }

        public void Exit() {
        }

        public void Update() {
        }

        private ChessBoard _chessBoard;
        private InputStateMachine _stateMachine;
    }
}
