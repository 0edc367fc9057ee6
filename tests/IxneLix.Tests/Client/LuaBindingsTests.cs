using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Client
{
    [Collection("Engine")]
    public class LuaBindingsTests
    {
        // The wraps registered on a Lua state let Lua drive AudioMgr and GlobalProfileData; what Lua sets reaches
        // C#, what C# answers reaches Lua, and a call with the wrong arguments comes back to Lua as a Lua error.
        [Fact]
        public void LuaCallsTheRegisteredWraps()
        {
            TestEnvironment.Ensure();
            var go = new GameObject("AudioMgr");
            AudioMgr audio = go.AddComponent<AudioMgr>();
            audio.Init();
            var lua = new LuaState();
            try
            {
                lua.BeginModule(null);
                AudioMgrWrap.Register(lua);
                GlobalProfileDataWrap.Register(lua);
                lua.EndModule();
                lua.DoString(@"
                    AudioMgr.Instance:SetMusicEnabled(false)
                    musicOn = AudioMgr.Instance:GetMusicEnabled()
                    ok = pcall(function() AudioMgr.Instance:SetMusicEnabled(true, 2) end)
                    profile = GlobalProfileData.New()
                    profile.CurrentLevelName = 'level_12'
                    function LevelName(prefix) return prefix .. profile.CurrentLevelName end
                    function Begin(offset) return AudioMgr.BGMBegin + offset end");

                Assert.False(audio.GetMusicEnabled());
                Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabledKey", 1));
                Assert.Equal("at level_12", lua.GetFunction("LevelName").Invoke<string, string>("at "));
                Assert.Equal(10001, lua.GetFunction("Begin").Invoke<int, int>(1));
                lua.DoString("assert(musicOn == false, \"music\") assert(ok == false, \"ok\")");
            }
            finally
            {
                audio.SetMusicEnabled(true);
                lua.Dispose();
                Object.DestroyImmediate(go);
            }
        }
    }
}
