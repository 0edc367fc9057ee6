using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Tests.Client;
using Xunit;

namespace IxneLix.Tests.Level
{
    [Collection("Engine")]
    public class ReplayTests
    {
        // Level 2: two swaps by touches (the second makes no line and swaps back) go to the level's replay log (ReplayLog/2/<time>). Played back as the
        // editor's replay panel does it (level data and log into GlobalProfileData, then the level scene), the
        // logged moves run by themselves at their frames to the same board and steps.
        [Fact]
        public void RecordedMovesReplayToTheSameResult()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(2);
            LevelGame.Swipe(3, 0, 3, 1);
            LevelGame.Swipe(0, 3, 0, 2);
            PBReplayLog log = LevelController.Inst.ReplayLog.Data;
            uint steps = LevelController.Inst.Level.LevelGoal.LeftSteps;
            List<uint> board = ResumeTests.Chips();
            Assert.Equal(2, log.logs.Count);
            Assert.Equal(4u, steps);
            ClientGame.Start();
            try
            {
                SingletonBase<GlobalProfileData>.GetInstance().SetLevelData(log.level_setting);
                SingletonBase<GlobalProfileData>.GetInstance().SetReplayLogData(log);
                SceneMgr.Instance.LoadScene(IxneLixHost.GameScene.Name, null);
                ClientGame.Frames(10);
                LevelGame.Click("Start");
                for (int i = 0; i < 3; i++)
                {
                    LevelGame.RunUntilWait();
                    ClientGame.Frames(Match3Config.FailSwapFrame + 2);
                }
                Assert.Equal(steps, LevelController.Inst.Level.LevelGoal.LeftSteps);
                Assert.Equal(board, ResumeTests.Chips());
            }
            finally
            {
                SingletonBase<GlobalProfileData>.GetInstance().SetReplayLogData(null);
            }
        }
    }
}
