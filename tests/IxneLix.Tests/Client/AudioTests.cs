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

        // A sound plays on a pooled player named after its clip and goes back to the pool when done; music
        // plays looped; the sound and music switches are kept in PlayerPrefs and switching music off stops it.
        [Fact]
        public void SwitchesKeptSoundPlayedThroughThePool()
        {
            ClientGame.Start();
            AudioMgr audio = AudioMgr.Instance;
            try
            {
                audio.SetMusicEnabled(true);
                audio.SetSoundEnabled(false);
                Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabledKey"));
                audio.PlayButtonSound();
                ClientGame.Frames(2);
                Assert.Null(Player("ui_click"));

                audio.SetSoundEnabled(true);
                Assert.Equal(1, PlayerPrefs.GetInt("SoundEnabledKey"));
                audio.PlayButtonSound();
                ClientGame.Frames(2);
                AudioIns click = Player("ui_click");
                Assert.NotNull(click);
                Assert.True(click.isPlaying);
                ClientGame.Frames(40);
                Assert.Null(Player("ui_click"));

                audio.PlayMusic(10001);
                ClientGame.Frames(2);
                AudioIns music = Player("bgm_map");
                Assert.NotNull(music);
                Assert.True(music.IsBGM && music.loop && music.isPlaying);

                audio.SetMusicEnabled(false);
                Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabledKey"));
                ClientGame.Frames(30);
                Assert.Null(Player("bgm_map"));

                audio.SetMusicEnabled(true);
                ClientGame.Frames(2);
                Assert.NotNull(Player("bgm_map"));
            }
            finally
            {
                audio.SetSoundEnabled(true);
                audio.SetMusicEnabled(true);
                audio.StopMusic(0);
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
