/*
 * Applies a power-up tool chosen in WaitUserInputState, then always returns to waiting. An
 * accepted tool is recorded on FSMManager with its type and positions for later processing. A cell
 * event reports every attempt with an accepted flag, so refusals are announced too, and a sound
 * plays whenever the target cell exists. Unlike a swap, no step is spent here.
 */
namespace IxneLix.Common.Game {
    public class CheckUseBooster : IState<InputStateMachine.eStateType> {
        public CheckUseBooster(ChessBoard chessBoard, InputStateMachine stateMachine) {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public InputStateMachine.eStateType StateType {
            get { return InputStateMachine.eStateType.CheckUseBooster; }
        }

        public bool CanEnter() {
            return _stateMachine.UseBooster;
        }

        public void Enter() {
            // Falling is reset first for every tool, even one that is later refused.
            _chessBoard.InitializeCellFalling();
            
            if (_stateMachine.SelectedBooster == eBoosterType.Hammer) {
                var cell = _chessBoard.GetCell(_stateMachine.SelectedPos1);
                if (null != cell) {
                    var isCanUse = false;
                    // The hammer needs a Filled or Pause cell whose first destroyable chip allows
                    // hammer destruction. Unlike the swap paths, it also locks the cell against
                    // matching.
                    if (cell.State == eCellState.Filled || cell.State == eCellState.Pause) {
                        if (cell.HasDestroyableChips && cell.FirstDestroyableChip.CouldDestroyByHammer) {
                            SingletonDestroyOnLoad<FSMManager>.Inst.UseBooster = true;
                            SingletonDestroyOnLoad<FSMManager>.Inst.BoosterType = eBoosterType.Hammer;
                            SingletonDestroyOnLoad<FSMManager>.Inst.BoosterPos1 = _stateMachine.SelectedPos1;

                            cell.LockFallingBy(cell);
                            cell.LockSwapBy(cell);
                            cell.LockMatchBy(cell);
                            cell.SetFlag(512);
                            isCanUse = true;
                            _chessBoard.OnUserOperation();
                        }
                    }
                    
                    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellUseBooster(eBoosterType.Hammer, cell, null, isCanUse);
                    WwiseInterface.PostEvent(AK.EVENTS.SE_ITEM_HAMMER);
                }
            }
            else if (_stateMachine.SelectedBooster == eBoosterType.Corss) { 
                var cell = _chessBoard.GetCell(_stateMachine.SelectedPos1);
                if (null != cell) {
                    SingletonDestroyOnLoad<FSMManager>.Inst.UseBooster = true;
                    SingletonDestroyOnLoad<FSMManager>.Inst.BoosterType = eBoosterType.Corss;
                    SingletonDestroyOnLoad<FSMManager>.Inst.BoosterPos1 = _stateMachine.SelectedPos1;
                    
                    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellUseBooster(eBoosterType.Corss, cell, null, true);
                    WwiseInterface.PostEvent(AK.EVENTS.SE_ITEM_CROSSHAMMER);
                    _chessBoard.OnUserOperation();
                }
            }
            else {
                if (_stateMachine.SelectedBooster == eBoosterType.Exchange) {
                    var cell1 = _chessBoard.GetCell(_stateMachine.SelectedPos1);
                    var cell2 = _chessBoard.GetCell(_stateMachine.SelectedPos2);
                    if (null != cell1 && null != cell2) {
                        var isCanUse = false;
                        // Exchange needs both cells and is refused when
                        // Cell.IsPreStraightCellBlockByWall returns true for the pair; neither
                        // cell is locked.
                        if (!Cell.IsPreStraightCellBlockByWall(cell1, cell2)) {
                            SingletonDestroyOnLoad<FSMManager>.Inst.UseBooster = true;
                            SingletonDestroyOnLoad<FSMManager>.Inst.BoosterType = eBoosterType.Exchange;
                            SingletonDestroyOnLoad<FSMManager>.Inst.BoosterPos1 = _stateMachine.SelectedPos1;
                            SingletonDestroyOnLoad<FSMManager>.Inst.BoosterPos2 = _stateMachine.SelectedPos2;
                            isCanUse = true;
                            _chessBoard.OnUserOperation();
                        }

                        SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellUseBooster(eBoosterType.Exchange, cell1, cell2, isCanUse);
                        WwiseInterface.PostEvent(AK.EVENTS.SE_ITEM_MAGICGLOVE);
                    }
                }
            }

            // Cleared before the transition because WaitUserInput lists CheckUseBooster first; a
            // leftover true would send the next plain swap back here.
            _stateMachine.UseBooster = false;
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
