/*
 * One folder of the level list: a title bar toggle (LevelListPanel selects the folder with it and
 * lays the folders out by it) and, under it, one row per level of the folder, made from the row
 * template. Clicking a row opens that level. The item is named by its folder key and each row by its
 * level id. The references are set in the LevelListPanel view.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class LevelFolderItem : MonoBehaviour
    {
        public Toggle TitleBar;
        public Text TitleText;
        public Button LevelItemTemplate;

        [System.NonSerialized]
        public string FolderKey;

        [System.NonSerialized]
        public List<Button> LevelItems = new List<Button>();

        public void Refresh()
        {
            LevelManager levels = MonoBehaviourSingle<LevelManager>.GetInstance();
            name = FolderKey;
            TitleText.text = levels.GetFolderNameByFolderKey(FolderKey);
            LevelItemTemplate.gameObject.SetActive(false);
            for (int i = 0; i < LevelItems.Count; i++)
            {
                Destroy(LevelItems[i].gameObject);
            }
            LevelItems.Clear();

            List<string> levelIds = levels.GetLevelIdList(FolderKey);
            for (int i = 0; i < levelIds.Count; i++)
            {
                PBLevelDescription des = levels.GetLevelDescription(FolderKey, levelIds[i]);
                Button item = Instantiate(LevelItemTemplate);
                item.name = levelIds[i];
                item.transform.SetParent(LevelItemTemplate.transform.parent);
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(true);
                item.GetComponentInChildren<Text>(true).text = des != null ? des.Title : levelIds[i];
                item.onClick.AddListener(() => OpenLevel(des));
                LevelItems.Add(item);
            }
        }

        private void OpenLevel(PBLevelDescription des)
        {
            PBLevelSetting setting = MonoBehaviourSingle<LevelManager>.GetInstance().GetCurrentLevelSetting(des, FolderKey);
            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadLevel(setting);
        }
    }
}
