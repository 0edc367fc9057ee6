/*
 * The level list's batch panel (its "multi" button opens it): a toggle row (EditorUIMultiOptItem) per
 * level of the current folder, named by the level id, and a delete button for the levels ticked. The
 * rows are made again whenever the level server's folders change.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class UIMultipleSelectPanel : UIBase
    {
        /// <summary>
        /// Kept inactive and used only as the prefab for rows. Its parent is the container the
        /// clones go into.
        /// </summary>
        public EditorUIMultiOptItem ItemTemplate;

        private readonly List<EditorUIMultiOptItem> _items = new List<EditorUIMultiOptItem>();
        private string _folderKey;

        void Awake()
        {
            ItemTemplate.gameObject.SetActive(false);
            transform.Find("bg/deleteBtn").GetComponent<Button>().onClick.AddListener(OnDelete);
            // Hides the panel through EditorUIMgr by this GameObject's name.
            transform.Find("bg/closeBtn").GetComponent<Button>().onClick.AddListener(() => SingletonBase<EditorUIMgr>.GetInstance().HideUI(name));
            // Removed again in OnDestroy, so a destroyed panel is not refreshed when the folders
            // change.
            MonoBehaviourSingle<LevelManager>.GetInstance().OnFolderViewUpdateEvent += Refresh;
        }

        void Start()
        {
            Refresh();
        }

        void OnDestroy()
        {
            MonoBehaviourSingle<LevelManager>.GetInstance().OnFolderViewUpdateEvent -= Refresh;
        }

        private void Refresh()
        {
            LevelManager levels = MonoBehaviourSingle<LevelManager>.GetInstance();
            // Remembered for OnDelete, which deletes from the folder the current rows were built
            // for.
            _folderKey = levels.GetCurrentFolderKey();
            transform.Find("bg/title").GetComponent<Text>().text = levels.GetFolderNameByFolderKey(_folderKey);
            // The old rows are destroyed before new ones are made, so every refresh clears all
            // ticks.
            foreach (EditorUIMultiOptItem item in _items)
            {
                Destroy(item.gameObject);
            }
            _items.Clear();
            List<string> ids = levels.GetLevelIdList(_folderKey);
            for (int i = 0; i < ids.Count; i++)
            {
                EditorUIMultiOptItem item = Instantiate(ItemTemplate);
                item.name = ids[i];
                // After reparenting, the scale is set back to 1 so the row keeps its own size.
                item.transform.SetParent(ItemTemplate.transform.parent);
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(true);
                item.level_id = ids[i];
                // i is the row's index in the folder's level id list.
                item.Refresh(i, levels.GetLevelDescription(_folderKey, ids[i]));
                _items.Add(item);
            }
        }

        private void OnDelete()
        {
            List<string> ids = new List<string>();
            foreach (EditorUIMultiOptItem item in _items)
            {
                if (item.IsOn())
                {
                    ids.Add(item.level_id);
                }
            }
            // Called even when no row is ticked, with an empty list.
            MonoBehaviourSingle<LevelManager>.GetInstance().DeleteLevels(_folderKey, ids);
        }
    }
}
