using System.IO;
using IxneLix.AurorNode;
using IxneLix.Common.Game;
using IxneLix.SceneResLoad;
using IxneLix.Tests.Client;
using IxneLix.UI;
using Xunit;

namespace IxneLix.Tests.Home
{
    [Collection("Engine")]
    public class MilestoneEndTests
    {
        // After the garden's last task the main panel is back; its task cards open the last box (100%), whose Claim
        // gives reward 2 (200 gold, 2 MP) and opens the scene cards; Next goes on to the next milestone's scene (the
        // pond, 102), where the card of task 104000003 plays its story: the magic time (graph 30000003).
        [Fact]
        public void LastBoxGoesOnToTheNextScene()
        {
            HomeGame.Enter();
            string saved = File.ReadAllText(HomeGame.ProfileFile);
            HomeGame.FinishTheGarden();
            Assert.True(UIManager.Instance.IsUIOpen("UIMain"));

            int gold = PlayerData.GetInstance().GetGold();
            HomeGame.Click("UIMain/Tasks");
            ClientGame.Frames(40);
            HomeGame.Click("UIGiftShowPanel/Claim");
            ClientGame.Frames(60);
            Assert.Equal(gold + 200, PlayerData.GetInstance().GetGold());
            HomeGame.Click("UISceneCards/Next");
            ClientGame.Frames(20);
            Assert.Equal(102, SceneMgr.Instance.GetCurSceneId());

            HomeGame.Click("UIMain/Tasks");
            ClientGame.Frames(20);
            HomeGame.ClickCard();
            ClientGame.Frames(150);
            Assert.True(UIManager.Instance.IsUIOpen("UIMagicTimePanel"));
            Assert.NotNull(AurorNodeMgr.GetInstance().FindRoadMap(30000003));

            UIManager.Instance.ForceCloseUI("UIMagicTimePanel");
            AurorNodeMgr.GetInstance().Clear();
            PlayerDataResLoader record = DynamicResMgr.GetInstance().PlayerDataResLoader;
            record.RemoveTaskRecord(104000002);
            record.Save();
            HomeGame.Restart(saved);
        }
    }
}
