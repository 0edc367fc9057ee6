/*
 * Wraps one milestone's saved progress record (PBMilestoneInfo) together with its configuration
 * row (PBMilestone), which is looked up by the record's milestone id. Init must run first. It
 * stores the record, copies the reward index and fetches the config. Through SetTask it then
 * copies the name, start tasks and next milestone, and sums the star cost of every task in the
 * configured groups. InitTask then indexes the record's group list by group id, and later lookups
 * and state changes go through that dictionary. Methods such as CompleteAward, AddMilestoneLight
 * and ChangeTaskState write into the record and then ask MilestoneManager to save.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Task
{
    public class MilestoneTask
    {
        public string m_name = string.Empty;
        /// <summary>
        /// Copied from the config's next_milestone in SetTask.
        /// </summary>
        public int m_next_milestone;
        /// <summary>
        /// SetTask replaces this with the config's start_tasks list itself, not a copy, so
        /// InitialTask exposes the configuration list.
        /// </summary>
        private List<int> m_start_task = new List<int>();
        /// <summary>
        /// Saved progress record set by Init; nearly every method dereferences it, so Init must
        /// come before them.
        /// </summary>
        private PBMilestoneInfo m_milestone;
        private PBMilestone _milestoneData;

        /// <summary>
        /// 里程碑任务组
        /// </summary>
        private readonly Dictionary<int, PBTaskGroupInfo> m_dic_TaskInfor = new Dictionary<int, PBTaskGroupInfo>();

        /// <summary>
        /// Position in the config's complete_reward list of the next reward to claim; CompleteAward
        /// mirrors it back into the record.
        /// </summary>
        private int _rewardIndex;
        /// <summary>
        /// Sum of cost_count over all tasks in all configured groups, computed once by SetRewards;
        /// it is the denominator of GetAwardSliderPro.
        /// </summary>
        private int _totalStar;

        public string Name { get; private set; }

        public Dictionary<int, PBTaskGroupInfo> TaskCollection
        {
            get { return m_dic_TaskInfor; }
        }

        public PBMilestoneInfo MilestoneInfo
        {
            get { return m_milestone; }
        }

        /* 初始任务Id*/
        public List<int> InitialTask
        {
            get { return m_start_task; }
        }

        public int MilestoneId { get; private set; }

        /// <summary>
        /// 里程碑配置数据.
        /// </summary>
        public PBMilestone milestoneData
        {
            get { return _milestoneData; }
        }

        #region [public function]

        /// <summary>
        /// The config lookup must precede SetTask, because SetTask and SetRewards read
        /// _milestoneData.
        /// </summary>
        public void Init(PBMilestoneInfo milestoneInfo)
        {
            m_milestone = milestoneInfo;
            MilestoneId = milestoneInfo.milestone_id;
            _rewardIndex = milestoneInfo.reward_index;
            //从配置表拿传入数据
            _milestoneData = SingletonBase<PBMilestonesMgr>.GetInstance().Get(m_milestone.milestone_id);
            SetTask();
        }

        /// <summary>
        /// Clearing first makes repeated calls rebuild the index from the record rather than keep
        /// stale groups; if the record lists a group id twice, the first entry wins because
        /// AddTaskInfor skips existing keys.
        /// </summary>
        public void InitTask()
        {
            m_dic_TaskInfor.Clear();

            List<PBTaskGroupInfo> taskList = m_milestone.group_list;
            for (int i = 0; i < taskList.Count; ++i)
            {
                AddTaskInfor(taskList[i]);
            }
        }

        /// <summary>
        /// Scans the record's group list, not the dictionary, so it works even before InitTask has
        /// indexed anything.
        /// </summary>
        public List<int> GetCloseTaskGroupList()
        {
            var result = new List<int>();
            foreach (PBTaskGroupInfo groupInfo in m_milestone.group_list)
            {
                if (groupInfo.task_state == ETaskState.TS_Close)
                {
                    result.Add(groupInfo.group_id);
                }
            }
            return result;
        }

        /// <summary>
        /// The id is a group id; when it is not indexed, TryGetValue leaves the default value,
        /// which is what the caller receives.
        /// </summary>
        public PBTaskGroupInfo GetTaskGroupInfo(int p_task_id)
        {
            PBTaskGroupInfo tempTask;
            m_dic_TaskInfor.TryGetValue(p_task_id, out tempTask);
            return tempTask;
        }

        /// <summary>
        /// Only indexes the entry; it neither appends to the record nor saves, and a group id
        /// already present is ignored.
        /// </summary>
        public void AddTaskInfor(PBTaskGroupInfo p_infor)
        {
            if (!m_dic_TaskInfor.ContainsKey(p_infor.group_id))
            {
                m_dic_TaskInfor.Add(p_infor.group_id, p_infor);
            }
        }

        /// <summary>
        /// Only a new group id is indexed, appended to the saved group list and saved; for an
        /// existing id nothing happens, so the existing state is not changed by this call.
        /// </summary>
        public void AddTaskInfor(int groupId, ETaskState p_task_state)
        {
            PBTaskGroupInfo info = new PBTaskGroupInfo()
            {
                group_id = groupId,
                task_state = p_task_state
            };
            if (!m_dic_TaskInfor.ContainsKey(groupId))
            {
                m_dic_TaskInfor.Add(groupId, info);
                m_milestone.group_list.Add(info);
                SingletonBase<MilestoneManager>.GetInstance().Save();
            }
        }

        /// <summary>
        /// The name, start tasks and next milestone come straight from the config row; the star
        /// total is then computed from the config's group list.
        /// </summary>
        private void SetTask()
        {
            m_name = _milestoneData.quest_name;
            m_start_task = _milestoneData.start_tasks;
            m_next_milestone = _milestoneData.next_milestone;
            SetMilestoneName(m_name);
            //总星数
            SetRewards();
        }

        #region RewardBox

        /// <summary>
        /// 当前奖励ID
        /// </summary>
        public int GetCurRewardIndex()
        {
            return _rewardIndex;
        }

        /// <summary>
        /// 总奖励数.
        /// </summary>
        public int GetRewardCount()
        {
            // When _rewardIndex reaches this count, every configured reward has been claimed.
            return _milestoneData.complete_reward.Count;
        }

        /// <summary>
        /// 获得奖励
        /// </summary>
        /// <returns></returns>
        public List<PBMTReward> GetRewards()
        {
            return _milestoneData.complete_reward;
        }

        /// <summary>
        /// Advances to the next reward and persists the index; once it reaches the reward count,
        /// GetShowAwardId and GetAwardNeedPro return 0.
        /// </summary>
        public void CompleteAward()
        {
            _rewardIndex++;
            m_milestone.reward_index = _rewardIndex;
            SingletonBase<MilestoneManager>.GetInstance().Save();
        }

        /// <summary>
        /// 获得领取到第几个奖币
        /// </summary>
        /// <returns></returns>
        public int GetShowAwardId()
        {
            // For example, with three configured rewards and _rewardIndex 3, the condition fails
            // and 0 is returned.
            if (_rewardIndex < _milestoneData.complete_reward.Count)
                return _milestoneData.complete_reward[_rewardIndex].reward_id;
            return 0;
        }

        /// <summary>
        /// 当前任务星数占比
        /// </summary>
        public int GetAwardSliderPro()
        {
            // Percentage of collected light against the total star cost, truncated: current_light
            // 30 and _totalStar 120 give 3000 / 120.0 = 25.
            return (int) (m_milestone.current_light*100/(_totalStar*1.0f));
        }

        /// <summary>
        /// 获得要显示的奖励的百分比
        /// </summary>
        /// <returns></returns>
        public int GetAwardNeedPro()
        {
            // Percent threshold the next unclaimed reward needs, compared against
            // GetAwardSliderPro by callers.
            if (_rewardIndex < _milestoneData.complete_reward.Count)
                return _milestoneData.complete_reward[_rewardIndex].percent;
            return 0;
        }

        /// <summary>
        /// Groups missing from config are skipped, and tasks missing from config add 0 through
        /// GetTaskStar; for example, groups with task costs [5,5] and [10] give 20.
        /// </summary>
        private void SetRewards()
        {
            _totalStar = 0;
            List<int> list = _milestoneData.taskslist;
            foreach (var id in list)
            {
                PBTaskGroup info = AppFacade.Instance.gameConfigManager.GetISheetById<PBTaskGroup>(id);
                if (info != null)
                {
                    foreach (var task_id in info.task_list)
                    {
                        _totalStar += GetTaskStar(task_id);
                    }
                }
            }
        }

        private int GetTaskStar(int id)
        {
            PBTask task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(id);
            if (task != null)
            {
                return task.cost_count;
            }
            return 0;
        }

        #endregion

        public bool IsComplete()
        {
            return CheckComplete(m_milestone, _milestoneData);
        }

        /// <summary>
        /// Static, so completion can be checked from a record and config without building a
        /// MilestoneTask. It requires a non-empty group list, every saved group closed, and as many
        /// saved groups as configured: with three configured groups and two saved, both closed, the
        /// result is false.
        /// </summary>
        public static bool CheckComplete(PBMilestoneInfo milestoneInfo, PBMilestone pbMilestone)
        {
            if (milestoneInfo.group_list.Count == 0)
            {
                return false;
            }
            foreach (var groupInfo in milestoneInfo.group_list)
            {
                if (groupInfo.task_state != ETaskState.TS_Close)
                {
                    return false;
                }
            }
            return milestoneInfo.group_list.Count == pbMilestone.taskslist.Count;
        }

        #endregion

        #region [private function]

        private void SetMilestoneName(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Light is added to the saved record, the manager's temporary light is cleared, and the
        /// result is saved in that order.
        /// </summary>
        public void AddMilestoneLight(int light)
        {
            m_milestone.current_light += light;
            SingletonBase<MilestoneManager>.GetInstance().ClearTempLight();
            SingletonBase<MilestoneManager>.GetInstance().Save();
        }

        /// <summary>
        /// State only moves forward in enum order, and an unknown group id is ignored; nothing is
        /// saved here, and the method returns false on every path.
        /// </summary>
        public bool ChangeGroupState(int taskGroup, ETaskState p_task_state)
        {
            PBTaskGroupInfo items;
            if (m_dic_TaskInfor.TryGetValue(taskGroup, out items))
            {
                if (items.task_state < p_task_state)
                {
                    items.task_state = p_task_state;
                }
            }
            return false;
        }

        /// <summary>
        /// An existing task only moves forward in state and is saved and reported only when it
        /// changes. A task not yet in the group is appended with the given state, reported if it is
        /// starting, and saved. An unknown group id does nothing.
        /// </summary>
        public void ChangeTaskState(int taskGroup, int taskId, ETaskState p_task_state)
        {
            PBTaskGroupInfo groupInfo;
            if (m_dic_TaskInfor.TryGetValue(taskGroup, out groupInfo))
            {
                for (int i=0; i<groupInfo.task_list.Count; ++i)
                {
                    PBTaskInfo pbTaskInfo = groupInfo.task_list[i];
                    if (pbTaskInfo.task_id == taskId)
                    {
                        if (pbTaskInfo.task_state < p_task_state)
                        {
                            pbTaskInfo.task_state = p_task_state;
                            SingletonBase<MilestoneManager>.GetInstance().Save();
                            if (p_task_state == ETaskState.TS_Began)
                            {
                                BIReporter.RecordTaskStart(taskGroup, taskId);
                            }
                        }
                        // Returning here, even when the state did not advance, keeps the task from
                        // being appended a second time below.
                        return;
                    }
                }
                groupInfo.task_list.Add(new PBTaskInfo()
                {
                    task_id = taskId,
                    task_state = p_task_state
                });
                if (p_task_state == ETaskState.TS_Began)
                {
                    BIReporter.RecordTaskStart(taskGroup, taskId);
                }
                SingletonBase<MilestoneManager>.GetInstance().Save();
            }
        }
        
        #endregion

        /// <summary>
        /// 获取所属场景ID
        /// </summary>
        public int GetSceneId()
        {
            // Scene id comes from the config row, not the saved record.
            return _milestoneData.scene_id;
        }
    }
}
