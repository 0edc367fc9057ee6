using IxneLix.Common.Game;
using IxneLix.Tests.Client;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Level
{
    [Collection("Engine")]
    public class LevelPlayTests
    {
        // Level 1: 4 red in 1 move. The move (2,2)-(3,2) lines up 3 reds; out of moves, the continue panel asks.
        [Fact]
        public void LossByTouches()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(1);
            LevelGame.Swipe(2, 2, 3, 2);
            ClientGame.Frames(30);
            Assert.Equal(GameStateMachine.eStateType.AddSteps, LevelGame.State);
            LevelGame.Click("No");
            ClientGame.Frames(5);
            Assert.Equal(GameStateMachine.eStateType.GameFail, LevelGame.State);
        }

        // Yes buys 5 moves; (2,0)-(3,0) lines up the fourth red; the settlement runs on the panel's click.
        [Fact]
        public void WinByTouches()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(1);
            LevelGame.Swipe(2, 2, 3, 2);
            ClientGame.Frames(30);
            LevelGame.Click("Yes");
            LevelGame.RunUntilWait();
            LevelGame.Swipe(2, 0, 3, 0);
            Assert.True(LevelController.Inst.Level.LevelGoal.IsAllCollected());
            LevelGame.Click("Settle");
            ClientGame.Frames(200);
            Assert.Equal(GameStateMachine.eStateType.GameSuccess, LevelGame.State);
            Assert.True(LevelController.Inst.Level.ChessBoard.AwardGold > 0);
            Assert.Equal(2, SingletonBase<PlayerData>.GetInstance().GetChapter());
        }

        // Leaving the level scene closes its game panel after the panel's own OnDestroy: no Lua error is logged.
        [Fact]
        public void LevelSceneClosesWithoutLuaError()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(2);
            var log = new System.Collections.Generic.List<string>();
            Application.LogCallback onLog = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += onLog;
            try
            {
                PlayerLoop.LoadScene(IxneLixHost.ClientScene.Name);
                ClientGame.Frames(5);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
            Assert.DoesNotContain(log, l => l.Contains("LuaException"));
        }

        // A touch outside the board selects nothing; cells that are not neighbours do not swap.
        [Fact]
        public void OutsideTouchAndFarSwapRefused()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(2);
            var board = LevelController.Inst.Level.ChessBoard;
            PlayerLoop.Touch(0, TouchPhase.Began, 540, 100);
            ClientGame.Frames(1);
            Assert.False(board.SelectedPos1.HasValue);
            PlayerLoop.Touch(0, TouchPhase.Ended, 540, 100);
            ClientGame.Frames(1);
            uint before = board.GetCell(0, 0, false).FirstDestroyableChip.ChipId;
            board.SetSelectedPos(new Position(0, 0));
            board.SetSelectedPos(new Position(2, 0));
            LevelGame.RunUntilWait();
            Assert.Equal(before, board.GetCell(0, 0, false).FirstDestroyableChip.ChipId);
            Assert.Equal(GameStateMachine.eStateType.Wait, LevelGame.State);
        }
    }
}
