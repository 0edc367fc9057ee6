using System.Linq;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Client
{
    [Collection("Engine")]
    public class ShowFPSTests
    {
        // The FPS overlay smooths the frame time over the engine's frames and shows it with the rate.
        [Fact]
        public void OverlayShowsTheFrameRateTheEngineRuns()
        {
            TestEnvironment.Ensure();
            var go = new GameObject("FPS");
            go.AddComponent<ShowFPS>();
            try
            {
                for (int i = 0; i < 120; i++)
                    PlayerLoop.Step(1f / 30f);
                Assert.Contains("33.3 ms (30 fps)", PlayerLoop.GuiTexts);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }
    
        // The log reporter overlay of the client's first scene counts the log by type from its OnGUI.
        [Fact]
        public void ReporterOverlayCountsTheLog()
        {
            ClientGame.Start();
            Reporter reporter = GameObject.Find("Reporter").GetComponent<Reporter>();
            ClientGame.Frames(1);
            int errors = reporter.numOfLogsError;
            Debug.LogError("reporter overlay test");
            ClientGame.Frames(1);
            Assert.Equal(errors + 1, reporter.numOfLogsError);
            Assert.Contains(PlayerLoop.GuiTexts, t => t.StartsWith("logs ") && t.EndsWith("errors " + reporter.numOfLogsError));
        }
    }
}
