/*
 * Shows and edits the current level's settings: level id, move limit, random seed, initial falling
 * and portrait mode. Awake finds the child controls by path and registers for RefreshLevelData and
 * OnPanelEditorInit. RefushData copies the current level into the fields, and the listeners added
 * in Start write edits straight back into that same level object. The seed button raises the
 * editor reset event and then opens the random seed panel.
 */
using UnityEngine;
using IxneLix.Common;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using UnityEngine.UI;
using DisplayResolution;

namespace MatchGame.MatchEditor
{
    public class EditorFeaturePanel : MonoBehaviour
    {
        private Text m_LevelID;
        private InputField m_moves;
        private InputField m_seed;
        private Toggle m_initfalling;
        private Toggle m_Portrait;
        private LevelData m_data;
        private Button btnSeed;
        void Awake()
        {
            m_LevelID = transform.Find("LevelId/Text").GetComponent<Text>();
            m_moves = transform.Find("Moves/InputField").GetComponent<InputField>();
            m_seed = transform.Find("Seed/InputField").GetComponent<InputField>();
            m_initfalling = transform.Find("InitFalling").GetComponent<Toggle>();
            m_Portrait = transform.Find("Portrait").GetComponent<Toggle>();
            btnSeed = transform.Find("Seed/btnSeed").GetComponent<Button>();
            btnSeed.onClick.AddListener(OnRandomClick);

            // Both handlers are removed in OnDestroy with the same delegates.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)ECEvents.RefreshLevelData, RefushData);
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)ECEvents.OnPanelEditorInit, Init);
        }

        void Start()
        {
            m_moves.onValueChanged.AddListener(SetMovesData);
            m_seed.onValueChanged.AddListener(SetSeedData);
            m_initfalling.onValueChanged.AddListener(OnInitFalling);
            m_Portrait.onValueChanged.AddListener(OnPortrait);
            
            // Setting isOn to the value it already has raises no change event, so OnPortrait is
            // called directly to apply the stored portrait flag either way.
            m_Portrait.isOn = GameViewUtils.Portrait;
            OnPortrait(GameViewUtils.Portrait);
        }
        void Init(ClientEvent eve)
        {
            // As in Start, the toggle mirrors the stored initial falling state, and OnInitFalling
            // is called explicitly in case the value did not change.
            m_initfalling.isOn = SingletonBase<EditorLevelDataMgr>.GetInstance().InitFallintState;
            OnInitFalling(m_initfalling.isOn);
        }
        

        void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)ECEvents.RefreshLevelData, RefushData);
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)ECEvents.OnPanelEditorInit, Init);
        }

        void OnPortrait(bool check)
        {
            GameViewUtils.Portrait = check;
        }

        void OnInitFalling(bool check)
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().InitFallintState = check;
        }

        void RefushData(ClientEvent p_event)
        {
            // m_data is assigned before the fields are written, because writing the text fires the
            // change listeners, which write the parsed values back into m_data.
            m_data = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            m_LevelID.text = m_data.LevelId;
            m_moves.text = m_data.level_goal.limit_steps.ToString();
            // A level with no seed entries shows 0, and SetSeedData then ignores edits because
            // there is no entry to write to.
            if (m_data.level_seeds.Count == 0)
            {
                m_seed.text = "0";
            }
            else
            {
                m_seed.text = m_data.level_seeds[0].seed.ToString();
            }
            

            // The editor state follows the permission check: normal when editing is allowed,
            // unlock otherwise.
            bool permissionResult = MonoBehaviourSingle<LevelManager>.GetInstance().HasEditPermission(null);
            if (permissionResult)
            {
                SingletonBase<EditorStateMgr>.GetInstance().SetEditorState(EditorStateType.normal);
            }
            else
            {
                SingletonBase<EditorStateMgr>.GetInstance().SetEditorState(EditorStateType.unlock);
            }
        }

        void Update()
        {
        }

        void SetMovesData(string p_str)
        {
            int moves = 0;
            // TryParse leaves moves at 0 when the text is not a number, so emptying the field sets
            // the limit to 0.
            int.TryParse(p_str, out moves);
            m_data.level_goal.limit_steps = (uint)moves;
        }

        void SetSeedData(string p_str)
        {
            int seed = 0;
            int.TryParse(p_str, out seed);
            if (m_data.level_seeds.Count == 0)
                return;
            // Only the first seed entry is edited.
            m_data.level_seeds[0].seed = (uint) seed;
        }
  
        void OnRandomClick()
        {
            // The reset event goes out before the seed panel opens, so listeners such as the chip
            // menu drop their selection first.
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent((int)ECEvents.OnPanelEditorReset);
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIRandomSeedPanel");
        }
    }
}
