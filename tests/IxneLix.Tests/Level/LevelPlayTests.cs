using IxneLix.Common.Game;
using IxneLix.Tests.Client;
using IxneLix.Tests.Home;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Level
{
    [Collection("Engine")]
    public class LevelPlayTests
    {
        // Level 1: 4 red in 1 move. The move (2,2)-(3,2) lines up 3 reds; out of moves, the continue panel asks.
        // No loses the level and goes back to the home (under the loading screen until it has faded), whose main
        // panel shows again.
        [Fact]
        public void LossByTouches()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(1);
            LevelGame.Swipe(2, 2, 3, 2);
            ClientGame.Frames(30);
            Assert.Equal(GameStateMachine.eStateType.AddSteps, LevelGame.State);
            ExecuteEvents.Execute(GameObject.Find("No"), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Assert.Equal(GameStateMachine.eStateType.GameFail, LevelGame.State);
            for (int i = 0; i < 30 && (SceneManager.GetActiveScene().name != HomeSceneName || !UIManager.Instance.IsUILoaded("LoadingUI")); i++)
            {
                ClientGame.Frames(1);
            }
            Assert.True(UIManager.Instance.IsUIOpen("LoadingUI"));
            BackHome();
            Assert.Equal(HomeSceneName, SceneManager.GetActiveScene().name);
            Assert.False(UIManager.Instance.IsUIOpen("LoadingUI"));
            Assert.True(UIManager.Instance.IsUIOpen("UIMain"));
        }

        // Yes buys 5 moves; (2,0)-(3,0) lines up the fourth red; the settlement runs on the panel's click. Finish
        // goes back to the home, whose main panel shows the next chapter and the MP the level gave.
        [Fact]
        public void WinByTouches()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(1);
            int mp = SingletonBase<PlayerData>.GetInstance().GetMp();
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
            LevelGame.Click("Finish");
            BackHome();
            Assert.Equal(HomeSceneName, SceneManager.GetActiveScene().name);
            Assert.Equal("2", HomeGame.Find("UIMain/Chapter").GetComponent<Text>().text);
            Assert.Equal((mp + 52).ToString(), HomeGame.Find("UIMain/Mp").GetComponent<Text>().text);
        }

        // The born home scene (config "scenes" and "milestones").
        const string HomeSceneName = "Home_Garden";

        // Frames until the level has gone back to the home and its loading screen has closed.
        static void BackHome()
        {
            for (int i = 0; i < 300 && SceneManager.GetActiveScene().name != HomeSceneName; i++)
            {
                ClientGame.Frames(1);
            }
            ClientGame.UntilLoaded();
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
