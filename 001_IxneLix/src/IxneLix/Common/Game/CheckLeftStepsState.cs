/*
 * Gate at the start of each turn: it moves on to waiting for input as soon as the level goal still
 * allows a step. It checks on entry and again every frame. When no step can be used it stays here,
 * so no further swaps or tools are taken.
 */
namespace IxneLix.Common.Game {
    public class CheckLeftStepsState : IState<InputStateMachine.eStateType> {
        public CheckLeftStepsState(ChessBoard chessBoard, InputStateMachine stateMachine) {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType {
            get { return InputStateMachine.eStateType.CheckLeftSteps; }
        }

        public bool CanEnter() {
            return true;
        }

        public void Enter() {
            if (GameSingletonBase<LevelController>.Inst.Level.LevelGoal.IsCanUseSteps()) {
                _stateMachine.EnterNextState();
            }
        }

        public void Exit() {
        }

        public void Update() {
            if (GameSingletonBase<LevelController>.Inst.Level.LevelGoal.IsCanUseSteps()) {
                _stateMachine.EnterNextState();
            }
        }

        private ChessBoard _chessBoard;
        private InputStateMachine _stateMachine;
    }
}
