/*
 * Shows a level's play statistics in the editor and sends filtered queries for them. Awake finds
 * every label and row template by a fixed child path, hides the templates, subscribes to the level
 * manager's statistics event and loads the goods config that supplies booster names. The search
 * button packs the result toggles into a bit mask and sends it with the booster-use dropdown
 * choice. Each response that arrives through the event goes to Refresh, which rewrites the labels
 * and rebuilds the booster and remaining-target rows from the templates. OnDestroy removes the
 * subscription made in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using IxneLix.Common.Config;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class UIEditorBIPanel : UIBase
    {
        private Button btnCancle;
        private Toggle toggleSuccess;
        private Toggle toggleFaile;
        private Toggle toggleExit;
        /// <summary>
        /// Order matters here: a toggle's position picks its bit in the search mask, so success,
        /// fail and exit map to bits 1, 2 and 3.
        /// </summary>
        private List<Toggle> m_toggleList;
        private Dropdown dropDownItemList;
        private Button btnSure;

        private Text lblVersion;
        private Text lblChallenge_cnt;
        private Text lblSucess_percent;
        private Text lblAvg_reshuffle;
        private Text lblAvg_dispare;
        private Text lblFuuu_percent;

        private Text lbl25Percent;
        private Text lbl50Percent;
        private Text lbl75Percent;
        private Text lbl90Percent;
        private Text lbl100Percent;
        /// <summary>
        /// Holds the five progress labels in order, so the Nth value of the response's progress
        /// list goes into the Nth label.
        /// </summary>
        private List<Text> lblPercentList;

        private Text lblUseItemCount;
        private GameObject objItemTemplete;
        /// <summary>
        /// Holds the booster rows cloned for the current response, so Refresh can destroy them
        /// before it builds the next set.
        /// </summary>
        private List<GameObject> objItemList;

        private Text lblAvgTime;
        private Text lblAvgStep;
        private Text lblAvgGold;
        private Text lblAvgExitCount;
        private Text lblAvgExitPercent;
        private GameObject objAvgLeftTargetTemplete;
        /// <summary>
        /// Holds the remaining-target rows for the current response, cleared the same way as the
        /// booster rows.
        /// </summary>
        private List<GameObject> objTargetList;

        /// <summary>
        /// Goods config, read once in Awake, that maps a booster type id to a display name.
        /// </summary>
        private PBGoods pbProp;

        void Awake()
        {
            // The child paths are fixed by the panel's layout; if a child is renamed, Find returns
            // null and the GetComponent call throws here.
            btnCancle = transform.Find("bg/Background/Title/Button").GetComponent<Button>();
            btnCancle.onClick.AddListener(OnBtnCloseClick);

            toggleSuccess = transform.Find("bg/searchPanel/Toggle0").GetComponent<Toggle>();
            toggleFaile = transform.Find("bg/searchPanel/Toggle1").GetComponent<Toggle>();
            toggleExit = transform.Find("bg/searchPanel/Toggle2").GetComponent<Toggle>();
            m_toggleList = new List<Toggle>()
            {
                toggleSuccess,
                toggleFaile,
                toggleExit
            };
            dropDownItemList = transform.Find("bg/searchPanel/Dropdown").GetComponent<Dropdown>();
            btnSure = transform.Find("bg/searchPanel/Button").GetComponent<Button>();
            btnSure.onClick.AddListener(OnBtnSearchClick);

            lblVersion = transform.Find("bg/InfoPanel/baseInfoPanel/LevelInfo0/LevelInfoDes").GetComponent<Text>();
            lblChallenge_cnt = transform.Find("bg/InfoPanel/baseInfoPanel/LevelInfo1/LevelInfoDes").GetComponent<Text>();
            lblSucess_percent = transform.Find("bg/InfoPanel/baseInfoPanel/LevelInfo2/LevelInfoDes").GetComponent<Text>();
            lblAvg_reshuffle = transform.Find("bg/InfoPanel/baseInfoPanel/LevelInfo3/LevelInfoDes").GetComponent<Text>();
            lblAvg_dispare = transform.Find("bg/InfoPanel/baseInfoPanel/LevelInfo4/LevelInfoDes").GetComponent<Text>();
            lblFuuu_percent = transform.Find("bg/InfoPanel/baseInfoPanel/LevelInfo5/LevelInfoDes").GetComponent<Text>();

            lbl25Percent = transform.Find("bg/InfoPanel/levelInfoPanel/LevelInfo0/LevelInfoDes").GetComponent<Text>();
            lbl50Percent = transform.Find("bg/InfoPanel/levelInfoPanel/LevelInfo1/LevelInfoDes").GetComponent<Text>();
            lbl75Percent = transform.Find("bg/InfoPanel/levelInfoPanel/LevelInfo2/LevelInfoDes").GetComponent<Text>();
            lbl90Percent = transform.Find("bg/InfoPanel/levelInfoPanel/LevelInfo3/LevelInfoDes").GetComponent<Text>();
            lbl100Percent = transform.Find("bg/InfoPanel/levelInfoPanel/LevelInfo4/LevelInfoDes").GetComponent<Text>();
            lblPercentList = new List<Text>()
            {
                lbl25Percent,
                lbl50Percent,
                lbl75Percent,
                lbl90Percent,
                lbl100Percent
            };

            lblUseItemCount = transform.Find("bg/InfoPanel/ItemInfoPanel/LevelInfo0/LevelInfoDes").GetComponent<Text>();
            objItemTemplete = transform.Find("bg/InfoPanel/ItemInfoPanel/targetPanel/templete").gameObject;
            // The template stays hidden and is only cloned, so it never shows up as an empty row.
            objItemTemplete.gameObject.SetActive(false);
            objItemList = new List<GameObject>();

            lblAvgTime = transform.Find("bg/InfoPanel/SuccessInfoPanel/LevelInfo0/LevelInfoDes").GetComponent<Text>();
            lblAvgStep = transform.Find("bg/InfoPanel/SuccessInfoPanel/LevelInfo1/LevelInfoDes").GetComponent<Text>();
            lblAvgGold = transform.Find("bg/InfoPanel/SuccessInfoPanel/LevelInfo2/LevelInfoDes").GetComponent<Text>();

            lblAvgExitCount = transform.Find("bg/InfoPanel/FailInfoPanel/LevelInfo0/LevelInfoDes").GetComponent<Text>();
            lblAvgExitPercent = transform.Find("bg/InfoPanel/FailInfoPanel/LevelInfo1/LevelInfoDes").GetComponent<Text>();
            objAvgLeftTargetTemplete = transform.Find("bg/InfoPanel/FailInfoPanel/targetPanel/templete").gameObject;
            objAvgLeftTargetTemplete.gameObject.SetActive(false);
            objTargetList = new List<GameObject>();

            // This subscription must be paired with the removal in OnDestroy, or the singleton
            // would keep calling this handler after the panel is destroyed.
            MonoBehaviourSingle<LevelManager>.GetInstance().OnBIUpdateEvent += OnBIUpdateEvent;

            pbProp = AppFacade.Instance.gameConfigManager.GetXmlByName<PBGoods>("goods_config");
        }

        private void OnBIUpdateEvent(PBBIPanelInfoResponse biResponse)
        {
            Debug.Log("OnBIUpdateEvent");
            Refresh(biResponse);
        }

        // Use this for initialization
        void Start()
        {
            // Refresh returns at once on null, so the labels keep their initial text until the
            // first response arrives.
            Refresh(null);
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            MonoBehaviourSingle<LevelManager>.GetInstance().OnBIUpdateEvent -= OnBIUpdateEvent;
        }

        public void Refresh(PBBIPanelInfoResponse biResponse)
        {
            // A null response leaves every label and row untouched.
            if (biResponse == null)
            {
                return;
            }
            lblVersion.text = biResponse.base_info.level_version;
            lblChallenge_cnt.text = biResponse.base_info.challenge_cnt.ToString();
            // The rate arrives as a fraction: 0.4567 becomes "45.67%" through the F2 format.
            lblSucess_percent.text = string.Format("{0:F2}%", biResponse.base_info.sucess_percent * 100);
            lblAvg_reshuffle.text = biResponse.base_info.avg_reshuffle.ToString();
            lblAvg_dispare.text = biResponse.base_info.avg_dispare.ToString();
            lblFuuu_percent.text = string.Format("{0:F2}%", biResponse.base_info.fuuu_percent * 100);

            // Only as many labels are updated as the response has progress values; with three
            // values, the 90 and 100 labels keep their previous text.
            for (int i = 0; i < lblPercentList.Count; i++)
            {
                if (biResponse.avg_progress.avg_progress_list.Count > i)
                {
                    lblPercentList[i].text = string.Format("{0:F2}", biResponse.avg_progress.avg_progress_list[i]);
                }
            }

            lblUseItemCount.text = biResponse.item_use_status.use_cnt.ToString();
            // Rows from the previous response are destroyed first, so repeated searches don't pile
            // up rows.
            for (int i = 0; i < objItemList.Count; i++)
            {
                Destroy(objItemList[i]);
            }
            objItemList.Clear();
            if (biResponse.item_use_status.item_useinfo_list.Count > 0)
            {
                // The sort runs in place on the response's own list, ascending by booster type,
                // and this sets the row order on screen.
                biResponse.item_use_status.item_useinfo_list.Sort((x, y) =>
                {
                    return x.booster_type.CompareTo(y.booster_type);
                });
                for (int i = 0; i < biResponse.item_use_status.item_useinfo_list.Count; i++)
                {
                    GameObject objItem = GameObject.Instantiate(objItemTemplete);
                    // The row is activated before AddComponent because EditorBIItem's Awake, which
                    // finds its labels, runs at AddComponent only on an active object; otherwise
                    // SetDes below would write to unset labels.
                    objItem.gameObject.SetActive(true);
                    objItem.transform.SetParent(objItemTemplete.transform.parent);
                    // SetParent keeps the world scale by default, so the local scale is set back
                    // to one after reparenting.
                    objItem.transform.localScale = Vector3.one;
                    EditorBIItem biItem = objItem.AddComponent<EditorBIItem>();
                    // Falls back to the numeric booster type as text when no goods entry has a
                    // matching id; the first matching entry wins.
                    string itemName = biResponse.item_use_status.item_useinfo_list[i].booster_type.ToString();
                    for (int j = 0; j < pbProp.goods.Count; j++)
                    {
                        if (pbProp.goods[j].id == biResponse.item_use_status.item_useinfo_list[i].booster_type)
                        {
                            itemName = pbProp.goods[j].name;
                            break;
                        }
                    }
                    string title = string.Format("{0}:", itemName);
                    string des = biResponse.item_use_status.item_useinfo_list[i].num.ToString();
                    biItem.SetDes(title, des);
                    objItemList.Add(objItem);
                }
            }

            lblAvgTime.text = biResponse.success_info.avg_time.ToString();
            lblAvgStep.text = biResponse.success_info.avg_remain_step.ToString();
            lblAvgGold.text = biResponse.success_info.avg_coin_num.ToString();

            lblAvgExitCount.text = biResponse.failed_info.quit_cnt.ToString();
            lblAvgExitPercent.text = string.Format("{0:F2}%", biResponse.failed_info.quit_percent * 100);
            for (int i = 0; i < objTargetList.Count; i++)
            {
                Destroy(objTargetList[i]);
            }
            objTargetList.Clear();
            if (biResponse.failed_info.avg_targetremain_list.Count > 0)
            {
                // Remaining-target rows go through the same destroy, sort and clone steps as the
                // booster rows, ordered by target type.
                biResponse.failed_info.avg_targetremain_list.Sort((x, y) =>
                {
                    return x.target_type.CompareTo(y.target_type);
                });
                for (int i = 0; i < biResponse.failed_info.avg_targetremain_list.Count; i++)
                {
                    GameObject objItem = GameObject.Instantiate(objAvgLeftTargetTemplete);
                    objItem.gameObject.SetActive(true);
                    objItem.transform.SetParent(objAvgLeftTargetTemplete.transform.parent);
                    objItem.transform.localScale = Vector3.one;
                    EditorBIItem biItem = objItem.AddComponent<EditorBIItem>();
                    // The display name comes from the chip resource manager, looked up by the
                    // target type cast to uint.
                    string itemName = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorTipName((uint)biResponse.failed_info.avg_targetremain_list[i].target_type);
                    string title = string.Format("平均剩余{0}目标：", itemName);
                    // The average is shown with two decimals, for example 3.456 as 3.46.
                    string des = string.Format("{0:F2}", biResponse.failed_info.avg_targetremain_list[i].avg_remain);
                    biItem.SetDes(title, des);
                    objTargetList.Add(objItem);
                }
            }
        }

        #region Button Event
        private void OnBtnCloseClick()
        {
            // Hides the panel by name through the editor UI manager instead of destroying it, so
            // the event subscription stays active.
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIEditorBIPanel", false, false);
        }

        private void OnBtnSearchClick()
        {
            // Example: with success and exit on, bits 1 and 3 are set, giving 2 | 8 = 10. Bit 0 is
            // never set, and with no toggle on the mask is 0.
            int resultStatus = 0;
            for (int i = 0; i < m_toggleList.Count; i++)
            {
                if (m_toggleList[i].isOn)
                {
                    resultStatus = resultStatus | (1 << (i + 1));
                }
            }
            Debug.LogFormat("resultStatus:{0},useItem:{1}", resultStatus, dropDownItemList.value);
            // The dropdown's option index is cast straight to EBIItemUseStatus, so the option
            // order must follow that enum's values.
            MonoBehaviourSingle<LevelManager>.GetInstance().SendEditorBIMsg(resultStatus, (EBIItemUseStatus)dropDownItemList.value);
        }
        #endregion
    }
}
