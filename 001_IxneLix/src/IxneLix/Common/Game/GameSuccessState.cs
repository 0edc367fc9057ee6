/*
 * Ends a level once every goal is collected and settlement has finished. It plays the win sound,
 * records the finish and removes the saved resume point. Only in normal play does it pay out
 * stars, gold and one life and then save. The finish-level event is pushed in every play state.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game
{
    public class GameSuccessState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public GameSuccessState(ChessBoard chessBoard, GameStateMachine stateMachine) {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        public GameStateMachine.eStateType StateType {
            get {
                return GameStateMachine.eStateType.GameSuccess;
            }
        }

        public bool CanEnter() {
            // Both checks must pass: all goals collected and the state machine's settlement flag
            // set.
            return GameSingletonBase<LevelController>.Inst.Level.LevelGoal.IsAllCollected() && _stateMachine.IsSettlementCompleted;
        }

        public void Enter() {
            Match3Sound.PlayGameSuccess();
            NewbieBI.RecordFinishLevel();
            SingletonBase<RecoverManager>.GetInstance().RemoveRecoverData();
            if (SingletonBase<GlobalProfileData>.GetInstance().GameState == GlobalProfileData.PlayState.E_Game) {
                // The star count is looked up from the current chapter before BumpLevel runs on
                // the next line.
                SingletonBase<PlayerData>.GetInstance().AddMp(SingletonBase<LevelManager>.GetInstance().GetAwardStar(SingletonBase<PlayerData>.GetInstance().GetChapter()), "lv_pas");
                SingletonBase<LevelManager>.GetInstance().BumpLevel();
                SingletonBase<PlayerData>.GetInstance().AddGold(_chessBoard.AwardGold, "lv_pas");
                SingletonBase<PlayerData>.GetInstance().AddHp(1, "lv_pas");
                // A single save after all three awards, so they are written together.
                SingletonBase<PlayerData>.GetInstance().Save();
            }
            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushImmediateEvent((int)GameEventID.E_Game_FinishLevel, new object[0]);
        }

        public void Exit() {
        }

        public void Update() {
        }
    }
}
