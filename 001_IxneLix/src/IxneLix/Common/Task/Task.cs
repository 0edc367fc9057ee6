/*
 * Builds a runtime view of one configured task (PBTask) by copying its star cost, milestone
 * percent, type, scene and group edit lists from game config, and resolving its delete group into
 * furniture ids. Static helpers sit beside it. A comparer moves tasks listed in
 * UITaskData.lastOpenList ahead of the others. An updater applies a task's dialogue add and remove
 * lists to the random dialogue pool and to character actions. A parser turns a text such as
 * "1,{2,3},4" into a list of id lists.
 */
using System.Collections.Generic;
using Auror.CharacterAction;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;

namespace IxneLix.Common.Task
{
    public class Task
    {
        public int taskID;

        public int m_need_star;

        public int m_milestone_id;
        public int m_milestone_percent;
        public int scene;
        public PBTask Data;
        public TaskType taskType;
        public List<int> deleteItems;
        public List<int> addGroups;
        public int deleteGroup;
        public List<int> replaceGroups;

        /// <summary>
        /// The task id must exist in config, since its fields are read straight away; groupId
        /// records which task group the task was started from.
        /// </summary>
        public Task(int taskId, int groupId)
        {
            GroupId = groupId;
            PBTask task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(taskId);
            PBFurnitureGroupsMgr furnitureMgr = SingletonBase<PBFurnitureGroupsMgr>.GetInstance();
            Data = task;
            taskID = taskId;
            m_need_star = task.cost_count;
            m_milestone_percent = task.milestone_percent;
            taskType = (TaskType) task.task_type;
            scene = task.scene;
            addGroups = task.add_groups;
            replaceGroups = task.replace_groups;
            deleteGroup = task.delete_group;
            // deleteItems stays null when there is no delete group, which is why HasDelItems
            // checks for null.
            if (deleteGroup > 0)
            {
                deleteItems = furnitureMgr.Get(deleteGroup).furnitures;
            }
        }

        public List<int> DialogueId
        {
            get { return Data.dialogue_id; }
        }

        public int GroupId { get; private set; }
        /// <summary>
        /// Tasks in lastOpenList sort first; two tasks that are both listed or both unlisted
        /// compare equal, and List.Sort is unstable, so their relative order is not kept.
        /// </summary>
        public static int SortSequence(Task a, Task b)
        {
            bool isANew = IxneLix.UI.UITaskData.lastOpenList.Contains(a.taskID);
            bool isBNew = IxneLix.UI.UITaskData.lastOpenList.Contains(b.taskID);
            if (isANew && !isBNew)
            {
                return -1;
            }
            if (!isANew && isBNew)
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// 是否有添加对象
        /// </summary>
        /// <returns></returns>
        public bool HasAddItems()
        {
            return addGroups.Count > 0;
        }

        /// <summary>
        /// 是否有删除对象
        /// </summary>
        /// <returns></returns>
        public bool HasDelItems()
        {
            return deleteItems != null && deleteItems.Count > 0;
        }

        public TaskType GetTaskType()
        {
            return taskType;
        }

        /// <summary>
        /// Start lists are applied before end lists, first to the dialogue pool and then to the
        /// action manager, with the same arguments in the same order.
        /// </summary>
        public static void UpdateCharacterAction(PBTask taskConfig)
        {
            var pool = SingletonBase<DynamicResMgr>.GetInstance().RandomDialoguePool;
            pool.UpdateDialogue(taskConfig.start_add_dialogues, taskConfig.start_remove_dialogues);
            pool.UpdateDialogue(taskConfig.end_add_dialogues, taskConfig.end_remove_dialogues);
            var ams = SingletonBase<ActionManager>.GetInstance();
            ams.UpdateCharacterAction(taskConfig.start_add_dialogues, taskConfig.start_remove_dialogues);
            ams.UpdateCharacterAction(taskConfig.end_add_dialogues, taskConfig.end_remove_dialogues);
        }

        /// <summary>
        /// Trace for "1,{2,3},4": the comma at 1 appends [1]; '{' sets the brace flag; the comma
        /// inside the braces is skipped; '}' appends [2,3]; the loop's tail adds [4]. The result is
        /// [[1],[2,3],[4]].
        /// </summary>
        public static List<List<int>> ParsePhaseTaskIds(string id)
        {
            List<List<int>> phaseTasks = new List<List<int>>();
            if (string.IsNullOrEmpty(id))
            {
                return phaseTasks;
            }

            int start = 0;
            bool isStartBrace = false;
            int startIndex = 0;
            for (;start < id.Length; ++start)
            {
                switch (id[start])
                {
                    case '{':
                        isStartBrace = true;
                        startIndex = start + 1;
                        break;
                    case ',':
                        if (!isStartBrace)
                        {
                            AppendToList(id.Substring(startIndex, start - startIndex), phaseTasks);
                            startIndex = start + 1;
                        }
                        break;
                    case '}':
                        AppendToBraceList(id.Substring(startIndex, start - startIndex), phaseTasks);
                        isStartBrace = false;
                        // Skips the comma that follows a closing brace, so the next id starts two
                        // characters past the '}'.
                        ++start;
                        startIndex = start + 1;
                        break;
                }
            }

            // Adds the id after the last separator; for text ending in '}', startIndex already
            // passes the end and nothing is added.
            if (startIndex < start)
            {
                AppendToList(id.Substring(startIndex, start - startIndex), phaseTasks);
            }

            return phaseTasks;
        }

        private static void AppendToList(string str, List<List<int>> idList)
        {
            // Convert.ToInt32 throws FormatException for text that is not a number, so each
            // segment must hold exactly one integer.
            idList.Add(new List<int>(){System.Convert.ToInt32(str)});
        }

        private static void AppendToBraceList(string str, List<List<int>> idList)
        {
            // Splits the inner text of one brace pair, so "2,3" becomes one phase holding both
            // ids.
            string[] ids = str.Split(',');
            if (ids == null || ids.Length == 0)
            {
                Debug.LogError("ID format error.");
                return;
            }

            List<int> groupList = new List<int>();
            for (int i = 0; i < ids.Length; ++i)
            {
                groupList.Add(System.Convert.ToInt32(ids[i]));
            }
            idList.Add(groupList);
        }
     }
}
