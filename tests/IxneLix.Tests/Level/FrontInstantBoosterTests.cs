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

        // Level 2 waiting for a move: an instant bomb turns a colour chip into a bomb; not between turns, refused.
        [Fact]
        public void InstantBoosterBetweenTurnsOnly()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(2);
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            Assert.False(board.HasBonusInChessBoard());
            Assert.True(SingletonBase<LevelManager>.GetInstance().UseInstantBooster((int)eBoosterType.InstantBomb));
            Assert.True(board.HasBonusInChessBoard());
            FSMManager.Inst.GameStateMachine.Enter(GameStateMachine.eStateType.Reshuffle);
            Assert.False(SingletonBase<LevelManager>.GetInstance().UseInstantBooster((int)eBoosterType.InstantRocket));
            LevelGame.RunUntilWait();
        }
    }
}
