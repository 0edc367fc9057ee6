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
        // When E_StartLogin arrives the login manager signs the device's express account in through the SDK.
        [Fact]
        public void ExpressSignInOnStartLoginIsReported()
        {
            ClientGame.Start();
            List<string> logs = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => logs.Add(type + " " + message);
            Application.logMessageReceived += onLog;
            try
            {
                // The start's login has run (Lua pushed E_StartLogin); a new manager waits for the next one.
                UnityEngine.Object.DestroyImmediate(MonoBehaviourSingle<LoginManager>.GetInstance().gameObject);
                MonoBehaviourSingle<LoginManager>.GetInstance();
                ClientEventHelper.PushEvent(GameEventID.E_StartLogin);

                Assert.Contains("Log [SDK] logged in: express account " + SystemInfo.deviceUniqueIdentifier, logs);
                Assert.Contains("Log [BI] login", logs);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }
    }
}
