/*
 * Holds the game-flow and input state machines built on the current level's chess board, plus
 * per-move data (match results, swap type and positions, booster choice, settlement flags) that
 * the states share through this singleton. Setup must run before the first Update, because Update
 * reads SwapMatchResultList. Start starts both machines and registers Update with FrameSchedule.
 * Each Update ticks input first, then picks a game state from the pending move data, then ticks
 * the game machine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class FSMManager : SingletonDestroyOnLoad<FSMManager>
    {
        /// <summary>
        /// Field initializers run when the singleton is constructed, so LevelController.Inst.Level
        /// must already exist at that point.
        /// </summary>
        private GameStateMachine _gameStateMachine = new GameStateMachine(LevelController.Inst.Level.ChessBoard);
        private InputStateMachine _inputStateMachine = new InputStateMachine(LevelController.Inst.Level.ChessBoard);

        public int GoalCollectFlyCount;

        public FSMManager() { }
        
        public GameStateMachine GameStateMachine
        {
            get { return _gameStateMachine; }
        }
        
        public InputStateMachine InputStateMachine
        {
            get { return _inputStateMachine; }
        }

        public List<MatchResult> MatchResultList { get; set; }

        public List<MatchResult> SwapMatchResultList { get; set; }

        public eSwapType SwapType { get; set; }

        public Position SwapPos1 { get; set; }

        public Position SwapPos2 { get; set; }

        public bool HasInSettlement { get; set; }

        public bool HasInSettlementSteps { get; set; }

        public bool UseBooster { get; set; }

        public eBoosterType BoosterType { get; set; }

        public Position BoosterPos1 { get; set; }

        public Position BoosterPos2 { get; set; }

        public bool CanSettlement { get; set; }

        /// <summary>
        /// Only Update sets this: true while a swap result or bonus swap is pending, false once the
        /// game machine is in Wait.
        /// </summary>
        public bool IsSwap { get; private set; }

        public bool IsInitializeCompleted { get; set; }

        public void Setup()
        {
            SwapType = eSwapType.Normal_Normal;
            SwapMatchResultList = new List<MatchResult>();
            MatchResultList = new List<MatchResult>();
            HasInSettlement = false;

            // Marks initialization as done when the machine has already moved past Initialize at
            // setup time.
            IsInitializeCompleted = _gameStateMachine.GetCurrentStateType() != GameStateMachine.eStateType.Initialize;
        }

        public void Start()
        {
            _gameStateMachine.Start();
            _inputStateMachine.Start();
            FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Other, Update, -1);
        }

        public bool HasMatchOrBonusSwap()
        {
            // A swap type other than Normal_Normal counts as pending even when both lists are
            // empty.
            return MatchResultList.Count > 0 || SwapMatchResultList.Count > 0 || SwapType != eSwapType.Normal_Normal;
        }

        public void ClearMatchAndBonusSwap()
        {
            MatchResultList.Clear();
            SwapMatchResultList.Clear();
            SwapType = eSwapType.Normal_Normal;
        }

        public bool IsWaitState()
        {
            return _gameStateMachine.GetCurrentStateType() == GameStateMachine.eStateType.Wait;
        }

        /// <summary>
        /// Handles are registered per chip id on the game machine's ObstaclesState.
        /// </summary>
        public void AddObstaclesHandle(Func<bool> handle, uint chipId)
        {
            _gameStateMachine.ObstaclesState.AddHandle(handle, chipId);
        }

        public void RemoveObstaclesHandle(Func<bool> handle, uint chipId)
        {
            _gameStateMachine.ObstaclesState.RemoveHandle(handle, chipId);
        }

        public bool HasObstaclesHandle(uint chipId)
        {
            return _gameStateMachine.ObstaclesState.HasHandle(chipId);
        }

        public void Update()
        {
            _inputStateMachine.Update();

            // The Wait check runs before the swap check, so if swap data is still pending during
            // Wait, IsSwap ends the tick true.
            if (IsWaitState())
            {
                IsSwap = false;
            }

            if (SwapMatchResultList.Count > 0 || SwapType != eSwapType.Normal_Normal)
            {
                IsSwap = true;

                // ExecuteMatch is entered only when not already current, so pending swap data does
                // not re-enter it every tick.
                if (_gameStateMachine.GetCurrentStateType() != GameStateMachine.eStateType.ExecuteMatch)
                {
                    _gameStateMachine.Enter(GameStateMachine.eStateType.ExecuteMatch);
                }
            }
            else if(UseBooster)
            {
                _gameStateMachine.Enter(GameStateMachine.eStateType.ExecuteBooster);
            }

            _gameStateMachine.Update();
        }
    }
}
