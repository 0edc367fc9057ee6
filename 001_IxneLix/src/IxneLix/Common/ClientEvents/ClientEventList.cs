/*
 * Events that drive the scene tutorial (SceneTutorialManager), pushed from outside C# (40201-40299).
 */
namespace IxneLix.Common.ClientEvents
{
    public enum ClientEventList
    {
        BattleStartServerMessage = 40201,
        SceneTutoralCommonMessage = 40202,
        Client_ShowNoLevelTutorial = 40203,
        Lose = 40204,
    }
}
