/*
 * A MonoBehaviour that holds, in public fields, the current task id, the current dialogue id and a
 * list of task and state pairs, all set through its setters.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Task
{
    public class TaskInfo : MonoBehaviour
    {
        public int currentTask;
        public int currentDialogue;
        public List<TaskState> taskStates = new List<TaskState>();

        public void SetCurTask(int task)
        {
            currentTask = task;
        }

        /// <summary>
        /// Rebuilds the list by pairing the arrays by index and casting each state to ETaskState;
        /// states must be at least as long as tasks, or the loop throws.
        /// </summary>
        public void SetTaskStates(int[] tasks, int[] states)
        {
            taskStates.Clear();
            for (int i = 0; i < tasks.Length; ++i)
            {
                taskStates.Add(new TaskState()
                {
                    task = tasks[i],
                    state = (ETaskState) states[i]
                });
            }
        }

        public void SetCurDialogue(int dialogue)
        {
            currentDialogue = dialogue;
        }

        public class TaskState
        {
            public int task;
            public ETaskState state;
        }
    }
}
