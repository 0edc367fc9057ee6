/*
 * Runs a small dialog where the user picks a folder from a dropdown and types a level index. Awake
 * caches the child widgets, and Start fills the dropdown from the LevelManager folder keys and
 * preselects SelectFolder. SelectFolder therefore has to be set before Start runs. After the panel
 * hides, the caller reads SelectFolder, SelectLevelIndex and IsOk.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using MatchGame.MatchEditor;

public class LevelSelectFolderPanel : UIBase
{

    [System.NonSerialized]
    public InputField LevelIndexInput;

    private Dropdown FolderDropdown;
    private Button OkButton;
    private Button CancelButton;

    private List<string> FolderNames;

    [System.NonSerialized]
    public string SelectFolder;

    [System.NonSerialized]
    public int SelectLevelIndex = -1;

    [System.NonSerialized]
    public bool IsOk;

    // Use this for initialization
    void Awake()
    {
        FolderDropdown = transform.Find("bg/folders").GetComponent<Dropdown>();
        LevelIndexInput = transform.Find("bg/InputField").GetComponent<InputField>();
        OkButton = transform.Find("bg/okBtn").GetComponent<Button>();
        CancelButton = transform.Find("bg/cancelBtn").GetComponent<Button>();
    }

    // Use this for initialization
    void Start()
    {
        FolderNames = IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().GetFolderKeyList();
        OkButton.onClick.AddListener(OnOkClick);
        CancelButton.onClick.AddListener(OnCancelClick);
        FolderDropdown.options = FolderNames.Select(c => new Dropdown.OptionData(c)).ToList();
        // IndexOf gives the position of SelectFolder among the keys, which is also its option
        // index because the options were built from the same list in the same order.
        FolderDropdown.value = FolderNames.IndexOf(SelectFolder);
    }

    private void OnOkClick()
    {
        SelectFolder = FolderNames[FolderDropdown.value];
        // On a parse failure TryParse writes 0 into SelectLevelIndex, and the panel stays open
        // with IsOk unchanged.
        if (!int.TryParse(LevelIndexInput.text, out SelectLevelIndex))
        {
            return;
        }
        // Negative input is raised to 0, so "-3" gives 0.
        if (SelectLevelIndex < 0)
        {
            SelectLevelIndex = 0;
        }
        IsOk = true;
        Hide();
    }

    private void OnCancelClick()
    {
        Hide();
    }

    public static LevelSelectFolderPanel Show()
    {
        return SingletonBase<MatchGame.MatchEditor.EditorUIMgr>.GetInstance().ShowUI("UISelectFolderPanel") as LevelSelectFolderPanel;
    }

    public static void Hide()
    {
        SingletonBase<MatchGame.MatchEditor.EditorUIMgr>.GetInstance().HideUI("UISelectFolderPanel");
    }
}
