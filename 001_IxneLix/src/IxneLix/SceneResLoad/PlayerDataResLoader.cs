/*
 * The player's home-design record (PBHomeDesignRecord), saved as XML in
 * {LuaHelper.WritePath}/PlayerSave/HomeDesign: per scene, the furniture chosen for each group
 * (with the task that placed it) and the furniture removed by tasks.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using IxneLix.Common.Config;
using LuaFramework;
using UnityEngine;

namespace IxneLix.SceneResLoad
{
    public class PlayerDataResLoader
    {
        private PBHomeDesignRecord _record = new PBHomeDesignRecord();

        private static string FilePath
        {
            get { return LuaHelper.WritePath + "/PlayerSave/HomeDesign"; }
        }

        /// <summary>
        /// Reads the saved record; no file or an unreadable one gives an empty record.
        /// </summary>
        public void Init()
        {
            _record = new PBHomeDesignRecord();
            if (!File.Exists(FilePath))
            {
                return;
            }
            try
            {
                using (FileStream stream = File.OpenRead(FilePath))
                {
                    _record = (PBHomeDesignRecord)new XmlSerializer(typeof(PBHomeDesignRecord)).Deserialize(stream);
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError("HomeDesign load error: " + ex.Message);
            }
        }

        public void Save()
        {
            SaveSync();
        }

        public void SaveSync()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (FileStream stream = File.Create(FilePath))
            {
                new XmlSerializer(typeof(PBHomeDesignRecord)).Serialize(stream, _record);
            }
        }

        /// <summary>
        /// The scene's record, or null when nothing was recorded for it.
        /// </summary>
        public PBSceneRecord GetSceneRecord(int sceneId)
        {
            return _record.scene_data.Find(x => x.id == sceneId);
        }

        public void RemoveTaskRecord(int taskId)
        {
            foreach (PBSceneRecord scene in _record.scene_data)
            {
                scene.save_furnitures.RemoveAll(x => x.task_id == taskId);
                scene.deleted_furnitures.RemoveAll(x => x.task_id == taskId);
            }
        }

        public void SetDefaultRecord(IxneLix.Common.Task.Task task)
        {
            SetDefaultRecord(task.scene, task.taskID);
        }

        /// <summary>
        /// Records a task as done with the default choice: the first furniture of each added or
        /// replaced group, and the delete group removed.
        /// </summary>
        public void SetDefaultRecord(int sceneId, int taskId)
        {
            PBTask task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(taskId);
            if (task == null)
            {
                return;
            }
            List<int> groups = new List<int>(task.add_groups);
            groups.AddRange(task.replace_groups);
            foreach (int groupId in groups)
            {
                PBFurnitureGroup group;
                if (PBFurnitureGroupsMgr.GetInstance().TryGetValue(groupId, out group) && group.furnitures.Count > 0)
                {
                    SetFurniture(sceneId, groupId, group.furnitures[0], taskId);
                }
            }
            if (task.delete_group > 0)
            {
                SetDeleted(sceneId, task.delete_group, 0, taskId);
            }
        }

        public void RemoveFurniture(int groupId, int furnitureId, int taskId)
        {
            SetDeleted(SceneMgr.Instance.GetCurSceneId(), groupId, furnitureId, taskId);
        }

        /// <summary>
        /// Records the furniture now chosen for the actor's group in the current scene, and saves the record.
        /// </summary>
        public void UpdateCurSceneFurniture(Furniture actor)
        {
            SetFurniture(SceneMgr.Instance.GetCurSceneId(), actor.groupId, actor.id, actor.taskId);
            Save();
        }

        private void SetFurniture(int sceneId, int groupId, int furnitureId, int taskId)
        {
            PBSceneRecord scene = GetOrAddScene(sceneId);
            scene.save_furnitures.RemoveAll(x => x.group_id == groupId);
            scene.save_furnitures.Add(new PBFurnitureData { group_id = groupId, furniture_id = furnitureId, task_id = taskId });
        }

        private void SetDeleted(int sceneId, int groupId, int furnitureId, int taskId)
        {
            PBSceneRecord scene = GetOrAddScene(sceneId);
            scene.deleted_furnitures.RemoveAll(x => x.group_id == groupId);
            scene.deleted_furnitures.Add(new PBFurnitureData { group_id = groupId, furniture_id = furnitureId, task_id = taskId });
        }

        private PBSceneRecord GetOrAddScene(int sceneId)
        {
            PBSceneRecord scene = GetSceneRecord(sceneId);
            if (scene == null)
            {
                scene = new PBSceneRecord { id = sceneId };
                _record.scene_data.Add(scene);
            }
            return scene;
        }
    }
}
