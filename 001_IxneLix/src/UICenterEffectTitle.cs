/*
 * Shows the chapter name for the centered card: Start maps each card id in the chapters config to
 * its chapter name, and OnChange, given the scroll index, sets the title only when that index is a
 * mapped id.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.UI;

public class UICenterEffectTitle : MonoBehaviour, IEffectTitleInterface
{
    public Text Title;
    
    Dictionary<int, string> _dics = new Dictionary<int, string>();

    public void Start()
    {
        var _chaptersConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<PBChapters>("chapters_config");
        for (int i = 0; i < _chaptersConfig.chapters.Count; i++)
        {
            for (int j = 0; j < _chaptersConfig.chapters[i].cardsId.Count; j++)
            {
                _dics.Add(_chaptersConfig.chapters[i].cardsId[j], _chaptersConfig.chapters[i].name);
            }   
        }
    }

    public void OnChange(int index)
    {
        if (_dics.ContainsKey(index))
        {
            Title.text = _dics[index];
        }
    }
}
