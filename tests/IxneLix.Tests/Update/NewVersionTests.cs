using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IxneLix.Tests.Client;
using IxneLixHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Update
{
    [Collection("Engine")]
    public class NewVersionTests
    {
        // The client's first scene started with IXNELIX_UPDATE_SERVER at the given port, run until the update
        // screen shows the new-version panel or the update dialog or the update ends (the server's answer comes over
        // the network).
        static Transform StartWithUpdateServer(int port)
        {
            ClientGame.Start();
            Environment.SetEnvironmentVariable("IXNELIX_UPDATE_SERVER", "127.0.0.1:" + port);
            try
            {
                PlayerLoop.LoadScene(ClientScene.Name);
                Transform canvas = GameObject.Find("Canvas0").transform;
                GameObject sliderText = canvas.Find("UIUpdateInfoPanel/Slider/Text").gameObject;
                for (int i = 0; i < 250 && sliderText.activeSelf && canvas.GetComponentInChildren<UINewVersion>() == null && canvas.GetComponentInChildren<UIUpdateDialog>() == null; i++)
                {
                    Thread.Sleep(20);
                    ClientGame.Frames(1);
                }
                ClientGame.Frames(2);
                return canvas;
            }
            finally
            {
                Environment.SetEnvironmentVariable("IXNELIX_UPDATE_SERVER", null);
            }
        }

        static Transform StartWithUpdateServer(string version, bool force)
        {
            IxneLixUpdateServer.Server server = new IxneLixUpdateServer.Server(0, version, force);
            server.Start();
            try
            {
                return StartWithUpdateServer(server.Port);
            }
            finally
            {
                server.Stop();
            }
        }

        // The update server announces a newer app version: the update screen shows the new-version panel under
        // Canvas0, once, and the update goes on (the install's "done/total" hides at its end); its install button
        // opens the store page.
        [Fact]
        public void NewerVersionShowsTheNewVersionPanel()
        {
            Transform canvas = StartWithUpdateServer("1.1.0", false);
            List<string> logs = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => logs.Add(message);
            Application.logMessageReceived += onLog;
            GameObject panel = null;
            try
            {
                UINewVersion[] panels = canvas.GetComponentsInChildren<UINewVersion>();
                Assert.Single(panels);
                panel = panels[0].gameObject;
                Assert.False(canvas.Find("UIUpdateInfoPanel/Slider/Text").gameObject.activeSelf);

                panel.transform.Find("btn_install").GetComponent<Button>().onClick.Invoke();
                Assert.Contains("OpenURL market://details?id=" + Application.identifier, logs);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                if (panel != null)
                {
                    UnityEngine.Object.DestroyImmediate(panel);
                }
            }
        }

        // A forced upgrade shows the panel too, and the update stops there; the package's own version asks nothing.
        [Fact]
        public void ForcedUpgradeStopsTheUpdate()
        {
            Transform canvas = StartWithUpdateServer("1.1.0", true);
            UINewVersion panel = canvas.GetComponentInChildren<UINewVersion>();
            Assert.NotNull(panel);
            UnityEngine.Object.DestroyImmediate(panel.gameObject);
            Assert.True(canvas.Find("UIUpdateInfoPanel/Slider/Text").gameObject.activeSelf);

            canvas = StartWithUpdateServer(Application.version, true);
            Assert.Null(canvas.GetComponentInChildren<UINewVersion>());
            Assert.False(canvas.Find("UIUpdateInfoPanel/Slider/Text").gameObject.activeSelf);
        }

        // An update server that cannot be reached: the update screen shows the update dialog; its close mark, Cancel
        // and Retry each close it, and the update goes on.
        [Fact]
        public void UnreachableServerShowsTheUpdateDialog()
        {
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            Transform canvas = StartWithUpdateServer(port);
            UIUpdateDialog dialog = canvas.GetComponentInChildren<UIUpdateDialog>();
            Assert.NotNull(dialog);
            Assert.False(canvas.Find("UIUpdateInfoPanel/Slider/Text").gameObject.activeSelf);
            foreach (string button in new[] { "Close", "Cancel", "Retry" })
            {
                dialog.gameObject.SetActive(true);
                ExecuteEvents.Execute(dialog.transform.Find(button).gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                Assert.False(dialog.gameObject.activeSelf);
            }
        }
    }
}
