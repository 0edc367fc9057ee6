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
    }
}
