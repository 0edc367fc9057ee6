/*
 * Lists a birth point's chip entries so their chances can be edited. Start runs OnFirstTimeLoad
 * once, which loads the item prefab into an EditorGameObjectPool and calls OnShow. OnShow asks
 * EditorChanceSettingManager to load either the selected weighted birth point or the defaults,
 * then fills the layout with one pooled item per entry. OnClose returns the items to the pool, and
 * OnDestroy clears the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientEventManager = IxneLix.Common.ClientEvents.ClientEventManager;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorUIChanceSetting : UIBase
    {
        public VerticalLayoutGroup ContentLayoutGroup;
        private EditorGameObjectPool _pool;
        private bool is_first;

        private void Awake()
        {
            
        }
        void Start()
        {
            // The is_first flag ensures the pool is created only once per instance; OnDestroy
            // resets it.
            if (!is_first)
            {
                OnFirstTimeLoad();
                is_first = true;
            }
        }

        private void OnDestroy()
        {
            is_first = false;
            SingletonBase<EditorChanceSettingManager>.GetInstance().Clear();
        }

        public void OnFirstTimeLoad()
        {
            GameObject temp = EditorLoader.Load("Extension/UIChanceSettingItem") as GameObject;
            _pool = new EditorGameObjectPool(temp);
            OnShow();
        }

        public void OnShow()
        {
            // With the weight birth point brush, the entries come from the birth point at
            // _select_index; any other brush loads the defaults.
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                SingletonBase<EditorChanceSettingManager>.GetInstance().LoadWeight(SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index);
            }
            else
            {
                SingletonBase<EditorChanceSettingManager>.GetInstance().LoadDefault();
            }
            List<PBChipInfo> bps = SingletonBase<EditorChanceSettingManager>.GetInstance().EditorBirthPoint;
            if (bps != null)
            {
                for (int i = 0; i < bps.Count; i++)
                {
                    GameObject go = _pool.Pop();
                    go.transform.SetParent(ContentLayoutGroup.transform);
                    // Scale is reset after SetParent because SetParent keeps world scale by
                    // default, which could leave the item scaled oddly under the layout.
                    go.transform.localScale = Vector3.one;
                    var items = go.GetComponent<EditorChanceSettingItemPanel>();
                    items.Initialize(bps[i]);
                    go.SetActive(true);
                }
            }
        }

        public void OnClose()
        {
            // Every child of the layout goes back to the pool, so a later OnShow reuses those
            // objects instead of creating more.
            ContentLayoutGroup.transform.ForeachChild((child) =>
            {
                _pool.Push(child.gameObject);
            });
        }

        public void OnClickClose()
        {
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                // For the weight brush, the panel is hidden with the extra true flag and client
                // event 1004 is pushed; for any other brush it is only hidden.
                SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIChanceSetting", false, true);
                MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(1004, true, 0);
            }
            else
            {
                SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIChanceSetting", false);
            }
        }
    }
    


}
