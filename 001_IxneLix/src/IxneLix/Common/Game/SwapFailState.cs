/*
 * Handles a swap that clears nothing or is blocked. CanEnter is true when blocked, or when there
 * are no results and the type is Normal_Normal, the exact complement of SwapSuccessState. On entry
 * it plays the swap animation with the failure flag and no callback, then returns to waiting.
 */
namespace IxneLix.Common.Game {
    public class SwapFailState : IState<InputStateMachine.eStateType> {
        public SwapFailState(ChessBoard chessBoard, InputStateMachine stateMachine) {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType {
            get { return InputStateMachine.eStateType.SwapFail; }
        }

        public bool CanEnter() {
            if (_stateMachine.IsSwapBlocked) {
                return true;
            }

            if (null != _stateMachine.SwapMatchResultList && _stateMachine.SwapMatchResultList.Count > 0) {
                return false;
            }

            if (_stateMachine.SwapType != eSwapType.Normal_Normal) {
                return false;
            }

            return true;
        }

        public void Enter() {
            _chessBoard.InitializeCellFalling();     // 触发交换动画之前先将棋盘下落设为初始状态
            _chessBoard.PlaySwapAnim(_stateMachine.SelectedPos1, _stateMachine.SelectedPos2, false, null, _stateMachine.IsSwapBlocked, false);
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
