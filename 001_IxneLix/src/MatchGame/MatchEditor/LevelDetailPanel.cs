/*
 * The details of the current level (EditorOperationPanel opens it once a level is current): its
 * description in one text, a button to its play statistics (UIEditorBIPanel) and a close button.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class LevelDetailPanel : UIBase
    {
        private Text _info;

        void Awake()
        {
            _info = transform.Find("bg/info").GetComponent<Text>();
            transform.Find("bg/biBtn").GetComponent<Button>().onClick.AddListener(() => SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIEditorBIPanel"));
            transform.Find("bg/closeBtn").GetComponent<Button>().onClick.AddListener(() => SingletonBase<EditorUIMgr>.GetInstance().HideUI(name));
        }

        void Start()
        {
            PBLevelDescription des = MonoBehaviourSingle<LevelManager>.GetInstance().GetCurrentLevel();
            if (des == null)
            {
                return;
            }
            _info.text = string.Format("{0}\n{1}\n{2}\ncreator: {3}\nmodifier: {4}\nlock: {5}",
                des.LevelId, des.Title, des.Desc, des.Creator, des.Modifier, des.Lock);
        }
    }
}
