using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Client
{
    [Collection("Engine")]
    public class QualityTests
    {
        // With no saved level, the start scores the device from SystemInfo: under 512 MB of graphics memory the
        // GPU scores 2, so the level is Low; its quality_info record is applied and the scores are kept.
        [Fact]
        public void DeviceScoredLevelChosenAndKept()
        {
            ClientGame.Start();
            Assert.Equal(2, GameQuality.GpuQuality);
            Assert.Equal(QualityLevelType.Low, GameQuality.CurQualityLevel);
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.Equal(0, QualitySettings.antiAliasing);

            Assert.True(GameQualitySetting.HaveQualitySetting());
            Assert.Equal((int)QualityLevelType.Low, GameQualitySetting.GetQualitySetting());
            Assert.Equal(2, GameQualitySetting.GetGPUSetting());
            Assert.Contains("Ixnelix.MatchVille.QualityLevel", System.IO.File.ReadAllText(ClientGame.PlayerPrefsFile));
        }
    }
}
