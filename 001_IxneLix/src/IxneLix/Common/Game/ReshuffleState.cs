/*
 * Rearranges the board when the player has no move, with input disabled while it runs.
 * ChessBoard.Reshuffle reports whether it started and calls back later to advance. On failure the
 * state advances at once, with IsReshuffleFail set for later states to read.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game
{
    public class ReshuffleState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        public bool enterNextState = true;

        public ReshuffleState(ChessBoard chessBoard, GameStateMachine stateMachine) {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType {
            get {
                return GameStateMachine.eStateType.Reshuffle;
            }
        }

        public bool CanEnter() {
            // Entered only when there is neither a bonus to trigger nor a swap that makes a match.
            return !_chessBoard.CheckHasTriggerBonus() && !_chessBoard.CheckHasSwapMatch();
        }

        public void Enter() {
            if (GeneralInput.Inst != null)
                GeneralInput.Inst.Enable = false;
            
            _stateMachine.IsReshuffleFail = !_chessBoard.Reshuffle(() => {
                _stateMachine.EnterNextState();
            });

            if(_stateMachine.IsReshuffleFail) {
                _stateMachine.EnterNextState();
            }
            else {
                // The reshuffle event is pushed only when a reshuffle actually started.
                ClientEventHelper.PushEvent(GameEventID.E_Game_ReshuffleLevel, new object[] { });
            }
        }

        public void Exit() {
        }

        public void Update() {
        }
    }
}
