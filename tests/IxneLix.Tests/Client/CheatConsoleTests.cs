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

        // The engine's own commands are registered: help lists them (the database's setlevel among them); fps hides
        // the FPS overlay of the first scene and shows it again.
        [Fact]
        public void HelpListsTheCommandsAndFpsTogglesTheOverlay()
        {
            ClientGame.Start();
            CheatEngine cheat = Object.FindObjectOfType<CheatEngine>();
            ClientGame.SwipeUpFromTheBottom();
            var log = new System.Collections.Generic.List<string>();
            Application.LogCallback onLog = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += onLog;
            try
            {
                Type(cheat, "help");
                Assert.Contains(log, l => l.Contains(">setlevel<"));
                Assert.Contains(log, l => l.Contains(">fps<"));
                Assert.DoesNotContain(log, l => l.StartsWith("Unknown command"));
                Type(cheat, "fps");
                ClientGame.Frames(1);
                Assert.DoesNotContain(PlayerLoop.GuiTexts, t => t.EndsWith(" fps)"));
                Type(cheat, "fps");
                ClientGame.Frames(1);
                Assert.Contains(PlayerLoop.GuiTexts, t => t.EndsWith(" fps)"));
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                cheat.TwoFingerWork();
                ClientGame.Frames(1);
            }
        }

        // "setlevel levels/level_2" typed with the player on chapter 1: the next level scene plays level 2.
        [Fact]
        public void SetLevelMakesTheNextLevelScenePlayIt()
        {
            ClientGame.Start();
            SingletonBase<IxneLix.Common.Game.PlayerData>.GetInstance().SetChapter(1);
            CheatEngine cheat = Object.FindObjectOfType<CheatEngine>();
            ClientGame.SwipeUpFromTheBottom();
            Type(cheat, "setlevel levels/level_2");
            cheat.TwoFingerWork();
            IxneLix.Tests.Level.LevelGame.Prepare();
            PlayerLoop.LoadScene(IxneLixHost.GameScene.Name);
            ClientGame.Frames(10);
            Assert.Equal("level_2", SingletonBase<GlobalProfileData>.GetInstance().GetData().level_name);
        }

        // A command typed into the console's input line, run on Enter.
        private static void Type(CheatEngine cheat, string command)
        {
            cheat.GetComponentInChildren<InputField>().text = command;
            PlayerLoop.Key(KeyCode.Return, true);
            ClientGame.Frames(1);
            PlayerLoop.Key(KeyCode.Return, false);
            ClientGame.Frames(1);
        }
    }
}
