using IxneLix.Common.Config;
using SimpleCheat;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Client
{
    [Collection("Engine")]
    public class CheatConsoleTests
    {
        // A swipe up from the screen's bottom opens the console (the trigger's Inspector-wired call); the command
        // typed there runs on Enter through the database's wired SetLevel: that level becomes the game's level data.
        [Fact]
        public void SetLevelTypedInTheConsoleSetsTheLevelToPlay()
        {
            ClientGame.Start();
            CheatEngine cheat = Object.FindObjectOfType<CheatEngine>();
            ClientGame.SwipeUpFromTheBottom();
            InputField field = cheat.GetComponentInChildren<InputField>();
            Assert.NotNull(field);
            GlobalProfileData profile = SingletonBase<GlobalProfileData>.GetInstance();
            PBLevelSetting before = profile.GetData();
            try
            {
                field.text = "SetLevel levels/level_2";
                PlayerLoop.Key(KeyCode.Return, true);
                ClientGame.Frames(1);
                PlayerLoop.Key(KeyCode.Return, false);
                ClientGame.Frames(1);
                Assert.Equal("level_2", profile.GetData().level_name);
                Assert.Equal("", field.text);
            }
            finally
            {
                profile.SetLevelData(before);
                cheat.TwoFingerWork();
                ClientGame.Frames(1);
            }
        }
    }
}
