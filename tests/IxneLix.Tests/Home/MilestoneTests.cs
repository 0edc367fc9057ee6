using System.IO;
using IxneLix.AurorNode;
using IxneLix.Common.Game;
using IxneLix.Common.Task;
using IxneLix.Tests.Client;
using IxneLix.UI;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Home
{
    [Collection("Engine")]
    public class MilestoneTests
    {
        const string Slider = "UITask/RightPanel/img_sliderBg$/";

        // Finishing task 104000001 (1 of the milestone's 3 stars) brings the milestone to 33%, past its first reward
        // box (30%): the task cards show the progress and open the reward; Claim gives it (reward 1: 100 gold) and takes
        // it (the next box is current).
        [Fact]
        public void ProgressReachesTheRewardBox()
        {
            HomeGame.Enter();
            string saved = File.ReadAllText(HomeGame.ProfileFile);
            PlayerData.GetInstance().SetMp(3, PlayerData.Cheat);
            HomeGame.Click("UIMain/Tasks");
            ClientGame.Frames(20);
            HomeGame.Click("UITask/ScalePanel/widget_task$/bg/btn_green/btn_task");
            ClientGame.Frames(90);
            AurorNodeMgr.GetInstance().Clear();

            HomeGame.Click("UIMain/Tasks");
            ClientGame.Frames(40);
            Assert.Equal("33%", HomeGame.Find(Slider + "txt_award$").GetComponent<Text>().text);
            Assert.True(UIManager.Instance.IsUIOpen("UIGiftShowPanel"));
            int gold = PlayerData.GetInstance().GetGold();
            HomeGame.Click("UIGiftShowPanel/Claim");
            ClientGame.Frames(40);
            Assert.Equal(gold + 100, PlayerData.GetInstance().GetGold());
            Assert.False(UIManager.Instance.IsUIOpen("UIGiftShowPanel"));
            Assert.Equal(1, MilestoneManager.GetInstance().GetCurMileStone().GetCurRewardIndex());

            HomeGame.Restart(saved);
        }
    }
}
