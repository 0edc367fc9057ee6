using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Tests.Client;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace IxneLix.Tests.Level
{
    [Collection("Engine")]
    public class KiteTests
    {
        // Level 2 with the cheats panel on: a tap on cell (0,0) and the panel's kite chip put a kite there; swapped
        // with (1,0) it flies to a target by the kite_targets rules (the flying kite and its target marker on the
        // board, no error logged), both are gone after its flight and play comes back to Wait.
        [Fact]
        public void KiteSwappedInPlayFliesAndPlayGoesOn()
        {
            OpenWithCheats(2);
            var errors = new System.Collections.Generic.List<string>();
            Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
            Application.logMessageReceived += onLog;
            try
            {
                PutKite(0, 0);
                LevelGame.Swipe(0, 0, 1, 0);
                Assert.NotNull(GameObject.Find("ChessBoard/kite_fly"));
                ClientGame.Frames(120);
                Assert.Null(GameObject.Find("ChessBoard/kite_fly"));
                Assert.Null(GameObject.Find("ChessBoard/fx_chose"));
                Assert.Empty(errors);
                Assert.Equal(GameStateMachine.eStateType.Wait, LevelGame.State);
                Assert.False(HasKite(LevelController.Inst.Level.ChessBoard));
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                CheatsLoader.Inst.SetActive(false);
            }
        }

        // Level 2 (3 reds in 5 moves): a kite put on (0,4), then (2,2)-(3,2) lines up the reds. Settle fires the
        // kite left on the board and the leftover moves: the level is won and paid (the chapter goes on).
        [Fact]
        public void KiteLeftAtSettleFinishesTheLevel()
        {
            OpenWithCheats(2);
            try
            {
                PutKite(0, 4);
                LevelGame.Swipe(2, 2, 3, 2);
                Assert.True(LevelController.Inst.Level.LevelGoal.IsAllCollected());
                Assert.True(HasKite(LevelController.Inst.Level.ChessBoard));
                LevelGame.Click("Settle");
                for (int i = 0; i < 900 && LevelGame.State != GameStateMachine.eStateType.GameSuccess; i++)
                {
                    ClientGame.Frames(1);
                }
                Assert.Equal(GameStateMachine.eStateType.GameSuccess, LevelGame.State);
                Assert.Equal(3, SingletonBase<PlayerData>.GetInstance().GetChapter());
            }
            finally
            {
                CheatsLoader.Inst.SetActive(false);
            }
        }

        internal static void OpenWithCheats(int chapter)
        {
            ClientGame.Start();
            ClientGame.SwipeUpFromTheBottom();
            LevelGame.Open(chapter);
            Assert.True(CheatsLoader.Inst.IsActive);
        }

        // A tap picks the cell; the cheats panel's chip (Cheats.OnClickChip) puts a kite in it.
        internal static void PutKite(int x, int y)
        {
            LevelGame.Tap(x, y);
            ExecuteEvents.Execute(GameObject.Find("CheatChip11"), new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            ClientGame.Frames(2);
            Assert.Equal(EBonusType.Bonus_Kite, LevelController.Inst.Level.ChessBoard.GetCell(x, y, false).GetChipBonusType());
        }

        internal static bool HasKite(ChessBoard board)
        {
            foreach (Cell cell in board.Cells)
            {
                if (cell.GetChipBonusType() == EBonusType.Bonus_Kite)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
