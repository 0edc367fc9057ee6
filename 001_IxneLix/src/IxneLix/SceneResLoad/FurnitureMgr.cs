/*
 * The furniture groups of the current home scene, by group id. A finished task updates its groups
 * twice: UpdateFurnitureData marks them done (and loads the appear effects of the added furniture)
 * before the cast animation, UpdateFurnitureInScene shows and hides them after it.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Load;
using UnityEngine;

namespace IxneLix.SceneResLoad
{
    /// <summary>
    /// Holds the home scene's Furniture actors keyed by group id, through the inherited lookups and
    /// show, hide and fire calls, plus the appear-effect objects loaded for their furniture.
    /// </summary>
    public class FurnitureMgr : ActorBaseMgr<Furniture>
    {
        private static FurnitureMgr _instance;

        /// <summary>
        /// Holds the appear-effect objects by furniture config id. The load callback in
        /// UpdateFurnitureData fills it later, and Clear empties it.
        /// </summary>
        private Dictionary<int, GameObject> _showEffects = new Dictionary<int, GameObject>();

        /// <summary>
        /// Created on the first call, then the same instance is returned to every later caller.
        /// </summary>
        public static FurnitureMgr GetInstance()
        {
            if (_instance == null)
            {
                _instance = new FurnitureMgr();
            }
            return _instance;
        }

        public void SetCurrentFurnitureSelection(int furnitureId)
        {
        }

        /// <summary>
        /// The loaded appear effect of this furniture (PBFurniture.appear_effect), if any.
        /// </summary>
        public bool TryGetShowEffect(int furnitureId, out GameObject effect)
        {
            // Unity compares a destroyed object as equal to null, so an entry whose object was
            // destroyed yields false here.
            return _showEffects.TryGetValue(furnitureId, out effect) && effect != null;
        }

        public void UpdateFurnitureData(int taskId)
        {
            PBTask task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(taskId);
            if (task == null)
            {
                return;
            }
            // Each group of the task that is loaded in the scene (added, replaced or the delete
            // group) takes this task id and is marked done; groups not found are skipped.
            foreach (Furniture furniture in GetTaskFurnitures(task))
            {
                furniture.taskId = taskId;
                furniture.isEnd = true;
            }
            foreach (int groupId in task.add_groups)
            {
                Furniture furniture;
                PBFurniture config;
                // Only added groups qualify, and only when their current furniture has a config
                // with a non-empty appear_effect that has no stored effect yet.
                if (TryGetValue(groupId, out furniture) && PBFurnituresMgr.GetInstance().TryGetValue(furniture.id, out config)
                    && !string.IsNullOrEmpty(config.appear_effect) && !_showEffects.ContainsKey(config.id))
                {
                    int furnitureId = config.id;
                    FurnitureResMgr.GetInstance().LoadAppearEffect(config.appear_effect, (go, arms) =>
                    {
                        if (go != null)
                        {
                            // Placed under the furniture's parent, moved to the furniture's world
                            // position, and left inactive; TryGetShowEffect is how it is handed
                            // out.
                            go.transform.SetParent(furniture.transform.parent, false);
                            go.transform.position = furniture.transform.position;
                            go.SetActive(false);
                            _showEffects[furnitureId] = go;
                        }
                    });
                }
            }
        }

        public void UpdateFurnitureInScene(int taskId)
        {
            PBTask task = AppFacade.Instance.gameConfigManager.GetISheetById<PBTask>(taskId);
            if (task == null)
            {
                return;
            }
            // The single delete group is hidden before the replaced and then the added groups are
            // fired and shown.
            HideActor(task.delete_group);
            foreach (int groupId in task.replace_groups)
            {
                FireActor(groupId);
                ShowActor(groupId);
            }
            foreach (int groupId in task.add_groups)
            {
                FireActor(groupId);
                ShowActor(groupId);
            }
        }

        public override void Clear()
        {
            base.Clear();
            // Only the references are dropped here; nothing in this method destroys the effect
            // objects.
            _showEffects.Clear();
        }

        private List<Furniture> GetTaskFurnitures(PBTask task)
        {
            // Example: add {3}, replace {5}, delete 7 gives lookups 3, 5, 7 in that order; a group
            // missing from the scene adds nothing.
            List<int> groups = new List<int>(task.add_groups);
            groups.AddRange(task.replace_groups);
            groups.Add(task.delete_group);
            List<Furniture> found = new List<Furniture>();
            foreach (int groupId in groups)
            {
                Furniture furniture;
                if (TryGetValue(groupId, out furniture))
                {
                    found.Add(furniture);
                }
            }
            return found;
        }
    }
}
