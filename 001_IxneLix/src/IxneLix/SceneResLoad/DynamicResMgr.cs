/*
 * The resources that come and go with the home scenes and dialogues: the player's home-design
 * record, the task preloads, the random-dialogue pool, the dialogues already loaded, and the
 * characters, timelines and furniture previews loaded for dialogues.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Load;
using UnityEngine;

namespace IxneLix.SceneResLoad
{
    public class DynamicResMgr : SingletonBase<DynamicResMgr>
    {
        public PlayerDataResLoader PlayerDataResLoader { get; private set; }
        public TaskResLoader TaskResLoader { get; private set; }
        public RandomDialoguePool RandomDialoguePool { get; private set; }

        private DialogueLoadRecord _dialogueLoadRecord;

        private TimelineLoader _timelineLoader = new TimelineLoader();
        private Dictionary<int, Transform> _roomPreviews = new Dictionary<int, Transform>();

        public DynamicResMgr()
        {
            PlayerDataResLoader = new PlayerDataResLoader();
            PlayerDataResLoader.Init();
            TaskResLoader = new TaskResLoader();
            RandomDialoguePool = new RandomDialoguePool();
        }

        /// <summary>
        /// Made on first use: its Init reads this manager's pool through GetInstance.
        /// </summary>
        public DialogueLoadRecord DialogueLoadRecord
        {
            get
            {
                if (_dialogueLoadRecord == null)
                {
                    _dialogueLoadRecord = new DialogueLoadRecord();
                    _dialogueLoadRecord.Init();
                }
                return _dialogueLoadRecord;
            }
        }

        /// <summary>
        /// The old scene's objects are gone: forget its furniture, characters, timelines and
        /// the dialogues loaded for it, so the next scene loads its own.
        /// </summary>
        public void OnSceneChange()
        {
            FurnitureMgr.GetInstance().Clear();
            CharacterMgr.GetInstance().Clear();
            DialogueLoadRecord.Clear();
            TaskResLoader.Reset();
            _timelineLoader.Clear();
            _roomPreviews.Clear();
        }

        /// <summary>
        /// Builds the furniture groups of a home scene (PBScene.item_groups) under "Furnitures",
        /// each showing the furniture the player chose (or the group's first). A group that a task
        /// of the milestone adds or replaces shows only once recorded; any group shows unless a task
        /// removed it. The scene needs the "AnimationNode" object that FurnitureInstance reads.
        /// A prefab group's spot is an empty object holding the chosen variant's object; a material
        /// group's spot is the mesh itself (the first furniture's prefab), whose own renderer
        /// FurnitureInstance.SetTargetMaterial gives the chosen material (the group's first too: that
        /// call records the original material that closing a task's choice gives back).
        /// </summary>
        public void LoadSceneFurniture(int sceneId, List<int> groupIds, int milestoneId)
        {
            HashSet<int> taskGroups = GetTaskPlacedGroups(milestoneId);
            PBSceneRecord record = PlayerDataResLoader.GetSceneRecord(sceneId);
            Transform root = new GameObject("Furnitures").transform;
            foreach (int groupId in groupIds)
            {
                PBFurnitureGroup group;
                if (!PBFurnitureGroupsMgr.GetInstance().TryGetValue(groupId, out group) || group.furnitures.Count == 0)
                {
                    continue;
                }
                PBFurnitureData saved = record != null ? record.save_furnitures.Find(x => x.group_id == groupId) : null;
                bool deleted = record != null && record.deleted_furnitures.Exists(x => x.group_id == groupId);
                bool visible = !deleted && (saved != null || !taskGroups.Contains(groupId));
                string mesh = group.action_code == EFurnitureMode.Replace_Material ? GetPrefab(group.furnitures[0]) : null;
                if (mesh == null)
                {
                    BuildSpot(new GameObject(), root, group, saved, visible);
                    continue;
                }
                PBFurnitureGroup materialGroup = group;
                FurnitureResMgr.GetInstance().LoadGameObject(mesh, (obj, arms) =>
                {
                    BuildSpot(obj != null ? obj : new GameObject(), root, materialGroup, saved, visible);
                });
            }
        }

        /// <summary>
        /// Loads each character (EResType.AssetType_Character: the loader hands an instance) and registers
        /// it in CharacterMgr under its actor id, or drops it when that id is in already; onComplete runs
        /// when all are in.
        /// </summary>
        public void LoadCharacter(List<CharacterLoadData> characters, Action onComplete)
        {
            int left = characters.Count;
            foreach (CharacterLoadData data in characters)
            {
                CharacterLoadData load = data;
                GeneralResLoader.GetInstance().LoadRes<GameObject>(EResType.AssetType_Character, load.prefab, (go, arms) =>
                {
                    if (go != null && CharacterMgr.GetInstance().Has(load.id))
                    {
                        UnityEngine.Object.Destroy(go);
                    }
                    else if (go != null)
                    {
                        go.name = load.prefab;
                        Character character = go.GetComponent<Character>();
                        if (character == null)
                        {
                            character = go.AddComponent<Character>();
                        }
                        go.SetActive(false);
                        CharacterMgr.GetInstance().Add(load.id, character);
                    }
                    left -= 1;
                    if (left == 0 && onComplete != null)
                    {
                        onComplete();
                    }
                });
            }
        }

        public void LoadTimelines(List<string> timelines, Action onComplete)
        {
            int left = timelines.Count;
            foreach (string prefab in timelines)
            {
                _timelineLoader.LoadTimeline(prefab, () =>
                {
                    left -= 1;
                    if (left == 0 && onComplete != null)
                    {
                        onComplete();
                    }
                });
            }
        }

        /// <summary>
        /// Loads the preview furniture of a room under one root ("RoomPreview_<roomId>"), each hidden
        /// and drawn with the preview material; onComplete gets them by prefab id.
        /// </summary>
        public void LoadFurnituresPreview(List<string> prefabIds, int roomId, Material material, Action<Dictionary<string, GameObject>> onComplete)
        {
            Transform root = GetRoomPreviewTrans(roomId);
            if (root == null)
            {
                root = new GameObject("RoomPreview_" + roomId).transform;
                _roomPreviews[roomId] = root;
            }
            Dictionary<string, GameObject> furnitures = new Dictionary<string, GameObject>();
            int left = prefabIds.Count;
            foreach (string prefabId in prefabIds)
            {
                string id = prefabId;
                FurnitureResMgr.GetInstance().LoadGameObject(id, (go, arms) =>
                {
                    if (go != null)
                    {
                        go.transform.SetParent(root, false);
                        go.SetActive(false);
                        foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
                        {
                            renderer.material = material;
                        }
                        furnitures[id] = go;
                    }
                    left -= 1;
                    if (left == 0)
                    {
                        onComplete(furnitures);
                    }
                });
            }
        }

        /// <summary>
        /// The preview root of a room; null when none is loaded (or it was destroyed).
        /// </summary>
        public Transform GetRoomPreviewTrans(int roomId)
        {
            Transform root;
            if (_roomPreviews.TryGetValue(roomId, out root) && root != null)
            {
                return root;
            }
            _roomPreviews.Remove(roomId);
            return null;
        }

        private void BuildSpot(GameObject go, Transform root, PBFurnitureGroup group, PBFurnitureData saved, bool visible)
        {
            go.name = "Furniture_" + group.id;
            go.transform.SetParent(root, false);
            new GameObject("Animator", typeof(Animator)).transform.SetParent(go.transform, false);
            go.AddComponent<FurnitureInstance>();
            Furniture furniture = go.AddComponent<Furniture>();
            FurnitureMgr.GetInstance().Add(group.id, furniture);
            furniture.id = saved != null ? saved.furniture_id : group.furnitures[0];
            furniture.taskId = saved != null ? saved.task_id : 0;
            furniture.isEnd = saved != null;
            if (group.action_code == EFurnitureMode.Replace_Material)
            {
                furniture._furnitures.LoadMaterial(furniture.id, true);
                SetFurnitureShown(furniture, visible);
                return;
            }
            LoadFurnitureObject(furniture, visible);
        }

        /// <summary>
        /// A prefab group's spot gets the chosen variant's object, then is shown (fired) or hidden;
        /// at once when the variant has no prefab.
        /// </summary>
        private void LoadFurnitureObject(Furniture furniture, bool visible)
        {
            string prefab = GetPrefab(furniture.id);
            if (prefab == null)
            {
                SetFurnitureShown(furniture, visible);
                return;
            }
            FurnitureResMgr.GetInstance().LoadGameObject(prefab, (obj, arms) =>
            {
                if (obj != null)
                {
                    obj.SetActive(false);
                    furniture._furnitures.Add(furniture.id, obj);
                }
                SetFurnitureShown(furniture, visible);
            });
        }

        private static string GetPrefab(int furnitureId)
        {
            PBFurniture config;
            if (!PBFurnituresMgr.GetInstance().TryGetValue(furnitureId, out config) || string.IsNullOrEmpty(config.prefab))
            {
                return null;
            }
            return config.prefab;
        }

        private static void SetFurnitureShown(Furniture furniture, bool visible)
        {
            if (visible)
            {
                furniture.OnFire();
            }
            else
            {
                furniture.gameObject.SetActive(false);
            }
        }

        private static HashSet<int> GetTaskPlacedGroups(int milestoneId)
        {
            HashSet<int> groups = new HashSet<int>();
            PBMilestone milestone;
            if (!PBMilestonesMgr.GetInstance().TryGetValue(milestoneId, out milestone))
            {
                return groups;
            }
            foreach (int taskGroupId in milestone.taskslist)
            {
                PBTaskGroup taskGroup = AppFacade.Instance.gameConfigManager.GetISheetById<PBTaskGroup>(taskGroupId);
                if (taskGroup == null)
                {
                    continue;
                }
                foreach (int taskId in taskGroup.task_list)
                {
                    PBTask task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(taskId);
                    if (task != null)
                    {
                        groups.UnionWith(task.add_groups);
                        groups.UnionWith(task.replace_groups);
                    }
                }
            }
            return groups;
        }
    }
}
