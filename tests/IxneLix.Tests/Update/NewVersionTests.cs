using System.Collections.Generic;
using IxneLix.Tests.Client;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Update
{
    [Collection("Engine")]
    public class NewVersionTests
    {
        // An upgrade state from the updater makes the update screen show the new-version panel under Canvas0, once;
        // its install button opens the store page.
        [Fact]
        public void UpgradeStateShowsTheNewVersionPanelOnce()
        {
            ClientGame.Start();
            UIUpdateInfoPanel screen = Object.FindObjectOfType<UIUpdateInfoPanel>();
            List<string> logs = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => logs.Add(message);
            Application.logMessageReceived += onLog;
            GameObject panel = null;
            try
            {
                screen.UpdateCtrlDelegate(UpdateController.UpdateControlState.CC_ForceUpgrade, 0, string.Empty);
                screen.UpdateCtrlDelegate(UpdateController.UpdateControlState.CC_CanUpgrade, 0, string.Empty);
                Transform canvas = GameObject.Find("Canvas0").transform;
                UINewVersion[] panels = canvas.GetComponentsInChildren<UINewVersion>();
                Assert.Single(panels);
                panel = panels[0].gameObject;

                panel.transform.Find("btn_install").GetComponent<Button>().onClick.Invoke();
                Assert.Contains("OpenURL market://details?id=" + Application.identifier, logs);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                if (panel != null)
                {
                    Object.DestroyImmediate(panel);
                }
            }
        }
    }
}
