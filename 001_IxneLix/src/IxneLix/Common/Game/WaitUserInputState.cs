/*
 * Polls the board's selection every frame and turns it into a request for the input machine. When
 * the board says a booster can trigger, it becomes a tool use; otherwise it becomes a swap once
 * two positions are chosen. The selection is copied into the machine and cleared on the board
 * before transitioning, so it is never read twice.
 */
namespace IxneLix.Common.Game {
    public class WaitUserInputState : IState<InputStateMachine.eStateType> {
        public WaitUserInputState(ChessBoard chessBoard, InputStateMachine stateMachine) {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType {
            get { return InputStateMachine.eStateType.WaitUserInput; }
        }

        public bool CanEnter() {
            return true;
        }

        public void Enter() {
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseWaitUserInputEnter();
        }

        public void Exit() {
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseWaitUserInputExit();
        }

        public void Update() {
            // Hammer and Corss need only the first position; Exchange needs both. Setting
            // UseBooster makes EnterNextState pick CheckUseBooster.
            if (_chessBoard.IsCanTriggerBooster()) {
                if (   _chessBoard.SelectedBooster == eBoosterType.Hammer
                    || _chessBoard.SelectedBooster == eBoosterType.Corss) {
                    _stateMachine.UseBooster = true;
                    _stateMachine.SelectedBooster = _chessBoard.SelectedBooster.Value;
                    _stateMachine.SelectedPos1 = _chessBoard.SelectedPos1.Value;
                    _chessBoard.ClearSelectedPos();
                    _stateMachine.EnterNextState();
                }
                else if (_chessBoard.SelectedBooster == eBoosterType.Exchange) {
                    _stateMachine.UseBooster = true;
                    _stateMachine.SelectedBooster = _chessBoard.SelectedBooster.Value;
                    _stateMachine.SelectedPos1 = _chessBoard.SelectedPos1.Value;
                    _stateMachine.SelectedPos2 = _chessBoard.SelectedPos2.Value;
                    _chessBoard.ClearSelectedPos();
                    _stateMachine.EnterNextState();
                }

            }
            else {
                // A swap waits for both positions, and a single tap stays selected. UseBooster
                // stays false here, so CheckSwap is chosen; the same cell picked twice arrives
                // there as a double-click.
                if (_chessBoard.SelectedPos1 != null) {
                    if (_chessBoard.SelectedPos2 != null) {
                        _stateMachine.SelectedPos1 = _chessBoard.SelectedPos1.Value;
                        _stateMachine.SelectedPos2 = _chessBoard.SelectedPos2.Value;
                        _chessBoard.ClearSelectedPos();
                        _stateMachine.EnterNextState();
                    }
                }
            }
        }

        private ChessBoard _chessBoard;
        private InputStateMachine _stateMachine;
    }
}
