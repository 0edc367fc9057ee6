using System.Collections.Generic;
using IxneLix.Common.Game;
using IxneLix.Tests.Client;
using Xunit;

namespace IxneLix.Tests.Level
{
    [Collection("Engine")]
    public class ResumeTests
    {
        // Level 2: one move, then back to the client's main scene. Its main screen offers the stored level
        // (UIMainCtrl.CheckRecoverConfirm); Resume loads the level scene, which starts at Wait on the same board.
        [Fact]
        public void QuitMidLevelAndResume()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(2);
            LevelGame.Swipe(3, 0, 3, 1);
            uint steps = LevelController.Inst.Level.LevelGoal.LeftSteps;
            List<uint> board = Chips();
            Assert.Equal(4u, steps);
            ClientGame.Start();
            try
            {
                UIMainCtrl.CheckRecoverConfirm();
                ClientGame.Frames(2);
                LevelGame.Click("Resume");
                ClientGame.Frames(10);
                LevelGame.Click("Start");
                LevelGame.RunUntilWait();
                Assert.Equal(GameStateMachine.eStateType.Wait, LevelGame.State);
                Assert.Equal(steps, LevelController.Inst.Level.LevelGoal.LeftSteps);
                Assert.Equal(board, Chips());
            }
            finally
            {
                SingletonBase<GlobalProfileData>.GetInstance().SetRecoverData(null);
                SingletonBase<RecoverManager>.GetInstance().RemoveRecoverData();
            }
        }

        internal static List<uint> Chips()
        {
            var chips = new List<uint>();
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    ICellChip chip = board.GetCell(x, y, false).FirstDestroyableChip;
                    chips.Add(chip == null ? 0 : chip.ChipId);
                }
            }
            return chips;
        }
    }
}
