/*
 * Shows the current level's collection goals as a row of icon buttons with counts, followed by an
 * add button. Start subscribes to EditorLevelDataMgr's add, remove and level-load events, and
 * OnDestroy unsubscribes them. The add button opens "CollectionSettingPanel" as is. A goal button
 * first sets select_collect to its collection, so that panel opens on that goal. _target_btn is
 * keyed by chip id, so each chip has at most one button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class TargetSetPanel : UIBase
    {
        private Button add_btn;
        private Transform target_root;
        /// <summary>
        /// Goal buttons keyed by chip id. Its count decides whether the add button is shown.
        /// </summary>
        private Dictionary<uint, Button> _target_btn =  new Dictionary<uint, Button>();

        void Start()
        {
            _target_btn.Clear();
            add_btn = transform.Find("Scroll_View/Viewport/root/add_btn").GetComponent<Button>();
            add_btn.onClick.AddListener(OnAddTargetBtn);
            target_root = transform.Find("Scroll_View/Viewport/root").transform;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnAddCollect += OnCollectionAdd;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnRemoveCollect += OnCollectionRemove;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnLeveCollectionLoad += OnLeveload;
        }

        void OnAddTargetBtn()
        {
            ShowTargetSetting();
        }

        void OnCollectionAdd(PBCollection collection)
        {
            if(collection == null)
            {
                return;
            }
            if (!_target_btn.ContainsKey(collection.chip_id))
            {
                // The add button is activated before it is cloned, so the new goal button starts
                // active even if the add button was hidden.
                add_btn.gameObject.SetActive(true);
                Button btn = Instantiate(add_btn, target_root);
                Image img = btn.GetComponent<Image>();
                img.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(collection.chip_id);
                btn.onClick.AddListener(() => OnChipMenuClick(collection));
                // The goal button is named after its icon sprite.
                btn.name = img.sprite.name+ "111111111111111111111";
                Text t = btn.transform.Find("number").GetComponent<Text>();
                t.gameObject.SetActive(true);
                t.text = collection.number.ToString();
                _target_btn.Add(collection.chip_id, btn);
                // Index count-1 keeps goal buttons in the order they were added, ahead of the add
                // button. For example, the first goal goes to index 0 and the second to index 1,
                // pushing the add button to index 2.
                btn.transform.SetSiblingIndex(_target_btn.Count-1);
                // Three goal buttons hide the add button, so at most three goals can be added from
                // here.
                if (_target_btn.Count >= 3)
                {
                    add_btn.gameObject.SetActive(false);
                }
            }
            else
            {
                // A chip that already has a button only gets its count label updated.
                Button btn = _target_btn[collection.chip_id];
                Text t = btn.transform.Find("number").GetComponent<Text>();
                t.text = collection.number.ToString();
            }
        }

        void OnChipMenuClick(PBCollection collection)
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().select_collect = collection;
            ShowTargetSetting();
        }

        void OnCollectionRemove(uint chipid,int num)
        {
            if (!_target_btn.ContainsKey(chipid))
            {
                return;
            }
            // A remaining count of zero or less removes the button. DestroyImmediate takes it out
            // of the hierarchy at once, so later sibling indices are counted without it.
            if (num <= 0)
            {
                DestroyImmediate(_target_btn[chipid].gameObject);
                _target_btn.Remove(chipid);
            }
            else
            {
                Button btn = _target_btn[chipid];
                Text t = btn.transform.Find("number").GetComponent<Text>();
                t.text = num.ToString();
            }
            // Dropping below three goals shows the add button again.
            if (_target_btn.Count < 3)
            {
                add_btn.gameObject.SetActive(true);
            }
        }

        void ShowTargetSetting()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("CollectionSettingPanel");
        }
        /// <summary>
        /// On level load every goal button is destroyed and the row is rebuilt from the level's
        /// collections through OnCollectionAdd. A null collection list leaves only the add button.
        /// </summary>
        void OnLeveload()
        {
            foreach (var act in _target_btn)
            {
                Destroy(act.Value.gameObject);
            }
            _target_btn.Clear();
            add_btn.gameObject.SetActive(true);
            List<PBCollection> collect =  SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_goal.collections;
            if (collect != null)
            {
                foreach (PBCollection collection in collect)
                {
                    OnCollectionAdd(collection);
                }
            }
        }

        void OnDestroy()
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnAddCollect -= OnCollectionAdd;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnRemoveCollect -= OnCollectionRemove;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnLeveCollectionLoad -= OnLeveload;
        }
    }
}
