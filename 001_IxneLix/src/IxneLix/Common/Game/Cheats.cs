/*
 * Debug panel for game scenes. Awake fills a level dropdown with one option per level, marking
 * hard levels in red. It preselects the current chapter and connects the pass, go, close and speed
 * buttons. The other handlers reload scenes, force a win, switch to the editor scene, or pass a
 * chip id to the chess board. A table of time-scale factors drives Time.timeScale. CheatChip and
 * CheatChipClickEvent let a chip button report its id through a Unity event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public class Cheats : MonoBehaviour
    {
        public Text SpeedText;
        public Button PassButton;
        public Dropdown DropLevels;
        public Button BtnGo;
        public Button BtnClose;
        public Button BtnSpeedUp;
        public Button BtnSpeedDown;

        /// <summary>
        /// Time-scale steps from 0.01x to 100x; the starting index 6 selects 1, normal speed.
        /// </summary>
        private readonly float[] _speedFactor =
        {
            0.01f, 0.05f, 0.1f, 0.2f, 0.3f, 0.5f, 1, 2, 3, 10, 30, 100
        };

        private int _curSpeedFactorIdx = 6;

        private void Awake()
        {
            PassButton.onClick.AddListener(OnPassLevelClick);
            // Option i is labeled i + 1, because levels are numbered from 1; hard levels get a red
            // "HARD" label.
            DropLevels.options = SingletonBase<LevelManager>.GetInstance().Levels
                                                            .Select((c, i) =>
                                                            {
                                                                var lvl = i + 1;
                                                                var str = lvl.ToString();
                                                                if (SingletonBase<LevelManager>.GetInstance().IsHardLevel(lvl))
                                                                {
                                                                    str = $"<color=#FF0000>{str} HARD</color>";
                                                                }
                                                                return new Dropdown.OptionData {text = str };
                                                            }).ToList();
            // Chapters start at 1 and dropdown indexes at 0, hence the -1 here and the +1 in
            // OnGoLevelClick.
            DropLevels.value = SingletonBase<PlayerData>.GetInstance().GetChapter() - 1;
            BtnGo.onClick.AddListener(OnGoLevelClick);
            BtnClose.onClick.AddListener(OnClickClose);
            BtnSpeedUp.onClick.AddListener(OnClickSpeedUp);
            BtnSpeedDown.onClick.AddListener(OnClickSpeedDown);
        }

        private void OnGoLevelClick()
        {
            SingletonBase<PlayerData>.GetInstance().SetChapter(DropLevels.value + 1);
            SceneMgr.Instance.LoadScene("Portrait_Game");
        }

        private void OnPassLevelClick()
        {
            // A finished game, won or lost, is left as it is; otherwise the state machine is
            // forced into GameSuccess.
            if (FSMManager.Inst.GameStateMachine.GetCurrentStateType() == GameStateMachine.eStateType.GameSuccess ||
                FSMManager.Inst.GameStateMachine.GetCurrentStateType() == GameStateMachine.eStateType.GameFail)
            {
                return;
            }
            FSMManager.Inst.GameStateMachine.Enter(GameStateMachine.eStateType.GameSuccess);
        }

        /// <summary>
        /// Restores normal speed and clears profile data before switching to the editor scene.
        /// </summary>
        public void OnClickEditor()
        {
            gameObject.SetActive(false);
            Time.timeScale = 1;
            SingletonBase<GlobalProfileData>.GetInstance().ClearData();
            SceneManager.LoadScene("Editor_Landscape");
        }

        public void OnClickSpeedUp()
        {
            // Clamped to the last entry, so repeated presses stay at 100x. Example: from index 6
            // (1x) one press gives index 7 and a time scale of 2.
            _curSpeedFactorIdx = Mathf.Min(_speedFactor.Length-1, _curSpeedFactorIdx+1);
            _curSpeedFactorIdx = _curSpeedFactorIdx % _speedFactor.Length;
            float factor = _speedFactor[_curSpeedFactorIdx];
            Time.timeScale = factor;
            SpeedText.text = $"{factor:0.00X}";
        }

        public void OnClickSpeedDown()
        {
            // Clamped at index 0, so the slowest speed is 0.01x.
            _curSpeedFactorIdx = Mathf.Max(0, _curSpeedFactorIdx-1);
            _curSpeedFactorIdx = _curSpeedFactorIdx % _speedFactor.Length;
            float factor = _speedFactor[_curSpeedFactorIdx];
            Time.timeScale = factor;
            SpeedText.text = $"{factor:0.00}X";
        }

        public void OnClickAddLevel()
        {
        }

        public void OnClickMinusLevel()
        {
        }

        /// <summary>
        /// Reloads the current scene by name, which restarts the level.
        /// </summary>
        public void OnClickRestart()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Passes the chip id to the board's SetCheatChip.
        /// </summary>
        public void OnClickChip(uint chipId)
        {
            var chessBoard = LevelController.Inst.Level.ChessBoard;
            chessBoard.SetCheatChip(chipId);
        }

        public void OnClickClose()
        {
            CheatsLoader.Inst.SetActive(false);
        }
    }

    /// <summary>
    /// Invokes ClickEvent with ChipId on pointer down rather than on click.
    /// </summary>
    public class CheatChip : MonoBehaviour, IPointerDownHandler
    {
        public uint ChipId;

        public CheatChipClickEvent ClickEvent;

        public void OnPointerDown(PointerEventData eventData)
        {
            ClickEvent.Invoke(ChipId);
        }
    }

    /// <summary>
    /// A concrete non-generic subclass marked serializable, so Unity can show and save the event in
    /// the Inspector.
    /// </summary>
    [System.Serializable]
    public class CheatChipClickEvent : UnityEngine.Events.UnityEvent<uint> { }
}
