using System.Collections.Generic;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using IxneLix.Tests.Client;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Level
{
    [Collection("Engine")]
    public class CheatsPanelTests
    {
        // Level 2 waiting for a move: the cheats panel's reshuffle button (CheatsLoader's OnGUI) deals the chips
        // anew; the level comes back to Wait with input on and a swap that matches.
        [Fact]
        public void ReshuffleFromTheCheatsPanel()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(2);
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            List<uint> before = Chips(board);
            CheatsLoader.Inst.SetActive(true);
            try
            {
                ClientGame.Frames(2);
                Assert.NotNull(GameObject.Find("CheatPass"));
                PlayerLoop.ClickGuiButton("重置期盘");
                ClientGame.Frames(1);
                Assert.Equal(GameStateMachine.eStateType.Reshuffle, LevelGame.State);
                LevelGame.RunUntilWait();
            }
            finally
            {
                CheatsLoader.Inst.SetActive(false);
            }
            Assert.NotEqual(before, Chips(board));
            Assert.Equal(GameStateMachine.eStateType.Wait, LevelGame.State);
            Assert.True(GeneralInput.Inst.Enable);
            Assert.True(board.CheckHasSwapMatch());
        }

        private static List<uint> Chips(ChessBoard board)
        {
            var chips = new List<uint>();
            for (int x = 0; x < board.Width; x++)
            {
                for (int y = 0; y < board.Height; y++)
                {
                    Cell cell = board.GetCell(x, y, false);
                    chips.Add(cell != null && cell.FirstDestroyableChip != null ? cell.FirstDestroyableChip.ChipId : 0);
                }
            }
            return chips;
        }
    }
}
