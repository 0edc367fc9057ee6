/*
 * Wraps the milestone manager and scene manager singletons in static calls for the task UI. Each
 * call fetches the current milestone again, so every result reflects whatever milestone the
 * manager holds at that moment. Scene checks first map a scene id to a milestone id through the
 * scene manager, then look that id up in the milestone manager. Starting a task and claiming a
 * reward are announced to listeners as client events.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.UI;
using System.Collections.Generic;

namespace IxneLix.Common.Task
{
    public static class TaskHelper
    {
        // 开始任务
        public static void BeginTask(int p_task_id)
        {
            // Only pushes the start event with the task id; no milestone state changes here.
            ClientEventHelper.PushEvent(GameEventID.E_Task_Start, p_task_id);
        }

        /// <summary>
        /// 得到领奖励ID
        /// </summary>
        /// <returns></returns>
        public static int GetCurRewardId()
        {
            return SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone().GetShowAwardId();
        }

        /// <summary>
        /// 领奖成功
        /// </summary>
        public static void CompleteAward()
        {
            // Clears the UI click block first, so task entries become clickable again once the
            // award is claimed.
            UITaskData.disableClickTask = false;
            SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone().CompleteAward();
            // Pushed after the milestone marks its award complete, so listeners read the updated
            // state.
            ClientEventHelper.PushEvent(GameEventID.E_Task_Reward);
        }

        /// <summary>
        /// 获得当前生命轨迹中的NPCID
        /// </summary>
        /// <returns></returns>
        public static int GetCurNpcId()
        {
            // The NPC is found through the scene of the current milestone, not through the active
            // map.
            int sceneId = SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone().GetSceneId();
            return SceneMgr.Instance.GetNpcId(sceneId);
        }

        /// <summary>
        /// 获得下一个生命轨迹中的NPCID
        /// </summary>
        /// <returns></returns>
        public static int GetNextNpcId()
        {
            int sceneId = SingletonBase<MilestoneManager>.GetInstance().GetCurMileStone().GetSceneId();
            // Uses the same current-milestone scene id, so "next" is relative to that scene.
            return SceneMgr.Instance.GetNextNpcId(sceneId);
        }

        /// <summary>
        /// 获得新开启的MapID
        /// </summary>
        /// <returns></returns>
        public static int GetNewActiveMapId()
        {
            return SingletonBase<MilestoneManager>.GetInstance().GetCurCompleteActiveMap();
        }

        /// <summary>
        /// 通过场景ID判定里程碑是否开启
        /// </summary>
        public static bool IsSceneOpen(int sceneId)
        {
            int milestoneId = SceneMgr.Instance.GetMilestoneByScene(sceneId);
            MilestoneTask milestoneData = SingletonBase<MilestoneManager>.GetInstance().FindMilestone(milestoneId);
            // Being present in the milestone manager is the whole test for open; a missing entry
            // means not open.
            if (milestoneData != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 通过场景ID判定里程碑是否完成
        /// </summary>
        public static bool IsSceneComplete(int sceneId)
        {
            int milestoneId = SceneMgr.Instance.GetMilestoneByScene(sceneId);
            MilestoneTask milestoneData = SingletonBase<MilestoneManager>.GetInstance().FindMilestone(milestoneId);
            // A milestone that is not found counts as not complete, the same as one that exists
            // but is unfinished.
            if (milestoneData != null && milestoneData.IsComplete())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 当前里程碑是否领取成功
        /// </summary>
        public static bool IsCurMilestoneComplete()
        {
            // True when the task manager reports it is empty.
            return AppFacade.Instance.TaskManager.IsEmpty();
        }

        /// <summary>
        /// 通过场景的类型解锁里程碑:用于章节的解锁
        /// </summary>
        public static void UnlockNewMilestone()
        {
        }
        /// <summary>
        /// 锁定该场景id的里程碑
        /// </summary>
        public static void ChangeCurMilestone(int sceneId)
        {
            List<PBMilestone> milestoneConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<IxneLix.Common.Config.PBMilestones>("milestones").milestones;
            // Does not stop at the first match: every config entry with this scene_id is passed to
            // ChangeMilestone, so when several share a scene, the last one in list order is
            // applied last.
            for (int i = 0; i < milestoneConfig.Count; ++i)
            {
                if (milestoneConfig[i].scene_id == sceneId)
                {
                    SingletonBase<MilestoneManager>.GetInstance().ChangeMilestone(milestoneConfig[i].id, true);
                }
            }
        }

        /// <summary>
        /// 获得自己可工作的地图ID
        /// </summary>
        /// <returns></returns>
        public static int GetWorkableMilestoneMapID()
        {
            int milestoneID = SingletonBase<MilestoneManager>.GetInstance().GetWorkableMilestoneID();
            MilestoneTask milestone = SingletonBase<MilestoneManager>.GetInstance().FindMilestone(milestoneID);
            // Returns 0 when the workable milestone id is not found in the manager.
            if (milestone != null)
                return milestone.milestoneData.map;
            return 0;
        }

        /// <summary>
        /// 更新指针的位置
        /// </summary>
        public static void UpdateHeadPointer()
        {
            SingletonBase<MilestoneManager>.GetInstance().UpdateHeadPointer();
        }

        /// <summary>
        /// 是否是最新的milestone
        /// </summary>
        public static bool IsLatestMilestone()
        {
            return SingletonBase<MilestoneManager>.GetInstance().IsLatestMilestone();
        }

    }
}
