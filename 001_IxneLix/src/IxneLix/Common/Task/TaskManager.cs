/*
 * Runs the story tasks of one milestone. At most three task groups run at a time, and more groups
 * wait on a stack. InitTask pushes the milestone's groups and then FetchTask pops them into the
 * running set. When a task finishes, CompleteTask records its rewards and closes it.
 * CheckTaskGroup then closes the group if it is done, and ActiveNextTask pushes the follow-up
 * groups whose prerequisites are closed and fetches again. TaskViewFlowController plays the
 * character cast animation, the scene update and the dialogues. Its static IsRunning flag marks a
 * cast in progress.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game;
using IxneLix.Common.Match3;
using IxneLix.Common.Utility;
using IxneLix.SceneResLoad;
using DynamicResMgr = IxneLix.SceneResLoad.DynamicResMgr;
using UnityEngine;
using ClientEventHelper = IxneLix.Common.ClientEvents.ClientEventHelper;
using PBTask = IxneLix.Common.Config.PBTask;

namespace IxneLix.Common.Task
{
    /// <summary>
    /// Keeps the task state for the current milestone. InitTask must run first, because most
    /// methods use _milestoneHost, which only InitTask sets.
    /// </summary>
    public class TaskManager : Manager
    {
        private const int MaxRunningTasksCount = 3;
        public static Action<IxneLix.Common.Task.Task> OnTaskComplete;
        public static Action<Vector3> OnTaskFocus;
        private readonly TaskViewFlowController flowController = new TaskViewFlowController();

        /// <summary>
        /// Running groups keyed by group ID, kept in insertion order. GetCurrentTask treats index 0
        /// as the current group.
        /// </summary>
        private ListDictionary<int, TaskGroup> _curRunningTaskGroups = new ListDictionary<int, TaskGroup>();
        /// <summary>
        /// Running tasks keyed by task ID. Entries arrive through AddRunningTask and leave when a
        /// task completes or is reverted.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, IxneLix.Common.Task.Task> _curRunningTasks =
            new System.Collections.Generic.Dictionary<int, Common.Task.Task>();

        /// <summary>
        /// Groups waiting for a running slot. Callers push in reverse order so that the first
        /// configured group is on top.
        /// </summary>
        private System.Collections.Generic.Stack<TaskGroup> taskCacheStack =
            new System.Collections.Generic.Stack<TaskGroup>();

        /// <summary>
        /// Records every group ID already queued since the last Clear. AddTaskGroup uses it to
        /// ignore a second insert of the same group.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, IxneLix.Common.Config.PBTaskGroupInfo> taskCollection =
            new System.Collections.Generic.Dictionary<int, Config.PBTaskGroupInfo>();

        private MilestoneTask _milestoneHost;

        /// <summary>
        /// Set when the last group closes and reset by InitTask. FinishTask reads it to choose the
        /// roadmap type.
        /// </summary>
        private bool m_CompleteCurAll;
        public static Action OnCutSceneStart;
        public static Action OnCutSceneEnd;

        public void ActiveTasks()
        {
            foreach (var taskGroup in _curRunningTaskGroups)
            {
                taskGroup.Active();
            }
        }

        public void AddRunningTask(int id,  IxneLix.Common.Task.Task task)
        {
            if (!_curRunningTasks.ContainsKey(id))
            {
                _curRunningTasks.Add(id, task);
            }
            else
            {
                Debug.LogWarning("Task: " + id + "has been added cache already");
            }
        }


        /// <summary>
        /// Walks pre_groups in order. A 0 entry returns true at once, and every other prerequisite
        /// must have saved info in the TS_Close state. An empty list gives true, and a group with
        /// no config gives false. Example: [5, 0] opens only if group 5 is closed, while [0, 5]
        /// opens at once.
        /// </summary>
        public bool CanActiveTask(int groupId)
        {
            var taskGroupData = AppFacade.Instance.gameConfigManager.GetISheetById<Config.PBTaskGroup>(groupId);
            if (taskGroupData != null)
            {
                for (var i = 0; i < taskGroupData.pre_groups.Count; i++)
                {
                    var preGroupId = taskGroupData.pre_groups[i];
                    if (preGroupId == 0)
                    {
                        return true;
                    }

                    var groupInfo = _milestoneHost.GetTaskGroupInfo(preGroupId);
                    if (groupInfo != null &&
                        groupInfo.task_state == Config.ETaskState.TS_Close)
                    {
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///  获取正在进行的Task
        /// </summary>
        public List<TaskGroup> GetCurrentOpenTasks()
        {
            return this._curRunningTaskGroups.GetList();
        }

        /// <summary>
        /// Drops the duplicate guard as well. After this, a later InitTask can queue the same group
        /// IDs again.
        /// </summary>
        public void Clear()
        {
            taskCollection.Clear();
            taskCacheStack.Clear();
            _curRunningTaskGroups.Clear();
            _curRunningTasks.Clear();
        }

        /// <summary>
        /// 完成正在进行的Task
        /// 开启新的Task
        /// </summary>
        public void CompleteCurrentTask()
        {
            this._CompleteCurrentTask();
        }

        /// <summary>
        /// Fills the free slots up to three from the stack. Example: with two groups running and
        /// four cached, one group is popped. Each popped group is marked TS_Appear along with its
        /// current task. It is only preloaded and activated if scene loading has ended, and
        /// otherwise ActiveTasks must do that later.
        /// </summary>
        public void FetchTask()
        {
            var newTaskCount = 3 - _curRunningTaskGroups.Count;
            System.Collections.Generic.List<string> icons = null;
            for (var i = 0; i < newTaskCount; i++)
            {
                if (taskCacheStack.Count == 0)
                {
                    break;
                }

                var task = taskCacheStack.Pop();
                _curRunningTaskGroups.Add(task.GroupId, task);

                _milestoneHost.ChangeGroupState(task.GroupId, Config.ETaskState.TS_Appear);
                _milestoneHost.ChangeTaskState(task.GroupId, task.CurTaskId, Config.ETaskState.TS_Appear);
                ClientEventHelper.PushEvent(GameEventID.E_Task_Appear, task.GroupId);
                icons = icons ?? new System.Collections.Generic.List<string>();
                icons.Add(task.TaskIcon);
                if (SceneMgr.Instance.IsEndLoading)
                {
                    task.Preload();
                    task.Active();
                }
            }

            // At most three groups can be fetched, so the icon event is pushed with one, two or
            // three arguments.
            if (icons != null && icons.Count > 0)
            {
                if (icons.Count == 1)
                {
                    ClientEventHelper.PushEvent(GameEventID.E_Task_SaveNewIcons, icons[0]);
                }
                else if (icons.Count == 2)
                {
                    ClientEventHelper.PushEvent(GameEventID.E_Task_SaveNewIcons, icons[0], icons[1]);
                }
                else
                {
                    ClientEventHelper.PushEvent(GameEventID.E_Task_SaveNewIcons, icons[0],icons[1],icons[2]);
                }
            }
        }

        public void InitFlowController(int taskID)
        {
            flowController.LoadConfig(taskID);
        }

        public void PlayPreCutScene()
        {
            // Stops any character actions and poses the performers before listeners are told that
            // a cut scene has started.
            flowController.PlayPreCutScene();
            if (OnCutSceneStart != null)
            {
                OnCutSceneStart();
            }
        }

        public Common.Task.Task FindRunningTask(int taskId)
        {
            Common.Task.Task task;
            _curRunningTasks.TryGetValue(taskId, out task);
            return task;
        }

        public TaskGroup FindRunningTaskGroup(int groupId)
        {
            TaskGroup task;
            _curRunningTaskGroups.TryGetValue(groupId, out task);
            return task;
        }

        /// <summary>
        /// Calls CompleteTask before reading m_CompleteCurAll, because ActiveNextTask sets that
        /// flag inside it. The cast that finishes the milestone therefore uses CompleteMilestone
        /// and not Scenario.
        /// </summary>
        public void FinishTask(IxneLix.Common.Task.Task task)
        {
            if (FindRunningTask(task.taskID) == null)
            {
                Debug.LogError("Finished null task");
                return;
            }

            CompleteTask(task);

            var roadmapType = m_CompleteCurAll ? AurorNode.RoadmapType.CompleteMilestone : AurorNode.RoadmapType.Scenario;
            flowController.PlayCastCutScene(task, roadmapType);
            ClientEventHelper.PushEvent(GameEventID.E_Task_ShowNewIcons);
        }

        /// <summary>
        /// Moves the camera to the furniture of the task's first add group, or to group 0 if the
        /// task has none. Example: furniture at (2,0,5) plus an offset of (0,3,-4) gives a focus
        /// point of (2,3,1). Nothing happens if no furniture is found.
        /// </summary>
        public void FocusToTarget(int taskid)
        {
            var task = FindRunningTask(taskid);
            if (task == null)
            {
                return;
            }

            int groupId = task.addGroups != null && task.addGroups.Count > 0 ? task.addGroups[0] : 0;
            IxneLix.SceneResLoad.Furniture furniture = null;
            if (FurnitureMgr.GetInstance().TryGetValue(groupId, out furniture))
            {
                //移动镜头至家具位置
                var cameraPos = furniture.transform.position +
                                Match3.Utility.PBVector3ToVector3(task.Data.camera_focus_offset);
                if (OnTaskFocus != null)
                {
                    OnTaskFocus(cameraPos);
                }
            }
        }

        /// <summary>
        /// Returns the current task of the earliest running group, after stamping it with the
        /// milestone's scene ID. Returns null when no group runs.
        /// </summary>
        public IxneLix.Common.Task.Task GetCurrentTask()
        {
            if (_curRunningTaskGroups.Count > 0)
            {
                var task = _curRunningTaskGroups[0].CurTask;
                task.scene = _milestoneHost.milestoneData.scene_id;
                return task;
            }

            return null;
        }

        /// <summary>
        /// Handles E_Task_GotoTask, whose first parameter is the task ID. It starts the task and
        /// then focuses the camera on it.
        /// </summary>
        public void GoToTask(IxneLix.Common.ClientEvents.ClientEvent  p_eve)
        {
            var taskId = p_eve.GetParameter<int>(0);
            GoToTask(taskId);
            FocusToTarget(taskId);
        }

        /// <summary>
        /// Only changes the task's state to TS_Began in the milestone host, keyed by its group and
        /// its own task ID.
        /// </summary>
        public void GoToTask(int taskID)
        {
            var task = FindRunningTask(taskID);
            if (task == null)
            {
                Debug.LogError("Task is not exist: " + taskID);
                return;
            }

            var scenceId = task.taskID;
            var curScenceId = SceneMgr.Instance.GetCurSceneId();
            var goToSceneID = task.scene;
            _milestoneHost.ChangeTaskState(task.GroupId, scenceId, Config.ETaskState.TS_Began);
        }

        /// <summary>
        /// Uses the milestone's saved group list if there is one. Otherwise it registers the
        /// initial tasks as TS_None. Both lists are walked backwards so that the stack pops them in
        /// their listed order. Example: [A,B,C,D] pushes D, C, B and A, fetches A, B and C, and
        /// leaves D cached.
        /// </summary>
        public void InitTask(MilestoneTask milestone)
        {
            var openDList = milestone.InitialTask;
            var groups = milestone.MilestoneInfo.group_list;
            var task = milestone;
            _milestoneHost = task;
            m_CompleteCurAll = false;
            if (groups.Count == 0)
            {
                if (openDList != null)
                {
                    for (var i = openDList.Count - 1; i >= 0; i--)
                    {
                        _milestoneHost.AddTaskInfor(openDList[i], Config.ETaskState.TS_None);
                        InsertTaskGroup(openDList[i]);
                    }
                }
            }
            else
            {
                for (var i = groups.Count - 1; i >= 0; i--)
                {
                    InsertTaskGroup(groups[i].group_id);
                }
            }
            this.FetchTask();
        }

        /// <summary>
        /// A group with no saved info starts as TS_None. A closed group is never queued again, and
        /// any other group keeps its saved state and info.
        /// </summary>
        public void InsertTaskGroup(int groupId)
        {
            var p_task_info = _milestoneHost.GetTaskGroupInfo(groupId);
            if (p_task_info == null)
            {
                AddTaskGroup(groupId, Config.ETaskState.TS_None, new TaskGroup(groupId, null));
                return;
            }

            var p_task_state = p_task_info.task_state;
            if (p_task_info != null && p_task_state == Config.ETaskState.TS_Close)
            {
                return;
            }

            AddTaskGroup(groupId, p_task_state, new TaskGroup(groupId, p_task_info));
        }

        /// <summary>
        ///  检查是否还有任务
        /// </summary>
        public bool IsEmpty()
        {
            return _curRunningTaskGroups.Count == 0;
        }

        /// <summary>
        ///  任务是否待命
        /// </summary>
        public bool IsTaskInWaitingList(int taskId)
        {
            foreach (var taskGroup in _curRunningTaskGroups)
            {
                if (taskGroup.IsTaskInWaitingList(taskId))
                {
                    return true;
                }
            }

            return false;
        }

        public void RevertLastTaskGroup()
        {
            // Works on a copy, because removing from _curRunningTasks while enumerating it would
            // throw.
            foreach (var kv in new List<KeyValuePair<int, IxneLix.Common.Task.Task>>(_curRunningTasks))
            {
                var task = kv.Value;
                var groupId = task.GroupId;

                TaskGroup taskGroup;
                if (_curRunningTaskGroups.TryGetValue(groupId, out taskGroup))
                {
                    _curRunningTaskGroups.Remove(groupId);
                    // The group goes back to TS_Appear while its task is marked TS_Close. The task
                    // entry is removed even if its group was not running.
                    _milestoneHost.ChangeGroupState(groupId, Config.ETaskState.TS_Appear);
                    _milestoneHost.ChangeTaskState(task.GroupId, task.taskID, Config.ETaskState.TS_Close);
                }

                _curRunningTasks.Remove(task.taskID);
            }
        }
        /// <summary>
        /// Reverts the current task and resets the most recently closed group, which is the last
        /// entry of GetCloseTaskGroupList. It then deletes the task's player record, saves both
        /// stores and clears the end flag on the running tasks' furniture.
        /// </summary>
        public void Undo()
        {
            IxneLix.Common.Task.Task task = this.GetCurrentTask();
            var taskGroups = this._milestoneHost.GetCloseTaskGroupList();
            if (task == null || taskGroups.Count == 0)
            {
                return;
            }
            int lastGroupid = taskGroups[taskGroups.Count - 1];
           
            SingletonBase<MilestoneManager>.GetInstance().RemoveTask(task.taskID);
            SingletonBase<MilestoneManager>.GetInstance().ResetTaskGroup(lastGroupid);
            SingletonBase<MilestoneManager>.GetInstance().Save();

            PlayerDataResLoader playerDataResLoader = SingletonBase<DynamicResMgr>.GetInstance().PlayerDataResLoader;
            playerDataResLoader.RemoveTaskRecord(task.taskID);
            playerDataResLoader.Save();

            this.ResetFurnitureData();
        }

        /// <summary>
        /// Completes the current task directly, with no cut scene, and stores a default player
        /// record for it. Returns false when no task is running.
        /// </summary>
        private bool _CompleteCurrentTask()
        {
            var task = GetCurrentTask();
            if (task != null)
            {
                this.CompleteTask(task);
                var playerDataLoader = SingletonBase<DynamicResMgr>.GetInstance().PlayerDataResLoader;
                playerDataLoader.SetDefaultRecord(task);
                playerDataLoader.Save();
            }

            return task != null;
        }

        /// <summary>
        /// Walks ActiveGroups backwards so that the earliest follow-up ends on top of the stack,
        /// and skips 0 entries. If nothing runs after the fetch, the milestone is completed and
        /// m_CompleteCurAll is set.
        /// </summary>
        private void ActiveNextTask(TaskGroup taskGroup)
        {
            for (int taskGroupIndex = taskGroup.ActiveGroups.Count - 1; taskGroupIndex >= 0; taskGroupIndex--)
            {
                int taskGroupId = taskGroup.ActiveGroups[taskGroupIndex];
                if (taskGroupId == 0)
                {
                    continue;
                }

                if (AppFacade.Instance.TaskManager.CanActiveTask(taskGroupId))
                {
                    InsertTaskGroup(taskGroupId);
                }
            }

            FetchTask();
            if (this.IsEmpty())
            {
                SingletonBase<MilestoneManager>.GetInstance().CurMilestomeComplete();
                m_CompleteCurAll = true;
                var str = string.Format("milestone: {0} has completed", _milestoneHost.m_name);
                Debug.Log(str);
                return;
            }
        }


        /// <summary>
        /// Queues a group only on its first insert. The PBTaskGroupInfo built here only serves as
        /// the entry in the duplicate guard.
        /// </summary>
        private void AddTaskGroup(int p_task_id, Config.ETaskState p_task_state, TaskGroup task)
        {
            if (!taskCollection.ContainsKey(p_task_id))
            {
                Config.PBTaskGroupInfo p_task_info = new Config.PBTaskGroupInfo()
                {
                    group_id = p_task_id,
                    task_state = p_task_state,
                };
                _milestoneHost.AddTaskInfor(p_task_id, p_task_state);
                taskCacheStack.Push(task);
                taskCollection.Add(p_task_id, p_task_info);
            }
        }

        private void Awake()
        {
            // Paired with the UnRegisterEvent call in OnDestroy.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(GameEventID.E_Task_GotoTask,
                GoToTask);
        }

        /// <summary>
        /// Removes the task from the running tasks before anything else. When the group completes,
        /// it leaves the running set before ActiveNextTask, so that its slot is free for FetchTask.
        /// The task is marked closed last.
        /// </summary>
        private void CheckTaskGroup(IxneLix.Common.Task.Task p_task)
        {
            _curRunningTasks.Remove(p_task.taskID);
            int groupId = p_task.GroupId;
            TaskGroup taskGroup;
            if (_curRunningTaskGroups.TryGetValue(groupId, out taskGroup))
            {
                taskGroup.CompleteTask(p_task.taskID);
                if (taskGroup.IsComplete)
                {
                    _curRunningTaskGroups.Remove(groupId);
                    _milestoneHost.ChangeGroupState(groupId, Config.ETaskState.TS_Close);
                    this.ActiveNextTask(taskGroup);
                }
                _milestoneHost.ChangeTaskState(p_task.GroupId, p_task.taskID, Config.ETaskState.TS_Close);
            }
            else
            {
                Debug.LogError("CheckTaskGroup Error: " + groupId);
            }
        }

        /// <summary>
        /// Marks the task complete and updates character actions. It reports the first add group,
        /// or the delete group when the task adds nothing. It adds the task's stars to the
        /// milestone and raises the scene NPC's favorability.
        /// </summary>
        private void CompleteTask(IxneLix.Common.Task.Task p_task)
        {
            int completeTaskId = p_task.taskID;
            PlayerData.GetInstance().SetCompleteTask(completeTaskId);
            IxneLix.Common.Task.Task.UpdateCharacterAction(p_task.Data);
            
            int furnitureGroupId = p_task.HasAddItems() ? p_task.addGroups[0] : p_task.deleteGroup;
            BIReporter.RecordTaskFinish(p_task.GroupId, completeTaskId, furnitureGroupId, p_task.m_need_star);
            SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone().AddMilestoneLight(p_task.m_need_star);
            int curSceneId = SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone().GetSceneId();
      
            int npcId = SceneMgr.Instance.GetNpcId(curSceneId);
            PlayerData.GetInstance().AddFavorability(npcId);

            // Pushed immediately, before CheckTaskGroup, so listeners run while the task is still
            // in the running tables.
            MonoBehaviourSingle<ClientEventManager>.instance.PushImmediateEvent(GameEventID.E_Task_Completed,
                completeTaskId);
            CheckTaskGroup(p_task);

            // Fires after CheckTaskGroup, when the next groups may already have been fetched.
            if (OnTaskComplete != null)
            {
                OnTaskComplete(p_task);
            }
        }

        private void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(GameEventID.E_Task_GotoTask,GoToTask, true );
        }

        /// <summary>
        /// Clears isEnd on the furniture of each running task's first add group. It logs and
        /// returns at the first group it cannot find.
        /// </summary>
        private void ResetFurnitureData()
        {
            foreach (var kv in _curRunningTasks)
            {
                var task = kv.Value;
                int furnitureGroupId = task.addGroups.Count > 0 ? task.addGroups[0] : 0;
                IxneLix.SceneResLoad.Furniture furniture = null;
                if (!IxneLix.SceneResLoad.FurnitureMgr.GetInstance().TryGetValue(furnitureGroupId, out furniture))
                {
                    Debug.LogError("Can`t find AddGroupID: " + furnitureGroupId);
                    return;
                }

                furniture.isEnd = false;
            }
        }

        /// <summary>
        /// Reads the static flag, which is shared by every controller instance.
        /// </summary>
        public static bool IsMagicCastRuning()
        {
            return TaskViewFlowController.IsRunning;
        }
    }

    /// <summary>
    /// Plays the visuals of a task: the performers' pre pose, the cast animation, the furniture
    /// update and the dialogues that follow. LoadConfig must run before the play methods.
    /// </summary>
    class TaskViewFlowController
    {
        private const int castCutSceneId = 40000303;
        private const int preCutSceneId = 40000001;

        /// <summary>
        /// Animation Iris plays while waiting to cast.
        /// </summary>
        private string GetReadyTrigger = "magic_ready_01"; 

        /// <summary>
        /// The first loaded performer, who plays the ready and cast animations.
        /// </summary>
        private Character Iris;
        private Config.PBTask taskConfig;

        private System.Collections.Generic.List<Character> performers = new System.Collections.Generic.List<Character>();
        public static bool IsRunning = false;

        /// <summary>
        /// Places each pre_char_id character at the matching entries of pre_char_pos and
        /// pre_char_rotation. These are parallel lists read by the same index.
        /// </summary>
        public void LoadConfig(int taskID)
        {
            performers.Clear();
            var task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(taskID);
            if (task != null)
            {
                for (var i = 0; i < task.pre_char_id.Count; ++i)
                {
                    var pos = Match3.Utility.PBVector3ToVector3(task.pre_char_pos[i]);
                    var rot = Match3.Utility.PBVector3ToVector3(task.pre_char_rotation[i]);
                    InitCharacter(task.pre_char_id[i], pos, rot);
                }

                taskConfig = task;
            }

            Iris = performers.Count > 0 ? performers[0] : null;
        }

        /// <summary>
        /// IsRunning stays true until PlayPostCutScene finishes. Furniture data is updated at once.
        /// The scene furniture only changes after the cast animation completes, or at once when
        /// cast_ani is empty or no performer was loaded.
        /// </summary>
        public void PlayCastCutScene(IxneLix.Common.Task.Task task, AurorNode.RoadmapType roadmapType)
        {
            IsRunning = true;
            var emptyCaseAni = string.IsNullOrEmpty(taskConfig.cast_ani);
            FurnitureMgr.GetInstance().UpdateFurnitureData(task.taskID);

            if (emptyCaseAni || Iris == null)
            {
                UpdateScene(task);
                PlayPostCutScene(roadmapType);
            }
            else
            {
                Iris.animatorPlayer.Play(taskConfig.cast_ani);
                Iris.animatorPlayer.RegisterCompleteEvent(() =>
                {
                    UpdateScene(task);
                    PlayPostCutScene(roadmapType);
                });
            }
        }

        private void UpdateScene(IxneLix.Common.Task.Task task)
        {
            FurnitureMgr.GetInstance().UpdateFurnitureInScene(task.taskID);
        }

        private void ResetMainUI()
        {
            UIMainCtrl.RequestShow(null);
        }

        /// <summary>
        /// Resets every performer. Iris plays the ready animation and the others idle.
        /// EnableResponse stays false until PlayPostCutScene turns it back on.
        /// </summary>
        public void PlayPreCutScene()
        {
            SingletonBase<AurorNode.AurorNodeMgr>.GetInstance().Clear();
            SingletonBase<Auror.CharacterAction.ActionManager>.GetInstance().StopCharacterAction();
            CharacterMgr.GetInstance().ShowActorsSmooth();
            for (var i = 0; i < performers.Count; i++)
            {
                performers[i].Reset();
                performers[i].animatorPlayer.Reset();
                
                if (performers[i] == Iris)
                {
                    Iris.animatorPlayer.Play(GetReadyTrigger);
                } else {
                    performers[i].animatorPlayer.PlayIdle();
                }

                performers[i].EnableResponse = false;
            }
        }

        /// <summary>
        /// Skips IDs that CharacterMgr does not know, so performers can be shorter than
        /// pre_char_id. An inactive character object is activated first.
        /// </summary>
        private void InitCharacter(int id, Vector3 pos, Vector3 rotation)
        {
            Character character = null;
            CharacterMgr.GetInstance().TryGetValue(id, out character);
            if (character != null)
            {
                if (!character.gameObject.activeSelf)
                {
                    character.gameObject.SetActive(true);
                }

                character.Init();
                character.Reset();
                character.transform.position = pos;
                character.transform.eulerAngles = rotation;
                this.performers.Add(character);
            }
        }

        /// <summary>
        /// The main UI is only reset for Scenario roadmaps. The dialogue IDs are queued in config
        /// order and played as one roadmap. Then OnCutSceneEnd fires and the running flag clears.
        /// </summary>
        private void PlayPostCutScene(AurorNode.RoadmapType roadmapType)
        {
            for (var i = 0; i < performers.Count; i++)
            {
                performers[i].EnableResponse = true;
            }

            if (roadmapType == AurorNode.RoadmapType.Scenario)
            {
                ResetMainUI();
            }

            if (taskConfig.dialogue_id.Count > 0)
            {
                AurorNode.AurorNodeRoadmap.SetRoadmapType(roadmapType);
                for (int i = 0; i < taskConfig.dialogue_id.Count; i++)
                {
                    AurorNode.AurorNodeRoadmap.AddStoryID(taskConfig.dialogue_id[i]);
                }

                AurorNode.AurorNodeRoadmap.Play();
            }

            if (TaskManager.OnCutSceneEnd != null)
            {
                TaskManager.OnCutSceneEnd();
            }

            IsRunning = false;
        }
    }
}
