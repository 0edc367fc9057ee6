/*
 * Filter dialog for level searching, with one toggle per level folder and one per chip type.
 * Refresh rebuilds both lists from hidden template toggles and checks the items already present in
 * LevelManager's SearchFolders and SearchChips. OK writes the checked folders and chips back.
 * Clear unchecks everything and stores empty lists. Both buttons then hide the panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MatchGame.MatchEditor
{
public class LevelSearchPanel : UIBase
{
    public UnityEngine.UI.Toggle FolderItemTemplate;
    public UnityEngine.UI.Toggle ChipItemTemplate;


    public UnityEngine.UI.Button ClearBtn;
    public UnityEngine.UI.Button OkBtn;
    /// <summary>
    /// Clones made by Refresh. They are kept so the next Refresh can destroy them before building
    /// new ones.
    /// </summary>
    private List<UnityEngine.UI.Toggle> _FolderItems = new List<UnityEngine.UI.Toggle>();
    private List<UnityEngine.UI.Toggle> _ChipItems = new List<UnityEngine.UI.Toggle>();

    private void Start()
    {
        // The templates stay hidden and only their clones are shown, so a template is never read
        // as a real item.
        FolderItemTemplate.gameObject.SetActive(false);
        ChipItemTemplate.gameObject.SetActive(false);
        OkBtn.onClick.AddListener(() =>
        {
            IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().SetSearchFolders(GetFolderKeyList());
            // Each chip toggle carries a Chip component added in Refresh. That component is how
            // the checked toggles are turned back into chip ids here.
            IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().SetSearchChips(_ChipItems.Where(c => c.isOn).Select(c => c.GetComponentInChildren<MatchGame.MatchEditor.Chip>().ChipId).ToList());
            SingletonBase<EditorUIMgr>.GetInstance().HideUI(name);
        });

        ClearBtn.onClick.AddListener(() =>
        {
            _FolderItems.ForEach(c => { c.isOn = false; });
            _ChipItems.ForEach(c => { c.isOn = false; });
            IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().SetSearchFolders(new List<string>());
            IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().SetSearchChips(new List<uint>());
            SingletonBase<EditorUIMgr>.GetInstance().HideUI(name);
        });
        Refresh();
    }

    public void Refresh()
    {
        foreach (var item in _FolderItems)
        {
            // The old clones are destroyed and the lists cleared first, so calling Refresh again
            // replaces the items instead of duplicating them.
            Destroy(item.gameObject);
        }
        _FolderItems.Clear();
        foreach (var item in _ChipItems)
        {
            Destroy(item.gameObject);
        }
        _ChipItems.Clear();
        foreach (var item in IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().GetFolderKeyList())
        {
            var toggleItem = GameObject.Instantiate<UnityEngine.UI.Toggle>(FolderItemTemplate);
            toggleItem.transform.SetParent(FolderItemTemplate.transform.parent);
            toggleItem.transform.localScale = UnityEngine.Vector3.one;
            toggleItem.gameObject.SetActive(true);
            toggleItem.isOn = IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().SearchFolders.Contains(item);
            // A folder toggle shows the folder's display name, not its key. GetFolderKeyList maps
            // that label back to a key.
            toggleItem.GetComponentInChildren<UnityEngine.UI.Text>().text = IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().GetFolderNameByFolderKey(item);
            _FolderItems.Add(toggleItem);
        }
        foreach (var item in SingletonBase<EditorChipResourceMgr>.GetInstance().m_chip_editordefin.chips)
        {
            var toggleItem = GameObject.Instantiate<UnityEngine.UI.Toggle>(ChipItemTemplate);
            toggleItem.transform.SetParent(ChipItemTemplate.transform.parent);
            toggleItem.transform.localScale = UnityEngine.Vector3.one;
            toggleItem.gameObject.SetActive(true);
            toggleItem.isOn = IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().SearchChips.Contains(item.chip_id);
            toggleItem.GetComponentInChildren<UnityEngine.UI.Text>().text = item.tip_info;
            // The chip id is stored on the toggle itself, because the label only holds tip_info
            // text.
            toggleItem.gameObject.AddComponent<MatchGame.MatchEditor.Chip>().ChipId = item.chip_id;
            _ChipItems.Add(toggleItem);
        }
    }

    /// <summary>
    /// Reads the label of each checked folder toggle and converts it to a key with
    /// GetFolderKeyByFolderName. The round trip relies on each display name identifying one key.
    /// With nothing checked it returns an empty list.
    /// </summary>
    public List<string> GetFolderKeyList()
    {
        var names = _FolderItems.Where(c => c.isOn).Select(c => c.GetComponentInChildren<UnityEngine.UI.Text>().text).ToList();
        List<string> keys = new List<string>();
        if(names != null && names.Count > 0)
        {
            for (int i = 0; i < names.Count; i++)
            {
                keys.Add(IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().GetFolderKeyByFolderName(names[i]));
            }
        }
        return keys;
    }

}
}
