/*
 * Commits a successful swap to FSMManager for the outer loop, then moves on to the step check. A
 * double-click is recorded directly with no animation. A normal or special swap is recorded only
 * inside the callback passed to PlaySwapAnim.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game {
    public class SwapSuccessState : IState<InputStateMachine.eStateType> {
        public SwapSuccessState(ChessBoard chessBoard, InputStateMachine stateMachine) {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType {
            get { return InputStateMachine.eStateType.SwapSuccess; }
        }

        /// <summary>
        /// A blocked swap never qualifies; otherwise any match result or any special type does.
        /// </summary>
        public bool CanEnter() {
            if (_stateMachine.IsSwapBlocked) {
                return false;
            }

            if (null != _stateMachine.SwapMatchResultList && _stateMachine.SwapMatchResultList.Count > 0) {
                return true;
            }

            if (_stateMachine.SwapType != eSwapType.Normal_Normal) {
                return true;
            }

            return false;
        }

        public void Enter() {
            _chessBoard.InitializeCellFalling();
            if (_stateMachine.SwapType == eSwapType.Bonus_DoubleClick) {
                SingletonDestroyOnLoad<FSMManager>.Inst.SwapType = _stateMachine.SwapType;
                SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos1 = _stateMachine.SelectedPos1;
                SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos2 = _stateMachine.SelectedPos2;
            }
            else {
                // Captured into locals because CheckSwapState clears the machine's fields as soon
                // as this transition chain returns, and the callback may run after that.
                var matchResultList = _stateMachine.SwapMatchResultList;
                var swapType = _stateMachine.SwapType;
                var pos1 = _stateMachine.SelectedPos1;
                var pos2 = _stateMachine.SelectedPos2;
                
                _chessBoard.PlaySwapAnim(
                    _stateMachine.SelectedPos1,
                    _stateMachine.SelectedPos2,
                    true,
                    () => {
                        // Results are appended to whatever FSMManager already holds. A special
                        // combination also records its type and both positions.
                        if (null != matchResultList && matchResultList.Count > 0) {
                            SingletonDestroyOnLoad<FSMManager>.Inst.SwapMatchResultList.AddRange(matchResultList);
                        }

                        if (swapType != eSwapType.Normal_Normal) {
                            SingletonDestroyOnLoad<FSMManager>.Inst.SwapType = swapType;
                            SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos1 = pos1;
                            SingletonDestroyOnLoad<FSMManager>.Inst.SwapPos2 = pos2;
                        }
                    },
                    _stateMachine.IsSwapBlocked,
                    false
                );
            }

            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseSwapSuccess();
            _stateMachine.EnterNextState();
        }

        public void Exit() {
        }

        public void Update() {
        }

        private ChessBoard _chessBoard;
        private InputStateMachine _stateMachine;
    }
}
