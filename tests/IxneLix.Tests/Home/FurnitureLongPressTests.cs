using System.Collections.Generic;
using System.IO;
using IxneLix.Common.ClientEvents;
using IxneLix.SceneResLoad;
using IxneLix.Tests.Client;
using IxneLix.UI;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Home
{
    [Collection("Engine")]
    public class FurnitureLongPressTests
    {
        // The bench the player placed (task 104000002, third variant) is saved with the home design and is back at the
        // next start; a finger held on it for 0.6 s (the home camera's raycaster finds it where its view stands) asks
        // the home-design states for Select (event 500030 announces 3) and opens its choice, the saved variant picked.
        [Fact]
        public void PlacedFurnitureIsKeptAndLongPressOpensTheChoice()
        {
            HomeGame.Enter();
            string saved = File.ReadAllText(HomeGame.ProfileFile);
            HomeGame.FinishTheGarden();
            PlayerDataResLoader record = DynamicResMgr.GetInstance().PlayerDataResLoader;
            record.Init();
            HomeGame.Enter();
            List<int> states = new List<int>();
            ClientEventManager.EventDelegate onState = e => states.Add((int)e.GetParams()[0]);
            ClientEventHelper.RegisterEvent(500030, onState);

            Vector3 bench = Camera.main.WorldToScreenPoint(GameObject.Find("Furniture_202").transform.position);
            PlayerLoop.Touch(0, TouchPhase.Began, bench.x, bench.y);
            ClientGame.Frames(10);
            Assert.False(UIManager.Instance.IsUIOpen("UIDecorationPanel"));
            ClientGame.Frames(30);
            PlayerLoop.Touch(0, TouchPhase.Ended, bench.x, bench.y);
            ClientGame.Frames(1);
            ClientEventHelper.UnRegisterEvent(500030, onState);
            Assert.True(UIManager.Instance.IsUIOpen("UIDecorationPanel"));
            Assert.True(HomeGame.Find("UIDecorationPanel/img_bg$/img_panel/furnitures/furniture3$/img_select3$").activeSelf);
            Assert.Contains(3, states);

            UIManager.Instance.ForceCloseUI("UIDecorationPanel");
            record.RemoveTaskRecord(104000002);
            record.Save();
            HomeGame.Restart(saved);
        }

        // The main panel leaves its normal state while a finger holds the placed bench and the finger is lifted
        // there: the press ends with it and no choice opens.
        [Fact]
        public void PressReleasedOutsideTheNormalStateOpensNoChoice()
        {
            HomeGame.Enter();
            string saved = File.ReadAllText(HomeGame.ProfileFile);
            HomeGame.FinishTheGarden();
            PlayerDataResLoader record = DynamicResMgr.GetInstance().PlayerDataResLoader;
            record.Init();
            HomeGame.Enter();

            Vector3 bench = Camera.main.WorldToScreenPoint(GameObject.Find("Furniture_202").transform.position);
            PlayerLoop.Touch(0, TouchPhase.Began, bench.x, bench.y);
            ClientGame.Frames(3);
            UIMainCtrl.SetMainCtrlState(1);
            PlayerLoop.Touch(0, TouchPhase.Ended, bench.x, bench.y);
            ClientGame.Frames(1);
            UIMainCtrl.SetMainCtrlState(0);
            ClientGame.Frames(30);
            Assert.False(UIManager.Instance.IsUIOpen("UIDecorationPanel"));

            record.RemoveTaskRecord(104000002);
            record.Save();
            HomeGame.Restart(saved);
        }
    }
}
