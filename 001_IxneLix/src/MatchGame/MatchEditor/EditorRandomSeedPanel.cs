/*
 * Lets the editor view and change the current level's seed count and its thirty per-slot seed
 * values, then writes the level to an XML file. Awake fills the count field and the thirty slot
 * fields from EditorLevelDataMgr's current level and wires both buttons. The confirm handler
 * parses every field and stores the values back on the level only if all of them parse. It then
 * converts the level with SaveToPB and saves it under the LevelManager's local path and current
 * folder. Cancel only hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using IxneLix.Common.Config;
using System.IO;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorRandomSeedPanel : UIBase
    {
        private InputField ui_seedNum;
        private List<InputField> inputFieldList;
        private Button btnSure;
        private Button btnCancle;
        void Awake()
        {
            ui_seedNum = transform.Find("number/SeedNumInput").GetComponent<InputField>();
            // A stored count of zero is shown as 30, which matches the number of slots, so a new
            // level starts with every slot in play.
            ui_seedNum.text = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.seed_num == 0 ? (30).ToString() :
                SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.seed_num.ToString();

            inputFieldList = new List<InputField>();
            List<PBSeed> seedList = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_seeds;
            for (int i = 0; i < 30; i++)
            {
                InputField inputField = transform.Find(string.Format("seedlist/SeedItem{0}/InputField", i)).GetComponent<InputField>();
                // Slots past the end of the stored list, or holding seed 0, show their one-based
                // index as a default: slot 0 shows 1 and slot 29 shows 30.
                if (seedList.Count > i && seedList[i].seed != 0)
                {
                    inputField.text = seedList[i].seed.ToString();
                }
                else
                {
                    inputField.text = (i + 1).ToString();
                }
                inputFieldList.Add(inputField);
            }

            btnSure = transform.Find("btnSure").GetComponent<Button>();
            btnSure.onClick.AddListener(OnBtnSureClick);

            btnCancle = transform.Find("btnCancle").GetComponent<Button>();
            btnCancle.onClick.AddListener(() =>
            {
                SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIRandomSeedPanel", false);
            });
        }

        void Start()
        {

        }

        private void OnBtnSureClick()
        {
            uint seedNum;
            // Any field that is not a valid unsigned integer (empty, negative or text) ends the
            // handler before the level is touched, so nothing is half-saved.
            if (!uint.TryParse(ui_seedNum.text, out seedNum))
            {
                return;
            }

            List<PBSeed> newseedlist = new List<PBSeed>();
            for (int i = 0; i < 30; i++)
            {
                InputField inputField = transform.Find(string.Format("seedlist/SeedItem{0}/InputField", i)).GetComponent<InputField>();
                PBSeed seed = new PBSeed();
                uint seedValue;
                if (!uint.TryParse(inputField.text, out seedValue))
                {
                    return;
                }
                seed.seed = seedValue;
                newseedlist.Add(seed);
            }
            // The count and the list are assigned only after all thirty slots have parsed, and the
            // stored list is replaced rather than merged.
            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.seed_num = seedNum;
            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_seeds = newseedlist;

            PBLevelSetting newlevel = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.SaveToPB(null);
            // The file name is the level id, so level 12 in folder key "A" is written to
            // LocalPath/A/12.xml.
            string path = Path.Combine(MonoBehaviourSingle<LevelManager>.GetInstance().LocalPath,
                string.Format("{0}/{1}.xml", MonoBehaviourSingle<LevelManager>.GetInstance().GetCurrentFolderKey(),
                newlevel.level_id));
            FileUtility.SaveToXmlFile(newlevel, path);

            SingletonBase<EditorUIMgr>.GetInstance().ShowTip("保存成功", true);
        }
    }
}
