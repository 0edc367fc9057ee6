/*
 * Drives language switching through the home's settings panel and directly through
 * LocalizationMgr, checking the texts looked up by key, the texts already on screen and the saved
 * choice. Both tests share the started client, so the switching test puts English back in its
 * finally block.
 */
using IxneLix.Localization;
using IxneLix.Tests.Home;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Client
{
    [Collection("Engine")]
    public class LocalizationTests
    {
        // The settings panel's language buttons switch the language: the texts by key reload, the texts on screen
        // change at once, and the choice is kept in PlayerPrefs.
        [Fact]
        public void SettingsPanelSwitchesLanguageTextsByKeyKept()
        {
            HomeGame.Enter();
            LocalizationMgr loc = LocalizationMgr.GetInstance();
            Assert.Equal("en", LocalizationMgr.GetPlayerLanguage());
            Assert.Equal("OK", loc.GetTextContent("common_ok"));

            // Panel 10009 is the common tip (UICommonTip); it is opened before the switch so its
            // title is already on screen and must change in place.
            UIManager.Instance.OpenUI(10009);
            ClientGame.Frames(2);
            LocalizationText title = UIManager.Instance.FindOpenUI("UICommonTip").transform.Find("Title").GetComponent<LocalizationText>();
            Assert.Equal("Tip", title.text);
            HomeGame.Click("UIMain/Settings");
            ClientGame.Frames(2);
            try
            {
                HomeGame.Click("UISettingPanel/chs");
                Assert.Equal("确定", loc.GetTextContent("common_ok"));
                Assert.Equal("提示", title.text);
                Assert.Equal("设置", HomeGame.Find("UIMain/Settings/Label").GetComponent<Text>().text);
                Assert.Equal("chs", PlayerPrefs.GetString("LocalizationLanguage"));
                // The PlayerPrefs file named by the environment is read too, so the choice is
                // written out and not only held in memory.
                Assert.Contains("LocalizationLanguage", System.IO.File.ReadAllText(ClientGame.PlayerPrefsFile));
                Assert.Equal(string.Empty, loc.GetTextContent("no_such_key"));
            }
            finally
            {
                HomeGame.Click("UISettingPanel/en");
                UIManager.Instance.ForceCloseUI(10009);
            }
            // Checked after the finally: switching back to English also reverts a text already on
            // screen.
            Assert.Equal("Tip", title.text);
        }

        // A language that const's MultiLanguages does not list is refused: the language and texts stay.
        [Fact]
        public void UnknownLanguageIsRefused()
        {
            ClientGame.Start();
            LocalizationMgr loc = LocalizationMgr.GetInstance();
            loc.ChangeLanguage("fr");
            Assert.Equal("en", LocalizationMgr.GetPlayerLanguage());
            Assert.Equal("OK", loc.GetTextContent("common_ok"));
        }
    }
}
