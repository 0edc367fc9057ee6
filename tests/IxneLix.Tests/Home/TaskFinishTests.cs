using System.IO;
using IxneLix.AurorNode;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Task;
using IxneLix.SceneResLoad;
using IxneLix.Tests.Client;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Home
{
    [Collection("Engine")]
    public class TaskFinishTests
    {
        const string Card = "UITask/ScalePanel/widget_task$/bg/";

        // A card with enough MP finishes its task: task 104000001's pre-dialogue (graph 30000090) loaded Iris
        // (actor 2), she casts, the group closes, the next group runs and the task's story (graph 30000001) plays;
        // once the story is skipped, the home camera swipes again (the task's cut scene had stopped it).
        [Fact]
        public void EnoughMpFinishesTheTask()
        {
            HomeGame.Enter();
            string saved = File.ReadAllText(HomeGame.ProfileFile);
            Assert.True(CharacterMgr.GetInstance().Has(2));
            PlayerData.GetInstance().SetMp(3, PlayerData.Cheat);
            HomeGame.Click("UIMain/Tasks");
            ClientGame.Frames(20);
            HomeGame.Click(Card + "btn_green/btn_task");
            ClientGame.Frames(90);

            Assert.Equal(2, PlayerData.GetInstance().GetMp());
            MilestoneTask milestone = MilestoneManager.GetInstance().GetCurMileStone();
            Assert.Equal(ETaskState.TS_Close, milestone.GetTaskGroupInfo(103000001).task_state);
            Assert.NotNull(AppFacade.Instance.TaskManager.FindRunningTaskGroup(103000002));
            Assert.NotNull(AurorNodeMgr.GetInstance().FindRoadMap(30000001));

            HomeGame.Click("UIConversation/btn_skip$");
            ClientGame.Frames(10);
            Transform camera = Camera.main.transform;
            float startX = camera.position.x;
            PlayerLoop.Touch(0, TouchPhase.Began, 800, 1700);
            ClientGame.Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Moved, 740, 1700);
            ClientGame.Frames(5);
            PlayerLoop.Touch(0, TouchPhase.Ended, 740, 1700);
            ClientGame.Frames(1);
            Assert.True(camera.position.x - startX > 0.1f);

            AurorNodeMgr.GetInstance().Clear();
            HomeGame.Restart(saved);
        }

        // With its caster (Iris, actor 2) not in the home, the card still finishes its task: the group closes and
        // the next group runs.
        [Fact]
        public void CardFinishesTheTaskWithoutItsCaster()
        {
            HomeGame.Enter();
            string saved = File.ReadAllText(HomeGame.ProfileFile);
            CharacterMgr.GetInstance().Remove(2);
            PlayerData.GetInstance().SetMp(3, PlayerData.Cheat);
            HomeGame.Click("UIMain/Tasks");
            ClientGame.Frames(20);
            HomeGame.Click(Card + "btn_green/btn_task");
            ClientGame.Frames(90);

            Assert.Equal(ETaskState.TS_Close, MilestoneManager.GetInstance().GetCurMileStone().GetTaskGroupInfo(103000001).task_state);
            Assert.NotNull(AppFacade.Instance.TaskManager.FindRunningTaskGroup(103000002));
            Assert.False(TaskManager.IsMagicCastRuning());

            AurorNodeMgr.GetInstance().Clear();
            HomeGame.Restart(saved);
        }
    }
}
