/*
 * Plays level 2's Hammer, Cross and Exchange boosters through touches and checks, from the
 * booster-use event, which booster ids fired and in what order.
 */
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game;
using Xunit;

namespace IxneLix.Tests.Level
{
    /// <summary>
    /// Being in the xUnit "Engine" collection keeps this test from running in parallel with the
    /// other engine tests.
    /// </summary>
    [Collection("Engine")]
    public class BoosterTests
    {
        // Level 2: the game panel's Hammer, Cross and Exchange buttons, each followed by touches on the board.
        [Fact]
        public void HammerCrossAndExchangeByTouches()
        {
            TestEnvironment.Ensure();
            LevelGame.Open(2);
            var used = new List<int>();
            // Each booster-use event appends its first parameter, the booster id, to the list.
            ClientEventManager.EventDelegate onUse = e => used.Add(e.GetParameter<int>(0));
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_LevelUseBooster, onUse);
            try
            {
                LevelGame.Click("Hammer");
                LevelGame.Tap(0, 0);
                LevelGame.RunUntilWait();
                LevelGame.Click("Cross");
                LevelGame.Tap(4, 4);
                LevelGame.RunUntilWait();
                LevelGame.Click("Exchange");
                LevelGame.Swipe(0, 1, 1, 1);
            }
            finally
            {
                // Unregistering in finally keeps a failed step from leaving the handler attached
                // for later tests.
                ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_LevelUseBooster, onUse);
            }
            // The ids come in click order, so Hammer reports Booster_3, Cross reports Booster_5
            // and Exchange reports Booster_4.
            Assert.Equal(new List<int> { BoostersType.Booster_3, BoostersType.Booster_5, BoostersType.Booster_4 }, used);
            Assert.Equal(GameStateMachine.eStateType.Wait, LevelGame.State);
        }
    }
}
