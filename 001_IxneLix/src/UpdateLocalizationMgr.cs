/*
 * Texts of the update screen. They are needed before the config and the localization tables are
 * loaded, so they ship in Resources: "Update/UpdateTips_<language>" (a text asset, one tip a line),
 * the language being the player's (LocalizationMgr.GetPlayerLanguage), else English.
 */
using IxneLix.Localization;
using UnityEngine;

public class UpdateLocalizationMgr
{
    private UpdateLocalizationData _data;

    public UpdateLocalizationData GetData()
    {
        if (_data == null)
        {
            _data = new UpdateLocalizationData();
            TextAsset asset = UnityEngine.Resources.Load<TextAsset>("Update/UpdateTips_" + LocalizationMgr.GetPlayerLanguage());
            if (asset == null)
            {
                asset = UnityEngine.Resources.Load<TextAsset>("Update/UpdateTips_" + LocalizationMgr.DefaultLanguage);
            }
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    string tip = line.Trim();
                    if (tip.Length > 0)
                    {
                        _data.texts.Add(tip);
                    }
                }
            }
        }
        return _data;
    }
}
