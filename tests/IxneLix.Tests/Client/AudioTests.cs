using IxneLix.Tests.Home;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Client
{
    [Collection("Engine")]
    public class AudioTests
    {
        static AudioIns Player(string name)
        {
            foreach (AudioIns ins in AudioMgr.Instance.GetComponentsInChildren<AudioIns>(true))
            {
                if (ins.name == name && ins.gameObject.activeSelf)
                {
                    return ins;
                }
            }
            return null;
        }

        // In the home the main panel plays the home's music, looped. The settings panel's Music and Sound switch the
        // music and the sounds, kept in PlayerPrefs: music off stops it and stays off in the next home; sound on
        // plays the button sound on a pooled player named after its clip, which goes back to the pool when done.
        [Fact]
        public void SettingsPanelSwitchesKeptHomeMusicPlayed()
        {
            HomeGame.Enter();
            try
            {
                AudioIns music = Player("bgm_map");
                Assert.NotNull(music);
                Assert.True(music.IsBGM && music.loop && music.isPlaying);
                HomeGame.Click("UIMain/Settings");
                ClientGame.Frames(2);

                HomeGame.Click("UISettingPanel/Sound");
                Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabledKey"));
                ClientGame.Frames(2);
                Assert.Null(Player("ui_click"));
                HomeGame.Click("UISettingPanel/Sound");
                Assert.Equal(1, PlayerPrefs.GetInt("SoundEnabledKey"));
                ClientGame.Frames(2);
                AudioIns click = Player("ui_click");
                Assert.NotNull(click);
                Assert.True(click.isPlaying);
                ClientGame.Frames(40);
                Assert.Null(Player("ui_click"));

                HomeGame.Click("UISettingPanel/Music");
                Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabledKey"));
                ClientGame.Frames(30);
                Assert.Null(Player("bgm_map"));
                HomeGame.Enter();
                Assert.Null(Player("bgm_map"));

                HomeGame.Click("UIMain/Settings");
                ClientGame.Frames(2);
                HomeGame.Click("UISettingPanel/Music");
                ClientGame.Frames(2);
                Assert.NotNull(Player("bgm_map"));
            }
            finally
            {
                AudioMgr.Instance.SetSoundEnabled(true);
                AudioMgr.Instance.SetMusicEnabled(true);
                AudioMgr.Instance.StopMusic(0);
            }
        }

        // A sound id missing from audio_configs is logged and plays nothing.
        [Fact]
        public void UnknownSoundIdPlaysNothing()
        {
            ClientGame.Start();
            int before = AudioMgr.Instance.GetComponentsInChildren<AudioIns>(false).Length;
            AudioMgr.Instance.PlaySound(999);
            ClientGame.Frames(2);
            Assert.Equal(before, AudioMgr.Instance.GetComponentsInChildren<AudioIns>(false).Length);
        }
    }
}
