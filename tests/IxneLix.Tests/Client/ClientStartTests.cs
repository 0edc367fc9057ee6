/*
 * Checks that starting the shared client brings up the managers, the game config, the UI, the
 * audio and the Lua state with its wrapped classes, then moves the player's gold up and back down
 * to see the change round-trip.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.UI;
using LuaFramework;
using Xunit;

namespace IxneLix.Tests.Client
{
    [Collection("Engine")]
    public class ClientStartTests
    {
        // Main starts the managers; config, UI, audio and Lua (with the wrapped classes) are up, and the player's
        // values go through PlayerData.CsCall in Lua.
        [Fact]
        public void StartBringsUpManagersConfigAndLua()
        {
            ClientGame.Start();

            Assert.NotNull(AppFacade.Instance.gameConfigManager);
            Assert.NotNull(AppFacade.Instance.TaskManager);
            Assert.True(GameManager.initialize);
            Assert.NotNull(UIManager.Instance);
            Assert.NotNull(AudioMgr.Instance);
            // The const record lists two languages; these are the ones the language switch
            // accepts.
            Assert.Equal(2, AppFacade.Instance.gameConfigManager.GetXmlByName<PBConst>("const").MultiLanguages.Count);
            Assert.NotNull(AppFacade.Instance.LuaManager.GetTable("AudioMgr"));
            Assert.NotNull(AppFacade.Instance.LuaManager.GetTable("GlobalProfileData"));
            Assert.NotNull(AppFacade.Instance.LuaManager.GetFunction("PlayerData.CsCall"));

            PlayerData player = SingletonBase<PlayerData>.GetInstance();
            int gold = player.GetGold();
            // The gold is added and taken back by the same amount, so the shared player ends as it
            // began for the tests that follow.
            player.AddGold(25, PlayerData.Cheat);
            Assert.Equal(gold + 25, player.GetGold());
            player.MinusGold(25, PlayerData.Cheat);
            Assert.Equal(gold, player.GetGold());
            Assert.Equal(5, player.GetLimit(EResourceType.RT_HP));
        }
    }
}
