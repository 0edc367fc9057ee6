using IxneLix.SceneResLoad;
using IxneLix.Tests.Client;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace IxneLix.Tests.Home
{
    [Collection("Engine")]
    public class FurnitureLongPressTests
    {
        // A furniture placed by a done task (104000011 places group 201): held for 0.6 s it opens the choice.
        [Fact]
        public void LongPressOpensTheChoice()
        {
            ClientGame.Start();
            PlayerDataResLoader record = DynamicResMgr.GetInstance().PlayerDataResLoader;
            record.SetDefaultRecord(101, 104000011);
            HomeGame.Enter();
            GameObject furniture = GameObject.Find("Furniture_201");
            ExecuteEvents.Execute(furniture, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            ClientGame.Frames(10);
            Assert.False(UIManager.Instance.IsUIOpen("UIDecorationPanel"));
            ClientGame.Frames(30);
            Assert.True(UIManager.Instance.IsUIOpen("UIDecorationPanel"));
            UIManager.Instance.ForceCloseUI("UIDecorationPanel");
            record.RemoveTaskRecord(104000011);
        }
    }
}
