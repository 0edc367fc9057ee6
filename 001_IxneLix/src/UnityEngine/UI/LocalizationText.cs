/*
 * UI Text that takes its string, and optionally its font, from LocalizationMgr by Key. It
 * registers in Awake, which makes the manager reload it at once, and unregisters in OnDestroy, so
 * it follows every language change while it exists.
 */
using UnityEngine;
using IxneLix.Localization;
using IxneLix.Common.Utility;
using IxneLix.Common.Load;

namespace UnityEngine.UI
{
    public class LocalizationText : Text, ILocalization
    {
        public string Key;

        protected override void Awake()
        {
            // Registering calls ReloadLocalization before base.Awake runs.
            LocalizationMgr.GetInstance().Register(this);
            base.Awake();
        }

        public void SetKey(string key)
        {
            // Null or empty keys and the current key are ignored, so setting the same key again
            // does not reload.
            if (Key != key && !string.IsNullOrEmpty(key))
            {
                Key = key;
                ReloadLocalization();
            }
        }

        public void ReloadLocalization()
        {
            var data = LocalizationMgr.GetInstance().GetTextData(Key);
            // An unknown key leaves the current text unchanged.
            if (data != null)
            {
                text = data.text;
                if (string.IsNullOrEmpty(data.font))
                {
                    return;
                }
                // The font is swapped only when the entry names a different font, and only in play
                // mode. The load is asynchronous, so the old font stays until the new one arrives.
                if (data.font != font.name)
                {
                    if (Application.isPlaying)
                    {
                        MonoBehaviourSingle<GeneralResLoader>.GetInstance().LoadResOnce<Font>(EResType.AssetType_Font, data.font, (font, arm) =>{this.font = font;});
                    }
                }
            }
        }

        private void SetDefaultFont()
        {
            if (font != GameSettings.Instance.defaultFont)
            {
                font = GameSettings.Instance.defaultFont;
            }
        }

        protected override void OnDestroy()
        {
            LocalizationMgr.GetInstance().Remove(this);
            base.OnDestroy();
        }
    }
}
