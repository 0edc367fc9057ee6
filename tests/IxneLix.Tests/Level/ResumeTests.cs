using System.Collections.Generic;
using System.IO;
using IxneLix.Common.Game;
using IxneLix.Tests.Client;
using IxneLix.Tests.Home;
using IxneLix.UI;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Level
{
    [Collection("Engine")]
    public class ResumeTests
    {
        // Level 2: one move, then the client starts anew and enters the home. Its main panel offers the stored
        // level as it shows (Lua UIMain: UIMainCtrl.CheckRecoverConfirm); Resume loads the level scene, which
        // starts at Wait on the same board.
        [Fact]
        public void QuitMidLevelAndResume()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(2);
            LevelGame.Swipe(3, 0, 3, 1);
            uint steps = LevelController.Inst.Level.LevelGoal.LeftSteps;
            List<uint> board = Chips();
            Assert.Equal(4u, steps);
            try
            {
                ResumeFromTheHome();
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

        // Level 1 left at its start, resumed from the home and won: the game panel's Finish is done with the
        // resumed level's data, so the next level starts fresh and not from it.
        [Fact]
        public void RecoverDataClearedWhenTheResumedLevelEnds()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(1);
            GlobalProfileData profile = SingletonBase<GlobalProfileData>.GetInstance();
            try
            {
                ResumeFromTheHome();
                Assert.NotNull(profile.GetRecoverData());
                LevelGame.Swipe(2, 2, 3, 2);
                ClientGame.Frames(30);
                Assert.Equal(GameStateMachine.eStateType.AddSteps, LevelGame.State);
                LevelGame.Click("Yes");
                LevelGame.RunUntilWait();
                LevelGame.Swipe(2, 0, 3, 0);
                Assert.True(LevelController.Inst.Level.LevelGoal.IsAllCollected());
                LevelGame.Click("Settle");
                for (int i = 0; i < 600 && LevelGame.State != GameStateMachine.eStateType.GameSuccess; i++)
                {
                    ClientGame.Frames(1);
                }
                Assert.Equal(GameStateMachine.eStateType.GameSuccess, LevelGame.State);
                LevelGame.Click("Finish");
                Assert.Null(profile.GetRecoverData());
            }
            finally
            {
                profile.SetRecoverData(null);
                SingletonBase<RecoverManager>.GetInstance().RemoveRecoverData();
            }
        }

        // Level 1 stored mid-play (the writer's thread given real time, as a player's pace gives it) and dropped on
        // the home's offer: the client started anew offers nothing. Played again and won: after Finish the home
        // offers nothing either.
        [Fact]
        public void DroppedOrWonLevelIsNotOfferedAgain()
        {
            TestEnvironment.Ensure();
            try
            {
                LevelGame.Open(1);
                UntilStored();
                HomeGame.Enter();
                Assert.True(UIManager.Instance.IsUIOpen("UIRecoverConfirmPanel"));
                LevelGame.Click("Drop");
                HomeGame.Enter();
                Assert.False(UIManager.Instance.IsUIOpen("UIRecoverConfirmPanel"));

                HomeGame.Click("UIMain/Play");
                ClientGame.UntilLoaded();
                LevelGame.Click("Start");
                LevelGame.RunUntilWait();
                UntilStored();
                LevelGame.Swipe(2, 2, 3, 2);
                ClientGame.Frames(30);
                LevelGame.Click("Yes");
                LevelGame.RunUntilWait();
                LevelGame.Swipe(2, 0, 3, 0);
                LevelGame.Click("Settle");
                for (int i = 0; i < 600 && LevelGame.State != GameStateMachine.eStateType.GameSuccess; i++)
                {
                    ClientGame.Frames(1);
                }
                LevelGame.Click("Finish");
                for (int i = 0; i < 300 && !UIManager.Instance.IsUIOpen("UIMain"); i++)
                {
                    ClientGame.Frames(1);
                }
                ClientGame.UntilLoaded();
                Assert.True(UIManager.Instance.IsUIOpen("UIMain"));
                Assert.False(UIManager.Instance.IsUIOpen("UIRecoverConfirmPanel"));
            }
            finally
            {
                SingletonBase<RecoverManager>.GetInstance().RemoveRecoverData();
            }
        }

        static void UntilStored()
        {
            for (int i = 0; i < 300 && !File.Exists(Application.persistentDataPath + "/RecoverData"); i++)
            {
                System.Threading.Thread.Sleep(10);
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
    
        // The home's main panel offers the stored level; Resume opens it and Start plays on to the next wait.
        static void ResumeFromTheHome()
        {
            HomeGame.Enter();
            LevelGame.Prepare();
            LevelGame.Click("Resume");
            ClientGame.UntilLoaded();
            LevelGame.Click("Start");
            LevelGame.RunUntilWait();
        }
    }
}
