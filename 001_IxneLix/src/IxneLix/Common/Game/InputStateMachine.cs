/*
 * Defines the per-turn input cycle. It checks that steps remain and waits for a selection. A tool
 * is then applied before returning to waiting; a swap is checked and branches to fail (back to
 * waiting) or success (back to the step check). The public properties act as a shared blackboard:
 * WaitUserInputState writes the selection, CheckSwapState writes the swap outcome, and later
 * states read both in CanEnter and Enter.
 */
using System;
using System.Collections.Generic;

namespace IxneLix.Common.Game {
    public class InputStateMachine : StateMachine<InputStateMachine.eStateType> {
        public enum eStateType {
            CheckLeftSteps,
            WaitUserInput,
            CheckUseBooster,
            CheckSwap,
            SwapFail,
            SwapSuccess
        }

        /// <summary>
        /// Order matters: the base class tries targets in this order and takes the first whose
        /// CanEnter is true. The pairs leaving WaitUserInput and CheckSwap have complementary
        /// CanEnter tests, so exactly one target qualifies.
        /// </summary>
        public static StateRelation<eStateType>[] Relations = {
            new StateRelation<eStateType> {FromState = eStateType.CheckLeftSteps, ToState = eStateType.WaitUserInput},
            new StateRelation<eStateType> {FromState = eStateType.WaitUserInput, ToState = eStateType.CheckUseBooster},
            new StateRelation<eStateType> {FromState = eStateType.WaitUserInput, ToState = eStateType.CheckSwap},
            new StateRelation<eStateType> {FromState = eStateType.CheckSwap, ToState = eStateType.SwapFail},
            new StateRelation<eStateType> {FromState = eStateType.CheckSwap, ToState = eStateType.SwapSuccess},
            new StateRelation<eStateType> {FromState = eStateType.CheckUseBooster, ToState = eStateType.WaitUserInput},
            new StateRelation<eStateType> {FromState = eStateType.SwapFail, ToState = eStateType.WaitUserInput},
            new StateRelation<eStateType> {FromState = eStateType.SwapSuccess, ToState = eStateType.CheckLeftSteps}
        };

        public InputStateMachine(ChessBoard chessBoard) : base(chessBoard, Relations, eStateType.CheckLeftSteps) {
            SwapMatchResultList = null;
            SwapType = eSwapType.Normal_Normal;
            IsSwapBlocked = false;
        }

        public bool UseBooster { get; set; }
        public eBoosterType SelectedBooster { get; set; }
        public Position SelectedPos1 { get; set; }
        public Position SelectedPos2 { get; set; }

        public List<MatchResult> SwapMatchResultList { get; set; }
        public eSwapType SwapType { get; set; }
        public bool IsSwapBlocked { get; set; }

        /// <summary>
        /// Called lazily by the base class, once per state type; any unlisted type throws.
        /// </summary>
        protected override IState<eStateType> NewState(eStateType type) {
            switch (type) {
                case eStateType.CheckLeftSteps: return new CheckLeftStepsState(_chessBoard, this);
                case eStateType.WaitUserInput: return new WaitUserInputState(_chessBoard, this);
                case eStateType.CheckUseBooster: return new CheckUseBooster(_chessBoard, this);
                case eStateType.CheckSwap: return new CheckSwapState(_chessBoard, this);
                case eStateType.SwapSuccess: return new SwapSuccessState(_chessBoard, this);
                case eStateType.SwapFail: return new SwapFailState(_chessBoard, this);
            }

            throw new Exception("Error State Type: " + type);
        }
    }
}
