using IxneLix.Common.Config;
using IxneLix.Common.Game;
using Xunit;

namespace IxneLix.Tests.Level
{
    [Collection("Engine")]
    public class FrontInstantBoosterTests
    {
        // Level 2: the game panel's Rainbow before Start (Lua: GlobalProfileData.GetInstance():AddUseFrontBooster);
        // play starts with a rainbow on the board and the picked front boosters used up.
        [Fact]
        public void FrontBoosterPickedBeforeStart()
        {
            TestEnvironment.Ensure();
            LevelGame.Load(2);
            GlobalProfileData profile = SingletonBase<GlobalProfileData>.GetInstance();
            LevelGame.Click("Rainbow");
            Assert.Equal(new[] { eBoosterType.Front_Rainbow }, profile.GetUseFrontBoosters());
            LevelGame.Click("Start");
            LevelGame.RunUntilWait();
            Assert.True(LevelController.Inst.Level.ChessBoard.HasBonusInChessBoard());
            Assert.Empty(profile.GetUseFrontBoosters());
            Assert.Equal(GameStateMachine.eStateType.Wait, LevelGame.State);
        }

        // Level 2: the game panel's Bomb (Lua: LevelManager.GetInstance():UseInstantBooster) is refused while the
        // board reshuffles; waiting for a move, it turns a colour chip into a bomb.
        [Fact]
        public void InstantBoosterBetweenTurnsOnly()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(2);
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            FSMManager.Inst.GameStateMachine.Enter(GameStateMachine.eStateType.Reshuffle);
            LevelGame.Click("Bomb");
            Assert.False(board.HasBonusInChessBoard());
            LevelGame.RunUntilWait();
            LevelGame.Click("Bomb");
            Assert.True(board.HasBonusInChessBoard());
        }

        // Level 2 (5 moves): Combo and Add3Steps before Start give a bomb, a rocket and 8 moves; waiting for a move,
        // Rocket and InstantRainbow each turn a colour chip into their bonus.
        [Fact]
        public void OtherFrontAndInstantBoosterButtons()
        {
            TestEnvironment.Ensure();
            LevelGame.Load(2);
            LevelGame.Click("Combo");
            LevelGame.Click("Add3Steps");
            Assert.Equal(new[] { eBoosterType.Front_Combo, eBoosterType.Front_Add3Steps }, SingletonBase<GlobalProfileData>.GetInstance().GetUseFrontBoosters());
            LevelGame.Click("Start");
            LevelGame.RunUntilWait();
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            Assert.Equal(8u, LevelController.Inst.Level.LevelGoal.LeftSteps);
            Assert.Equal(1, Count(board, EBonusType.Bonus_Bomb));
            Assert.Equal(1, Count(board, EBonusType.Bonus_HRocket) + Count(board, EBonusType.Bonus_VRocket));
            LevelGame.Click("Rocket");
            Assert.Equal(2, Count(board, EBonusType.Bonus_HRocket) + Count(board, EBonusType.Bonus_VRocket));
            LevelGame.Click("InstantRainbow");
            Assert.Equal(1, Count(board, EBonusType.Bonus_Rainbow));
        }

        private static int Count(ChessBoard board, EBonusType bonus)
        {
            int count = 0;
            foreach (Cell cell in board.Cells)
            {
                if (cell.GetChipBonusType() == bonus)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
