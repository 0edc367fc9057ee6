/*
 * Generic table-driven state machine. Allowed transitions come from from/to pairs, and the
 * subclass creates states on demand, which are then cached. Advancing tries each allowed target in
 * list order and enters the first whose CanEnter is true. Transitions are synchronous, so a state
 * calling EnterNextState inside Enter chains several states within one call.
 */
using System;
using System.Collections.Generic;

namespace IxneLix.Common.Game {
    public abstract class StateMachine<T> where T : struct {
        public StateMachine(ChessBoard chessBoard, StateRelation<T>[] relations, T entryState) {
            _chessBoard = chessBoard;
            // Targets keep the order of the relations array, which sets priority when several
            // could be entered.
            _relations = new Dictionary<T, List<T>>();
            foreach (var relation in relations) {
                List<T> toStateList;
                if (!_relations.TryGetValue(relation.FromState, out toStateList)) {
                    toStateList = new List<T>();
                    _relations.Add(relation.FromState, toStateList);
                }
                toStateList.Add(relation.ToState);
            }

            _stateMap = new Dictionary<T, IState<T>>();

            _entryState = entryState;
            _startStateType = entryState;
            _isStarted = false;
        }

        public void Start() {
            // Clearing the cache makes Start build fresh state objects. With no current state, the
            // entry state skips the relation check and no Exit is called.
            _stateMap.Clear();
            _currentState = null;
            ChangeToState(_startStateType);
            _isStarted = true;
        }

        /// <summary>
        /// The state being run, or before Start the state Start will enter.
        /// </summary>
        public T GetCurrentStateType() {
            return null != _currentState ? _currentState.StateType : _startStateType;
        }

        /// <summary>
        /// Forced change: leaves the current state and enters the given one whether or not the
        /// relations list the pair (FSMManager jumps to ExecuteMatch or ExecuteBooster from any
        /// state when a swap or booster is pending).
        /// </summary>
        public void Enter(T toStateType) {
            if (null != _currentState) {
                _currentState.Exit();
            }

            _currentState = GetState(toStateType);
            _currentState.Enter();
        }

        public void Update() {
            OnUpdate();
        }

        public IState<T> ChangeToState(T toStateType) {
            if (null != _currentState) {
                // The current state must appear as a FromState, or this dictionary lookup throws.
                // The old state's Exit runs before the new state's Enter.
                if (!_relations[_currentState.StateType].Contains(toStateType)) {
                    throw new Exception("Unknown state change: " + _currentState.StateType + " --> " + toStateType);
                }

                _currentState.Exit();
            }

            var toState = GetState(toStateType);
            _currentState = toState;
            _currentState.Enter();
            return _currentState;
        }

        public IState<T> GetState(T type) {
            IState<T> state;
            if (!_stateMap.TryGetValue(type, out state)) {
                state = NewState(type);
                _stateMap.Add(type, state);
            }

            return state;
        }

        protected virtual void OnUpdate() {
            if (_isStarted && null != _currentState) {
                _currentState.Update();
            }
        }

        public void EnterClosestState() {
            if (null == _currentState) {
                return;
            }

            foreach (var state in _relations[_currentState.StateType]) {
                if (GetState(state).CanEnter()) {
                    ChangeToState(state);
                    return;
                }
            }
        }

        public void EnterNextState() {
            if (null == _currentState) {
                return;
            }

            // If no target can be entered, nothing changes and no error is raised.
            foreach (var state in _relations[_currentState.StateType]) {
                var next = GetState(state);
                if (next.CanEnter()) {
                    ChangeToState(state);
                    return;
                }
            }
        }

        protected abstract IState<T> NewState(T type);

        protected ChessBoard _chessBoard;

        private Dictionary<T, IState<T>> _stateMap;
        private Dictionary<T, List<T>> _relations;

        private T _entryState;
        // The state Start enters: the entry state unless a subclass replaces it (a resumed level).
        protected T _startStateType;
        private bool _isStarted;

        private IState<T> _currentState;
    }

    public class StateRelation<T> where T : struct {
        public T FromState;
        public T ToState;
    }
}
