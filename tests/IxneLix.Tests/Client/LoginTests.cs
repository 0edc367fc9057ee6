using System;
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.Login;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Client
{
    [Collection("Engine")]
    public class LoginTests
    {
        // When E_StartLogin arrives the login manager signs in through the SDK; a refused sign-in is reported.
        [Fact]
        public void RefusedSignInOnStartLoginIsReported()
        {
            ClientGame.Start();
            List<string> logs = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => logs.Add(type + " " + message);
            Application.logMessageReceived += onLog;
            Environment.SetEnvironmentVariable("IXNELIX_LOGIN", "refuse");
            try
            {
                // The start's login has run (Lua pushed E_StartLogin); a new manager waits for the next one.
                UnityEngine.Object.DestroyImmediate(MonoBehaviourSingle<LoginManager>.GetInstance().gameObject);
                MonoBehaviourSingle<LoginManager>.GetInstance();
                ClientEventHelper.PushEvent(GameEventID.E_StartLogin);

                Assert.Contains("Warning [SDK] login failed: " + new Ixnelix.IxnelixError(1, "login refused"), logs);
                Assert.Contains("Log [BI] login", logs);
            }
            finally
            {
                Environment.SetEnvironmentVariable("IXNELIX_LOGIN", null);
                Application.logMessageReceived -= onLog;
            }
        }
    }
}
