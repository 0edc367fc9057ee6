using System.IO;
using IxneLix.AurorNode;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.SceneResLoad;
using IxneLix.Tests.Client;
using IxneLix.UI;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Home
{
    [Collection("Engine")]
    public class FurnitureChoiceTests
    {
        const string Furnitures = "UIDecorationPanel/img_bg$/img_panel/furnitures/";

        // The choice of a done task's group: the picked variant becomes the group's furniture in the home-design
        // record, for a prefab group (task 104000011, group 201) and a material group (task 104000012, group 202);
        // the home entered again draws the material group's furniture with the chosen material.
        [Fact]
        public void ChosenVariantIsRecorded()
        {
            HomeGame.Enter();
            Assert.Equal(2012, Choose(104000011, "furniture2$", 201));
            Assert.Equal(2023, Choose(104000012, "furniture3$", 202));
            HomeGame.Enter();
            Assert.StartsWith("Bench_Green", GameObject.Find("Furniture_202").GetComponentInChildren<MeshRenderer>().material.name);
            DynamicResMgr.GetInstance().PlayerDataResLoader.RemoveTaskRecord(0);
        }

        // The bench's card paid (task 104000002, material group 202), another bench picked and the choice closed: the
        // bench's material is given back, the choice closes and the main panel shows; the card paid again opens it.
        [Fact]
        public void ClosedMaterialChoiceGivesBackTheMaterial()
        {
            HomeGame.Enter();
            string saved = File.ReadAllText(HomeGame.ProfileFile);
            Furniture bench;
            FurnitureMgr.GetInstance().TryGetValue(202, out bench);
            Texture before = bench.GetComponent<MeshRenderer>().material.mainTexture;
            HomeGame.PayTheBenchCard();
            HomeGame.Click(Furnitures + "furniture2$");
            HomeGame.Click(Furnitures + "close/btn_close$");
            ClientGame.Frames(30);
            Assert.Same(before, bench.GetComponent<MeshRenderer>().material.mainTexture);
            Assert.False(UIManager.Instance.IsUIOpen("UIDecorationPanel"));
            Assert.True(UIManager.Instance.IsUIOpen("UIMain"));

            PlayerData.GetInstance().SetMp(2, PlayerData.Cheat);
            HomeGame.Click("UIMain/Tasks");
            ClientGame.Frames(20);
            HomeGame.ClickCard();
            ClientGame.Frames(90);
            Assert.True(UIManager.Instance.IsUIOpen("UIDecorationPanel"));
            Assert.Equal(0, PlayerData.GetInstance().GetMp());

            UIManager.Instance.ForceCloseUI("UIDecorationPanel");
            AurorNodeMgr.GetInstance().Clear();
            HomeGame.Restart(saved);
        }

        static int Choose(int taskId, string item, int groupId)
        {
            UIDecorationPanel.ShowDecorationPanel(taskId);
            ClientGame.Frames(5);
            HomeGame.Click(Furnitures + item);
            HomeGame.Click(Furnitures + "confirm/btn_confirm$");
            ClientGame.Frames(5);
            PBSceneRecord record = DynamicResMgr.GetInstance().PlayerDataResLoader.GetSceneRecord(101);
            return record.save_furnitures.Find(x => x.group_id == groupId).furniture_id;
        }
    }
}
