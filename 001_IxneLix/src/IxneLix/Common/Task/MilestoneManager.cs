/*
 * Keeps the player's milestone and task progress in a PBTaskProfile that is saved as XML under the
 * Lua write path, and builds MilestoneTask objects from it for the task system. Init must run
 * first: it sets the file path, loads the profile, builds the milestone list and pays back any
 * pending temp light; Save before that only logs an error. SetRecord is the largest path: it
 * rewrites the saved progress so a chosen milestone, group and task become current, resets
 * furniture to match, reloads the task system and loads that milestone's scene. Most changes to
 * the profile call Save at once, and Save rewrites the whole file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using IxneLix.Common.Game;
using IxneLix.SceneResLoad;
using IxneLix.Common.Config;
using LuaInterface;
using LuaFramework;

namespace IxneLix.Common.Task
{
    /// <summary>
    /// Singleton that owns the saved task profile and the runtime list of milestones built from it.
    /// </summary>
    public class MilestoneManager : SingletonBase<MilestoneManager>
    {
        /// <summary>
        /// The profile that is serialized to disk; every read and write of progress goes through
        /// this object, and Load replaces it.
        /// </summary>
        PBTaskProfile m_task_infor = new PBTaskProfile();
        /// <summary>
        /// One MilestoneTask per entry in m_task_infor.base_infos, in the same order; InitData
        /// rebuilds it and ChangeMilestone appends to both lists together so they stay in step.
        /// </summary>
        List<MilestoneTask> _baseMilestones = new List<MilestoneTask>();

        /// <summary>
        /// Set by InitData to the last incomplete milestone in list order and by UpdateHeadPointer
        /// to the next milestone; IsLatestMilestone compares it with the workable milestone.
        /// </summary>
        int headPointer = 0;

        /// <summary>
        /// The active milestone; null until ChangeMilestone picks one, so GetCurCompleteActiveMap
        /// and UpdateHeadPointer need it set first.
        /// </summary>
        MilestoneTask _curMilestone = null;
        /// <summary>
        /// Stays empty until InitFile runs, and Save checks it to refuse writing before Init.
        /// </summary>
        string filepath = string.Empty;

        /// <summary>
        /// Milestone seeded into an empty profile by CreateDefaultData and always returned by
        /// GetWorkableMilestoneID in mini mode.
        /// </summary>
        public const int FirstMilestone = 102000001;

        /// <summary>
        /// Writer, stream and namespaces are opened lazily by Save and released by Close after each
        /// write, so no file handle stays open between saves.
        /// </summary>
        StreamWriter sw;
        FileStream fs;
        XmlSerializerNamespaces xsn;

        public MilestoneManager()
        {
        }

        public void Init()
        {
            // InitFile writes a default profile if none exists, so Load below always has a file to
            // read on first run.
            InitFile("PlayerSave", "TaskProfile");
            Load();
            // InitData must follow Load so the milestone list reflects the loaded profile rather
            // than the empty default.
            InitData();
            // Runs last because it may Save, which needs the file path and the loaded profile in
            // place.
            RestoreTempLight();
        }

        public bool IsSceneDialoguePlayed(int scene)
        {
            return m_task_infor.scene_dialogues.Contains(scene);
        }

        public void AddSceneDialogue(int scene)
        {
            // Duplicate scenes are ignored and nothing is saved; a new scene is saved at once.
            if (!m_task_infor.scene_dialogues.Contains(scene))
            {
                m_task_infor.scene_dialogues.Add(scene);
                Save();
            }
        }

        public int GetCurCompleteActiveMap()
        {
            // Looks up the next milestone in the config; returns its map, or 0 when the current
            // milestone has no next id or the id is not found.
            PBMilestone ms = PBMilestonesMgr.GetInstance().Get(_curMilestone.MilestoneId);
            if (ms.next_milestone != 0)
            {
                var nextM = PBMilestonesMgr.GetInstance().Get(ms.next_milestone);
                if (nextM != null)
                {
                    return nextM.map;
                }
            }
            return 0;
        }

        public bool IsMilestoneComplete(int milestone)
        {
            var mgr = PBMilestonesMgr.GetInstance();
            // Only the first save entry with this id is checked; a milestone with no save entry
            // counts as not complete.
            foreach (var mInfo in m_task_infor.base_infos)
            {
                if (mInfo.milestone_id == milestone)
                {
                    return MilestoneTask.CheckComplete(mInfo, mgr.Get(milestone));
                }
            }
            return false;
        }

        void CreateDefaultData()
        {
            var milestone = new PBMilestoneInfo()
            {
                milestone_id = MilestoneManager.FirstMilestone
            };

            m_task_infor.base_infos.Add(milestone);
        }

        void InitData()
        {
            // Cleared so repeated calls (Init, then SetRecord) don't duplicate milestones.
            _baseMilestones.Clear();
            // A new player gets one entry for FirstMilestone, so the list is never empty after
            // this point; ExtendSaveData relies on that when it reads the last entry.
            if (m_task_infor.base_infos.Count == 0)
            {
                CreateDefaultData();
            }

            foreach (var info in m_task_infor.base_infos)
            {
                MilestoneTask ms = new MilestoneTask();
                ms.Init(info);
                // Overwritten on each incomplete milestone, so headPointer ends on the last
                // incomplete one; if all are complete it keeps its previous value.
                if (!ms.IsComplete())
                {
                    headPointer = ms.MilestoneId;
                }
                _baseMilestones.Add(ms);
            }
        }

        public ETaskState GetTaskState(int milestoneId, int groudId, int taskId)
        {
            // Walks milestone, then group, then task; a miss at any level returns TS_None instead
            // of failing.
            var mileStone = m_task_infor.base_infos.Find(x => x.milestone_id == milestoneId);
            if (mileStone == null)
            {
                return ETaskState.TS_None;
            }

            var groupStone = mileStone.group_list.Find(x => x.group_id == groudId);
            if (groupStone == null)
            {
                return ETaskState.TS_None;
            }

            var task = groupStone.task_list.Find(x => x.task_id == taskId);
            if (task == null)
            {
                return ETaskState.TS_None;
            }

            return task.task_state;
        }

        /// <summary>
        /// Used when the target milestone already has a save entry. Earlier milestones are kept,
        /// the target is rebuilt from the chosen group and task, and later milestones have their
        /// tasks' furniture reverted and are dropped. Example with entries A &lt; B &lt; C and
        /// target B: C's furniture is reset and C removed, B is replaced by CreateMilestoneInfo, A
        /// is kept, and the scenes of A and B are marked as played again.
        /// </summary>
        void UpdateExistSaveData(int milestoneId, int groupId, int taskId)
        {
            // The played-scene list is cleared and rebuilt below from the milestones that survive.
            this.m_task_infor.scene_dialogues.Clear();
            // Walks backwards so RemoveAt(i) only shifts entries that have already been visited.
            for (int i = m_task_infor.base_infos.Count - 1; i >= 0; i--)
            {
                var mInfo = m_task_infor.base_infos[i];
                var m = PBMilestonesMgr.GetInstance().Get(mInfo.milestone_id);
                if (mInfo.milestone_id < milestoneId)
                {
                    // AddSceneDialogue saves the profile each time it adds a scene, so the file is
                    // written several times during this rebuild.
                    AddSceneDialogue(m.scene_id);
                    continue;
                }
                else if (mInfo.milestone_id == milestoneId)
                {
                    AddSceneDialogue(m.scene_id);
                    // Comparing ids with < and > treats milestone ids as ordered along the
                    // progression.
                    m_task_infor.base_infos[i] = CreateMilestoneInfo(milestoneId, groupId, taskId);
                }
                else if (mInfo.milestone_id > milestoneId)
                {
                    for (int j = mInfo.group_list.Count - 1; j >= 0; j--)
                    {
                        for (int k = 0; k < mInfo.group_list[j].task_list.Count; k++)
                        {
                            ResetFurnitureData(m.scene_id, mInfo.group_list[j].task_list[k].task_id, false);
                        }
                    }
                    // Removed after its furniture is reset, because the loops above read its group
                    // and task lists.
                    m_task_infor.base_infos.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Applies or reverts one task's effect on scene furniture. With complete set, the delete
        /// group is hidden and its furniture removed from the player record, while replace and add
        /// groups are shown; with complete unset, this is reversed. Furniture that is not in both
        /// PBFurnitureGroupsMgr and FurnitureMgr is skipped, and isEnd is set to the same flag on
        /// every group it finds.
        /// </summary>
        void ResetFurnitureData(int sceneId, int taskId, bool complete)
        {
            var furReset = DynamicResMgr.GetInstance().PlayerDataResLoader;
            // Reverting drops the saved record for the task; completing writes that task's default
            // record for the scene. Both are saved right away.
            if (!complete)
            {
                furReset.RemoveTaskRecord(taskId);
            }
            else
            {
                furReset.SetDefaultRecord(sceneId, taskId);
            }
            furReset.Save();

            var task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(taskId);
            Furniture furniture = null;
            PBFurnitureGroup furGroup = null;
            if (PBFurnitureGroupsMgr.GetInstance().TryGetValue(task.delete_group, out furGroup) && FurnitureMgr.GetInstance().TryGetValue(furGroup.id, out furniture))
            {
                furniture.isEnd = complete;
                if (complete)
                {
                    FurnitureMgr.GetInstance().HideActor(task.delete_group);
                    DynamicResMgr.GetInstance().PlayerDataResLoader.RemoveFurniture(task.delete_group, furniture.id, taskId);
                }
                else
                {
                    FurnitureMgr.GetInstance().ShowActor(task.delete_group);
                }
            }
            for (int i = 0; i < task.replace_groups.Count; i++)
            {
                if (PBFurnitureGroupsMgr.GetInstance().TryGetValue(task.replace_groups[i], out furGroup) && FurnitureMgr.GetInstance().TryGetValue(furGroup.id, out furniture))
                {
                    furniture.isEnd = complete;
                    if (complete)
                    {
                        FurnitureMgr.GetInstance().ShowActor(furGroup.id);
                    }
                    else
                    {
                        FurnitureMgr.GetInstance().HideActor(furGroup.id);
                    }
                }
            }
            for (int i = 0; i < task.add_groups.Count; i++)
            {
                if (PBFurnitureGroupsMgr.GetInstance().TryGetValue(task.add_groups[i], out furGroup) && FurnitureMgr.GetInstance().TryGetValue(furGroup.id, out furniture))
                {
                    furniture.isEnd = complete;
                    if (complete)
                    {
                        FurnitureMgr.GetInstance().ShowActor(furGroup.id);
                    }
                    else
                    {
                        FurnitureMgr.GetInstance().HideActor(furGroup.id);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a save entry in which every group listed in the milestone's config, and every
        /// task in those groups, is TS_Close. ExtendSaveData uses it for milestones the player is
        /// treated as having passed.
        /// </summary>
        PBMilestoneInfo CreateCompletedMilestoneInfo(int milestoneId)
        {
            PBMilestoneInfo p_milestoneInfo = new PBMilestoneInfo();
            PBMilestone ms = PBMilestonesMgr.GetInstance().Get(milestoneId);
            p_milestoneInfo.group_list = new List<PBTaskGroupInfo>();
            for (int i = 0; i < ms.taskslist.Count; i++)
            {
                var groupId = ms.taskslist[i];
                var p_groupInfo = new PBTaskGroupInfo()
                {
                    group_id = groupId,
                    task_state = ETaskState.TS_Close,
                    task_list = new List<PBTaskInfo>()
                };

                var group = AppFacade.Instance.gameConfigManager.GetISheetById<PBTaskGroup>(p_groupInfo.group_id);
                for (int j = 0; j < group.task_list.Count; j++)
                {
                    var taskId = group.task_list[j];
                    var p_task = new PBTaskInfo()
                    {
                        task_id = taskId,
                        task_state = ETaskState.TS_Close
                    };

                    var task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(p_task.task_id);

                    // Each closed task's character action is applied here, the same as when
                    // CreateMilestoneInfo closes a task.
                    Task.UpdateCharacterAction(task);
                    p_groupInfo.task_list.Add(p_task);
                }

                p_milestoneInfo.group_list.Add(p_groupInfo);
            }

            p_milestoneInfo.milestone_id = milestoneId;
            return p_milestoneInfo;
        }

        void ResetFurnitureRecord(PBMilestone milestone)
        {
            for (int i = 0; i < milestone.taskslist.Count; i++)
            {
                var group = AppFacade.Instance.gameConfigManager.GetISheetById<PBTaskGroup>(milestone.taskslist[i]);
                for (int j = 0; j < group.task_list.Count; j++)
                {
                    ResetFurnitureData(milestone.scene_id, group.task_list[j], false);
                }
            }
        }

        /// <summary>
        /// Builds a save entry where every group reachable before (groupId, taskId) is closed and
        /// that task is the open one. It starts from the milestone's start_tasks and walks forward
        /// breadth-first through active_groups. Furniture for the whole milestone is reverted
        /// first, and then reapplied for each task marked closed.
        /// </summary>
        PBMilestoneInfo CreateMilestoneInfo(int milestoneId, int groupId, int taskId)
        {
            PBMilestoneInfo p_milestoneInfo = new PBMilestoneInfo()
            {
                milestone_id = milestoneId,
                current_light = 0,
                group_list = new List<PBTaskGroupInfo>()
            };

            PBMilestone ms = PBMilestonesMgr.GetInstance().Get(milestoneId);
            // Reverting every task's furniture first means only the tasks this method closes end
            // up applied, whatever state the scene was in before.
            ResetFurnitureRecord(ms);

            Queue<int> handleGroupIds = new Queue<int>(ms.start_tasks);
            int curCounter = 0;
            while (handleGroupIds.Count > 0)
            {
                // Caps the walk at 1000 dequeued groups, so a loop in the active_groups config
                // can't hang the loop.
                if (++curCounter > 1000)
                {
                    break;
                }
                var curHandleGroupId = handleGroupIds.Dequeue();

                var group = new PBTaskGroupInfo()
                {
                    group_id = curHandleGroupId,
                    task_state = ETaskState.TS_Appear,
                    task_list = new List<PBTaskInfo>()
                };
                // Added to the entry before its tasks are filled, so later pre_groups lookups in
                // this loop can already find it.
                p_milestoneInfo.group_list.Add(group);
                var taskGroup = AppFacade.Instance.gameConfigManager.GetISheetById<PBTaskGroup>(group.group_id);
                bool bTaskIncomplete = true;
                // Groups other than the target are treated as fully done: every task is closed and
                // its furniture applied.
                if (curHandleGroupId != groupId)
                {
                    for (int j = 0; j < taskGroup.task_list.Count; j++)
                    {
                        var groupTaskId = taskGroup.task_list[j];
                        var task = new PBTaskInfo()
                        {
                            task_id = groupTaskId,
                            task_state = ETaskState.TS_Close
                        };

                        var taskPb = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(task.task_id);
                        Task.UpdateCharacterAction(taskPb);

                        group.task_list.Add(task);
                        ResetFurnitureData(ms.scene_id, groupTaskId, true);
                    }
                }
                else
                {
                    // In the target group, tasks before taskId are closed, taskId is left
                    // TS_Appear, and later tasks are not recorded at all.
                    for (int j = 0; j < taskGroup.task_list.Count; j++)
                    {
                        var currGroupTaskId = taskGroup.task_list[j];
                        if (currGroupTaskId != taskId)
                        {
                            var task = new PBTaskInfo()
                            {
                                task_id = currGroupTaskId,
                                task_state = ETaskState.TS_Close
                            };

                            var taskPb = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(task.task_id);
                            Task.UpdateCharacterAction(taskPb);

                            group.task_list.Add(task);
                            ResetFurnitureData(ms.scene_id, currGroupTaskId, true);
                        }
                        else if (currGroupTaskId == taskId)
                        {
                            var task = new PBTaskInfo()
                            {
                                task_id = currGroupTaskId,
                                task_state = ETaskState.TS_Appear
                            };
                            group.task_list.Add(task);
                            ResetFurnitureData(ms.scene_id, currGroupTaskId, false);
                            // Clearing the flag keeps the target group at TS_Appear and stops its
                            // followers from being queued. If taskId is not in the group, every
                            // task is closed and the group is treated as done.
                            bTaskIncomplete = false;
                            break;
                        }
                    }
                }
                // Example: start_tasks [10]; group 10 activates 11 and 12; 11 needs [10] and 12
                // needs [10, 11]; target is group 11, task 5 of [4, 5, 6]. Group 10 closes and
                // queues 11. It does not queue 12, because 11 is not yet in group_list. Group 11
                // closes task 4, opens task 5 and stops there.
                if (bTaskIncomplete)
                {
                    group.task_state = ETaskState.TS_Close;

                    var activeGroups = taskGroup.active_groups;
                    for (int i = 0; i < activeGroups.Count; i++)
                    {
                        var activeGroup = AppFacade.Instance.gameConfigManager.GetISheetById<PBTaskGroup>(activeGroups[i]);
                        var activePreGroups = activeGroup.pre_groups;
                        bool BPrecompleted = true;
                        for (int j = 0; j < activePreGroups.Count; j++)
                        {
                            var existingPreG = AppFacade.Instance.gameConfigManager.GetISheetById<PBTaskGroup>(groupId);
                            var preId = activePreGroups[j];
                            // A pre-group id of 0 is skipped and does not block activation.
                            if (preId == 0)
                            {
                                continue;
                            }

                            var preGroupInfo = p_milestoneInfo.group_list.Find(x => x.group_id == preId);

                            // A prerequisite counts only if it has already been handled in this
                            // walk and closed; a group whose prerequisites are not yet met is not
                            // queued.
                            if (preGroupInfo == null || preGroupInfo.task_state != ETaskState.TS_Close)
                            {
                                BPrecompleted = false;
                                break;
                            }
                        }

                        if (BPrecompleted)
                        {
                            handleGroupIds.Enqueue(activeGroups[i]);
                        }
                    }
                }
            }

            return p_milestoneInfo;
        }

        /// <summary>
        /// Used when the target milestone has no save entry yet. The last saved milestone is
        /// rebuilt as fully completed, then each next milestone from PBMilestonesMgr.GetNext is
        /// appended as completed until the target is reached. The target is built with
        /// CreateMilestoneInfo. If the chain ends before the target, no entry is added for it.
        /// </summary>
        void ExtendSaveData(int milestoneId, int groupId, int taskId)
        {
            this.m_task_infor.scene_dialogues.Clear();
            // Relies on base_infos being non-empty, which InitData ensures through
            // CreateDefaultData.
            var mInfo = m_task_infor.base_infos[m_task_infor.base_infos.Count - 1];
            var m = PBMilestonesMgr.GetInstance().Get(mInfo.milestone_id);
            mInfo = CreateCompletedMilestoneInfo(mInfo.milestone_id);
            AddSceneDialogue(m.scene_id);
            m_task_infor.base_infos[m_task_infor.base_infos.Count - 1] = mInfo;
            while (true)
            {
                var nextM = PBMilestonesMgr.GetInstance().GetNext(mInfo.milestone_id);
                if (nextM == null)
                {
                    break;
                }
                AddSceneDialogue(nextM.scene_id);
                if (nextM.id != milestoneId)
                {
                    mInfo = CreateCompletedMilestoneInfo(nextM.id);
                    m_task_infor.base_infos.Add(mInfo);
                }
                else
                {
                    mInfo = CreateMilestoneInfo(milestoneId, groupId, taskId);
                    m_task_infor.base_infos.Add(mInfo);
                    break;
                }
            }
        }

        /// <summary>
        /// The current id is set before the rebuild and is saved with it.
        /// </summary>
        public void SetRecord(int milestoneId, int groupId, int taskId)
        {
            var ms = PBMilestonesMgr.GetInstance().Get(milestoneId);

            var mInfo = m_task_infor.base_infos.Find(x => x.milestone_id == milestoneId);

            m_task_infor.current_milestone_id = milestoneId;
            if (mInfo != null)
            {
                UpdateExistSaveData(milestoneId, groupId, taskId);
            }
            else
            {
                ExtendSaveData(milestoneId, groupId, taskId);
            }

            // Saved before the task system is rebuilt, so the file matches the new progress even
            // if the later steps stop.
            Save();
            AppFacade.Instance.GetManager<TaskManager>("TaskManager").Clear();
            // InitData rebuilds the milestone objects from the rewritten entries, so the old ones
            // are dropped.
            InitData();
            // Clearing the current milestone makes ChangeMilestone reactivate it even when
            // milestoneId equals the previous current id.
            _curMilestone = null;

            // ChangeMilestone fills the TaskManager again, so FindRunningTaskGroup below can find
            // the target group.
            ChangeMilestone(milestoneId);

            // Scene furniture and task resources are cleared so they reload from the rewritten
            // player data when the scene loads.
            FurnitureMgr.GetInstance().RemoveAll(true);
            DynamicResMgr.GetInstance().TaskResLoader.Reset();
            TaskGroup taskGroup = AppFacade.Instance.GetManager<TaskManager>("TaskManager").FindRunningTaskGroup(groupId);

            var saveLoader = DynamicResMgr.GetInstance().PlayerDataResLoader;

            // The player data loader is written to disk and then read again so it picks up the
            // furniture records changed above.
            saveLoader.SaveSync();

            saveLoader.Init();
            taskGroup.Preload();

            // The scene load runs as the callback of the cloud loading screen.
            UI.UIManager.Instance.OpenCloudLoading(() =>
            {
                SceneMgr.Instance.LoadScene(ms.scene_id, null);
            });
        }

        public int GetWorkableMilestoneID()
        {
            // Mini mode always works on the first milestone, whatever the save holds.
            if (LuaHelper.isMini)
            {
                return FirstMilestone;
            }

            // Returns the first incomplete milestone in list order, or 0 when all are complete.
            foreach (MilestoneTask m in _baseMilestones)
            {
                if (!m.IsComplete())
                {
                    return m.MilestoneId;
                }
            }
            return 0;
        }

        public void UpdateHeadPointer()
        {
            // Needs a current milestone; headPointer becomes that milestone's next_milestone,
            // which may be 0.
            PBMilestone ms = PBMilestonesMgr.GetInstance().Get(_curMilestone.MilestoneId);
            if (null != ms)
            {
                headPointer = ms.next_milestone;
            }
        }

        /// <summary>
        /// The player's current milestone as the saved task profile holds it (Init reads it); 0 for a new player.
        /// </summary>
        public int GetLatestMilestone()
        {
            return m_task_infor.current_milestone_id;
        }

        public bool IsLatestMilestone()
        {
            // Example: if UpdateHeadPointer has moved headPointer to the next milestone while the
            // current one is still the first incomplete one, the ids differ and this returns true.
            int workableId = GetWorkableMilestoneID();
            return headPointer != workableId;
        }

        public void ChangeMilestone(int id, bool changeCurrent = true)
        {
            // 0 is the "no milestone" value from next_milestone and GetWorkableMilestoneID, so it
            // is ignored.
            if (id == 0)
            {
                return;
            }
            foreach (MilestoneTask m in _baseMilestones)
            {
                if (m.MilestoneId == id)
                {
                    // With changeCurrent false, a known id is only confirmed to exist and nothing
                    // changes.
                    if (changeCurrent)
                    {
                        // Re-selecting the milestone that is already current does nothing, so its
                        // tasks are not reset.
                        if (_curMilestone == null || id != _curMilestone.MilestoneId)
                        {
                            SetCurActiveMilestone(m);
                            Save();
                        }
                    }

                    return;
                }
            }

            //添加缓存子节点
            PBMilestoneInfo info = new PBMilestoneInfo();
            // An unknown id gets an empty entry added to both lists together, so the runtime list
            // and the saved list stay in step.
            info.milestone_id = id;
            MilestoneTask p_task = new MilestoneTask();
            p_task.Init(info);

            _baseMilestones.Add(p_task);
            m_task_infor.base_infos.Add(info);

            if (changeCurrent)
            {
                SetCurActiveMilestone(p_task);
            }
            // Saves even when the new milestone is not made current, so the added entry is
            // persisted.
            Save();
        }

        public MilestoneTask FindMilestone(int id)
        {
            foreach (MilestoneTask m in _baseMilestones)
            {
                if (m.MilestoneId == id)
                {
                    return m;
                }
            }
            return null;
        }

        public void CurMilestomeComplete()
        {
            if (_curMilestone != null)
            {
                // Registers the next milestone without switching to it, so the finished milestone
                // stays current.
                ChangeMilestone(_curMilestone.m_next_milestone, false);
            }
        }

        public void SetTempLight(int light)
        {
            // Written to disk at once so the amount survives a restart; RestoreTempLight then pays
            // it back.
            m_task_infor.temp_light = light;
            Save();
        }

        public void ClearTempLight()
        {
            // Changes only the in-memory value; it reaches disk with the next Save.
            m_task_infor.temp_light = 0;
        }

        public void RestoreTempLight()
        {
            // A positive temp_light left in the loaded profile is credited through AddMp with the
            // "tsk_return" source, then cleared and saved so it is paid only once.
            if (m_task_infor.temp_light > 0)
            {
                PlayerData.GetInstance().AddMp(m_task_infor.temp_light, "tsk_return");
                m_task_infor.temp_light = 0;
                Save();
            }
        }

        private void SetCurActiveMilestone(MilestoneTask curMileStone)
        {
            _curMilestone = curMileStone;
            // current_milestone_id is written to disk only when the caller saves afterwards.
            m_task_infor.current_milestone_id = _curMilestone.MilestoneId;

            _curMilestone.InitTask();

            // The milestone's tasks are initialized before the manager is cleared and refilled
            // from it.
            TaskManager taskMgr = AppFacade.Instance.TaskManager;
            taskMgr.Clear();
            taskMgr.InitTask(_curMilestone);
        }

        public MilestoneTask GetCurMileStone()
        {
            return _curMilestone;
        }


        /// <summary>
        /// Creates the folder under the Lua write path if needed. If the profile file is missing,
        /// Save writes the default empty profile so Load has a valid file to read.
        /// </summary>
        private void InitFile(string p_path, string p_name)
        {
            string subpath = string.Format("{0}/{1}", LuaHelper.WritePath, p_path);
            if (!Directory.Exists(subpath))
            {
                Directory.CreateDirectory(subpath);
            }

            filepath = string.Format("{0}/{1}/{2}", LuaHelper.WritePath, p_path, p_name);
            if (!File.Exists(filepath))
            {
                Save();
            }
        }

        /// <summary>
        /// Searches milestones and groups from the end; at the first group holding taskID, it
        /// removes that task and the whole group, then stops. Nothing is saved here.
        /// </summary>
        public void RemoveTask(int taskID)
        {
            var list = this.m_task_infor.base_infos;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                for (int j = list[i].group_list.Count - 1; j >= 0; j--)
                {
                    for (int k = 0; k < list[i].group_list[j].task_list.Count; k++)
                    {
                        if (list[i].group_list[j].task_list[k].task_id == taskID)
                        {
                            list[i].group_list[j].task_list.RemoveAt(k);
                            list[i].group_list.RemoveAt(j);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the first matching group (searching from the end) and all its tasks back to
        /// TS_Appear. Nothing is saved here.
        /// </summary>
        public void ResetTaskGroup(int groupID)
        {
            var list = this.m_task_infor.base_infos;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                for (int j = list[i].group_list.Count - 1; j >= 0; j--)
                {
                    if (list[i].group_list[j].group_id == groupID)
                    {
                        //重置
                        list[i].group_list[j].task_state = ETaskState.TS_Appear;
                        for (int k = 0; k < list[i].group_list[j].task_list.Count; k++)
                        {
                            list[i].group_list[j].task_list[k].task_state = ETaskState.TS_Appear;
                        }
                        return;
                    }
                }
            }
        }

        void InitSaveFile()
        {
            xsn = new XmlSerializerNamespaces();
            // Registering an empty prefix with an empty namespace makes XmlSerializer leave out
            // the default xmlns attributes.
            xsn.Add(string.Empty, string.Empty);
            // FileMode.Create truncates an existing file, so each save replaces the whole profile.
            fs = new FileStream(filepath, FileMode.Create);
            sw = new StreamWriter(fs, System.Text.Encoding.UTF8);
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(filepath))
            {
                Debug.LogError("TaskProfile saved before init");
                return;
            }

            // Close nulls the writer after every save, so each Save opens and truncates the file
            // again.
            if (sw == null)
            {
                InitSaveFile();
            }

            // Uses the runtime type of the profile, so the serialized type matches the object
            // actually held.
            XmlSerializer serializer = new XmlSerializer(m_task_infor.GetType());
            serializer.Serialize(sw, m_task_infor, xsn);
            Close();
        }

        public List<int> GetFinishedTaskGroupList()
        {
            // Returns null instead of an empty list when no milestone is current, so callers must
            // check for null.
            if (_curMilestone == null)
            {
                Debug.LogError("curMilestone is null");
                return null;
            }

            return _curMilestone.GetCloseTaskGroupList();
        }

        private void Load()
        {
            try
            {
                FileStream f = new FileStream(filepath, FileMode.Open);
                StreamReader sr = new StreamReader(f, System.Text.Encoding.UTF8);
                XmlSerializer serializer = new XmlSerializer(typeof(PBTaskProfile));
                m_task_infor = serializer.Deserialize(sr) as PBTaskProfile;
                sr.Close();
                f.Close();
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Load Error");
                Debug.Log(ex.ToString());
            }
        }

        public void Close()
        {
            if (fs != null)
            {
                // The writer first: it flushes into the file stream, then closes it.
                sw.Close();
                fs.Close();
                // Nulling both fields is what makes the next Save open a fresh writer.
                fs = null;
                sw = null;
            }
        }
    }
}
