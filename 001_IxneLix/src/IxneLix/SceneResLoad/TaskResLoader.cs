/*
 * Preloads what the tasks of a running group need before the player starts one: the characters and
 * timelines of their dialogues (pre-dialogue and dialogues). Each task loads once until Reset.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.SceneResLoad
{
    public class TaskResLoader
    {
        private HashSet<int> _loaded = new HashSet<int>();
        private DialogueLoader _dialogueLoader = new DialogueLoader();

        public void PreloadTasks(List<int> taskIds, Action onComplete)
        {
            _dialogueLoader.Init();
            List<int> dialogues = new List<int>();
            foreach (int taskId in taskIds)
            {
                if (!_loaded.Add(taskId))
                {
                    continue;
                }
                PBTask task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(taskId);
                if (task == null)
                {
                    continue;
                }
                dialogues.AddRange(task.dialogue_id);
                if (task.dialogue_pre_id > 0)
                {
                    dialogues.Add(task.dialogue_pre_id);
                }
            }
            _dialogueLoader.Load(dialogues, onComplete);
        }

        public void Reset()
        {
            _loaded.Clear();
        }
    }
}
