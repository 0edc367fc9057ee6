using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Task;
using IxneLix.Tests.Client;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Home
{
    [Collection("Engine")]
    public class TaskCardTests
    {
        const string Card = "UITask/ScalePanel/widget_task$/bg/";

        // The main panel's task button opens the cards: the current group's name and MP cost.
        [Fact]
        public void CardsShowTheCurrentGroup()
        {
            HomeGame.Enter();
            HomeGame.Click("UIMain/Tasks");
            ClientGame.Frames(20);
            Assert.Equal("Clean the garden", HomeGame.Find(Card + "img_nameBg/txt_taskName").GetComponent<Text>().text);
            Assert.Equal("1", HomeGame.Find(Card + "btn_green/btn_task/txt_taskBulb").GetComponent<Text>().text);
        }

        // With less MP than the card costs, the more-bulbs panel opens and no MP is spent; a click on its mask closes it.
        [Fact]
        public void TooLittleMpOpensMoreBulbs()
        {
            HomeGame.Enter();
            PlayerData.GetInstance().SetMp(0, PlayerData.Cheat);
            HomeGame.Click("UIMain/Tasks");
            ClientGame.Frames(20);
            HomeGame.Click(Card + "btn_green/btn_task");
            ClientGame.Frames(2);
            Assert.True(UIManager.Instance.IsUIOpen("UIMoreBulbs"));
            Assert.Equal(0, PlayerData.GetInstance().GetMp());
            HomeGame.Click("UIMoreBulbs/img_mask");
            ClientGame.Frames(2);
            Assert.False(UIManager.Instance.IsUIOpen("UIMoreBulbs"));
        }
    }
}
