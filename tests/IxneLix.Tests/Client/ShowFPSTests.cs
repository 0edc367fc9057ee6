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
    }
}
