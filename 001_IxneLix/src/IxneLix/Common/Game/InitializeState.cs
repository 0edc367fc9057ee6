/*
 * Starts a level with input switched off and applies the boosters picked before play. If boosters
 * were applied, the next state is entered only after UseFrontBoosterFrame frames through the frame
 * scheduler; otherwise it is entered at once. The stored picks are then cleared, and Exit marks
 * initialization as completed on FSMManager.
 */
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game
{
    public class InitializeState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public InitializeState(ChessBoard chessBoard, GameStateMachine stateMachine) {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType {
            get {
                return GameStateMachine.eStateType.Initialize;
            }
        }

        public void Enter() {
            if(GeneralInput.Inst != null)
                GeneralInput.Inst.Enable = false;
            
            List<eBoosterType> useBoosterTypes = SingletonBase<GlobalProfileData>.GetInstance().GetUseFrontBoosters();
            // UseFrontBoosters is only called for a non-empty list; a false result advances
            // immediately, as if none were picked.
            if(useBoosterTypes.Count > 0 && _chessBoard.UseFrontBoosters(useBoosterTypes)) {
                GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () => {
                    _stateMachine.EnterNextState();
                }, Match3Config.UseFrontBoosterFrame, -1);
            }
            else {
                _stateMachine.EnterNextState();
            }
            
            // This runs after the list was read; in the immediate branch the next state has
            // already been entered by this point.
            SingletonBase<GlobalProfileData>.GetInstance().ClearUseFrontBoosters();
        }

        public void Exit() {
            FSMManager.Inst.IsInitializeCompleted = true;
        }

        public void Update() {
        }

        public bool CanEnter() {
            return true;
        }
    }
}
