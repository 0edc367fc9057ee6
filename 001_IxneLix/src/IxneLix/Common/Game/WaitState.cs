/*
 * Idle state of the outer machine between turns, entered only on a stable board. On entry it
 * re-enables input if an input object exists, resets the sequence match count and saves recover
 * data. Update does nothing, so leaving this state is driven from outside.
 */
using IxneLix.Common.Game.Display;

namespace IxneLix.Common.Game {
    using UnityEngine;

    public class WaitState : IState<GameStateMachine.eStateType> {
        public WaitState(ChessBoard chessBoard) {
            _chessBoard = chessBoard;
        }

        public GameStateMachine.eStateType StateType {
            get { return GameStateMachine.eStateType.Wait; }
        }

        public bool CanEnter() {
            return _chessBoard.IsChessboardStable();
        }

        public void Enter() {
            if (null != GeneralInput.Inst) {
                GeneralInput.Inst.Enable = true;
            }
            
            _chessBoard.ResetSequenceMatchTimes();
            
            SingletonBase<RecoverManager>.GetInstance().SetRecoverData();

            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseWaitStateEnter();
        }

        public void Exit() {
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseWaitStateExit();
        }

        public void Update() {
        }

        private ChessBoard _chessBoard;
    }
}
