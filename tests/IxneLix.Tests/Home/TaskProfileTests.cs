using System.IO;
using IxneLix.Common.Config;
using IxneLix.Common.Task;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Home
{
    [Collection("Engine")]
    public class TaskProfileTests
    {
        const int Milestone = 102000001;

        // Entering the home saves the task profile (the born milestone with its first group shown); the next start
        // reads back what the file holds.
        [Fact]
        public void SavedAndReadBackAtNextStart()
        {
            HomeGame.Enter();
            string file = Application.persistentDataPath + "/PlayerSave/TaskProfile";
            string saved = File.ReadAllText(file);
            Assert.Contains("current_milestone_id=\"102000001\"", saved);
            Assert.Equal(ETaskState.TS_Appear, MilestoneManager.GetInstance().GetTaskState(Milestone, 103000001, 104000001));

            File.WriteAllText(file, saved.Replace("task_state=\"TS_Appear\"", "task_state=\"TS_Close\""));
            MilestoneManager next = new MilestoneManager();
            next.Init();
            Assert.Equal(ETaskState.TS_Close, next.GetTaskState(Milestone, 103000001, 104000001));
            File.WriteAllText(file, saved);
        }
    }
}
