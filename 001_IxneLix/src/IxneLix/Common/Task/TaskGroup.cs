/*
 * Tracks progress through one configured task group. _taskIndex points into the config's task list
 * at the current task, and equals the list length once the group is complete. The second
 * constructor restores that position from a saved PBTaskGroupInfo and registers the current Task
 * with TaskManager through SetCurTask. CompleteTask then moves forward by position until the index
 * passes the end.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;

namespace IxneLix.Common.Task
{
    public class TaskGroup
    {
        private PBTaskGroup _pbData;
        private Task _curTask;
        private int _taskIndex;

        /// <summary>
        /// Builds a group that is already complete: the index equals the task count, and the
        /// current task is the last one, which is not registered with TaskManager. The task list
        /// must be non-empty.
        /// </summary>
        public TaskGroup(int group)
        {
            GroupId = group;
            _pbData = AppFacade.Instance.gameConfigManager.GetISheetById<PBTaskGroup>(group);
            _taskIndex = _pbData.task_list.Count;
            _curTask = new Task(_pbData.task_list[_taskIndex - 1], group);
        }

        /// <summary>
        /// With config tasks [10,20,30]: saved states [Close,Began] give index 1 and task 20;
        /// [Close,Close] give index 2 and task 30; [Close,Close,Close] give index 3, so IsComplete
        /// is true, with task 30 kept as current.
        /// </summary>
        public TaskGroup(int group, PBTaskGroupInfo groupInfo)
        {
            GroupId = group;
            _pbData = AppFacade.Instance.gameConfigManager.GetISheetById<PBTaskGroup>(group);
            if (_pbData.task_list.Count == 0)
            {
                // With an empty configured list only an error is logged; the index stays 0 and no
                // current task is created.
                UnityEngine.Debug.LogError("At least one task in taskGroup: " + GroupId);
            }
            else if (groupInfo == null || groupInfo.task_list.Count == 0)
            {
                _taskIndex = 0;
                SetCurTask(_pbData.task_list[0]);
            }
            else
            {
                for (int i = 0; i < groupInfo.task_list.Count; i++)
                {
                    ETaskState taskState = groupInfo.task_list[i].task_state;
                    // The first saved task that is not closed becomes current, which relies on
                    // saved tasks being in config order.
                    if (taskState != ETaskState.TS_Close)
                    {
                        _taskIndex = i;
                        SetCurTask(_pbData.task_list[i]);
                        return;
                    }
                }
                if (groupInfo.task_list.Count < _pbData.task_list.Count)
                {
                    _taskIndex = groupInfo.task_list.Count;
                    SetCurTask(_pbData.task_list[_taskIndex]);
                }
                else
                {
                    _taskIndex = _pbData.task_list.Count;
                    SetCurTask(_pbData.task_list[_taskIndex - 1]);
                }
            }
        }

        public string TaskName
        {
            get { return _pbData.name; }
        }

        public int GroupId { get; private set; }

        public int CurTaskId
        {
            get { return _curTask.taskID; }
        }

        public int TaskIndex
        {
            get { return _taskIndex; }
        }

        public int TaskCount
        {
            get { return _pbData.task_list.Count; }
        }

        public Task CurTask
        {
            get { return _curTask; }
        }
        public string TaskIcon
        {
            get { return _pbData.task_icon; }
        }

        public bool IsComplete
        {
            get
            {
                return _taskIndex >= _pbData.task_list.Count;
            }
        }

        public List<int> ActiveGroups
        {
            get { return _pbData.active_groups; }
        }

        public bool IsSingle
        {
            get
            {
                return _pbData.task_list.Count == 1;
            }
        }

        public int ShowIndex { get; set; }

        /// <summary>
        /// Every call builds a new Task and registers it with TaskManager under its task id.
        /// </summary>
        private void SetCurTask(int taskId)
        {
            _curTask = new Task(taskId, GroupId);
            AppFacade.Instance.TaskManager.AddRunningTask(taskId, _curTask);
        }

        public void Preload()
        {
            SingletonBase<DynamicResMgr>.GetInstance().TaskResLoader.PreloadTasks(_pbData.task_list, null);
        }

        public void Active()
        {

        }

        /// <summary>
        /// Advancement is by position; after the last task _curTask becomes null, so CurTask
        /// returns null once IsComplete is true.
        /// </summary>
        public void CompleteTask(int taskId)
        {
            _taskIndex++;
            if (_taskIndex < _pbData.task_list.Count)
            {
                SetCurTask(_pbData.task_list[_taskIndex]);
            }
            else
            {
                _curTask = null;
            }
        }
        

        /// <summary>
        /// Current and later task ids; empty once the group is complete.
        /// </summary>
        public List<int> GetRemainTasks()
        {
            var remainTasks = new List<int>();
            for (int i = _taskIndex; i < _pbData.task_list.Count; ++i)
            {
                remainTasks.Add(_pbData.task_list[i]);
            }
            return remainTasks;
        }

        /// <summary>
        /// Only the current task and later ones count; tasks already passed return false.
        /// </summary>
        public bool IsTaskInWaitingList(int taskId)
        {
            for (int i = _taskIndex; i < _pbData.task_list.Count; ++i)
            {
                if (_pbData.task_list[i] == taskId)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
