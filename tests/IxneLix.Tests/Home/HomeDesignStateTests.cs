using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.SceneResLoad;
using IxneLix.Tests.Client;
using Xunit;

namespace IxneLix.Tests.Home
{
    [Collection("Engine")]
    public class HomeDesignStateTests
    {
        // The home-design states follow event 500031 (state as a Lua number, then the task): the main panel's Design
        // button asks for Wake (the characters hide), Select with task 104000001 (pushed here; a furniture's long press
        // asks for it, FurnitureLongPressTests) plays its pre-dialogue (Iris shows), Design again asks for Idle; each
        // change is announced with event 500030.
        [Fact]
        public void StatesFollowTheirEvents()
        {
            HomeGame.Enter();
            List<int> states = new List<int>();
            ClientEventManager.EventDelegate onState = e => states.Add((int)e.GetParams()[0]);
            ClientEventHelper.RegisterEvent(500030, onState);
            Character iris;
            CharacterMgr.GetInstance().TryGetValue(2, out iris);

            HomeGame.Click("UIMain/Design");
            ClientGame.Frames(2);
            Assert.False(iris.gameObject.activeSelf);
            ClientEventHelper.PushEvent(500031, 3.0, 104000001);
            ClientGame.Frames(2);
            Assert.True(iris.gameObject.activeSelf);
            HomeGame.Click("UIMain/Design");
            ClientGame.Frames(2);

            ClientEventHelper.UnRegisterEvent(500030, onState);
            Assert.Equal(new List<int> { 2, 3, 1 }, states);
        }
    }
}
