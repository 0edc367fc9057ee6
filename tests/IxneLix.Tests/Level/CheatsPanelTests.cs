using System.Collections.Generic;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using IxneLix.Tests.Client;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Level
{
    [Collection("Engine")]
    public class CheatsPanelTests
    {
        // The cheat console's swipe in the client switches the cheats panel on; its level list and Go open level 2;
        // waiting for a move, the reshuffle button (CheatsLoader's OnGUI) deals the chips anew; the level comes
        // back to Wait with input on and a swap that matches.
        [Fact]
        public void GoLevelAndReshuffleFromTheCheatsPanel()
        {
            ClientGame.Start();
            ClientGame.SwipeUpFromTheBottom();
            ClientGame.Frames(1);
            try
            {
                Assert.True(CheatsLoader.Inst.IsActive);
                GameObject.Find("CheatLevels").GetComponent<Dropdown>().value = 1;
                LevelGame.Prepare();
                LevelGame.Click("CheatGo");
                ClientGame.Frames(10);
                LevelGame.Click("Start");
                LevelGame.RunUntilWait();
                Assert.Equal("level_2", SingletonBase<GlobalProfileData>.GetInstance().GetData().level_name);
                ChessBoard board = LevelController.Inst.Level.ChessBoard;
                List<uint> before = Chips(board);
                PlayerLoop.ClickGuiButton("重置期盘");
                ClientGame.Frames(1);
                Assert.Equal(GameStateMachine.eStateType.Reshuffle, LevelGame.State);
                LevelGame.RunUntilWait();
                Assert.NotEqual(before, Chips(board));
                Assert.Equal(GameStateMachine.eStateType.Wait, LevelGame.State);
                Assert.True(GeneralInput.Inst.Enable);
                Assert.True(board.CheckHasSwapMatch());
            }
            finally
            {
                CheatsLoader.Inst.SetActive(false);
            }
        }

        // Level 2 with the cheats panel on: a kite put on the board, Restart (Cheats.OnClickRestart) plays the level
        // anew without it; Editor (Cheats.OnClickEditor) hides the panel and opens the level editor.
        [Fact]
        public void RestartAndEditorFromTheCheatsPanel()
        {
            KiteTests.OpenWithCheats(2);
            try
            {
                KiteTests.PutKite(0, 0);
                LevelGame.Click("CheatRestart");
                ClientGame.Frames(10);
                Assert.NotNull(GameObject.Find("UIGamePanel"));
                LevelGame.Click("Start");
                LevelGame.RunUntilWait();
                Assert.False(KiteTests.HasKite(LevelController.Inst.Level.ChessBoard));
                if (!PlayerLoop.HasScene(IxneLixHost.EditorScene.Name))
                {
                    PlayerLoop.RegisterScene(IxneLixHost.EditorScene.Name, IxneLixHost.EditorScene.Build);
                }
                LevelGame.Click("CheatEditor");
                ClientGame.Frames(2);
                Assert.Equal(IxneLixHost.EditorScene.Name, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Assert.Null(GameObject.Find("UICheatsPanel"));
            }
            finally
            {
                CheatsLoader.Inst.SetActive(false);
            }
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
