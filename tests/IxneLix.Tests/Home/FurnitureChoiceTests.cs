using IxneLix.Common.Config;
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
