/*
 * Ids of the game events that C# and the Lua layer exchange (ClientEventHelper). Two ids have a
 * number fixed by the code: other files listen to the same events by their plain number
 * (20101: CameraMovement and SceneTrigger OnConversationStart; 20120: CameraMovement
 * OnEndPlayDialogue). The rest have no number in the code and are numbered in 40001-40099; Lua
 * pushes and listens with these numbers.
 */
namespace IxneLix.Common.ClientEvents
{
    public enum GameEventID
    {
        E_AURORA_CONVERSATION_START = 20101,
        E_PlayDialogueEnd = 20120,

        E_StartLogin = 40001,
        E_EndLoading = 40002,
        E_PlayerNameUpdate = 40003,
        E_Character_Click = 40004,
        E_Game_MapMoveTo = 40005,

        E_Game_Start = 40010,
        E_Game_ShowChessBoard = 40011,
        E_Game_OpenGamePanel = 40012,
        E_Game_OpenGoalPanel = 40013,
        E_Game_ShowGamePanelGoal = 40014,
        E_Game_GoalPanelClosed = 40015,
        E_Game_RecoverGame = 40016,
        E_Game_RecoverConfirm_Select = 40017,
        E_Game_EnterWait = 40018,
        E_Game_LevelUseStep = 40019,
        E_Game_LevelAddSteps = 40020,
        E_Game_LevelUseBooster = 40021,
        E_Game_Try_Select_Booster = 40022,
        E_Game_LevelCollectGoal = 40023,
        E_Game_ReshuffleLevel = 40024,
        E_Game_Pause = 40025,
        E_Game_Resume = 40026,
        E_Game_StartSettlement = 40027,
        E_Game_Settlement = 40028,
        E_Game_Skip_Settlement = 40029,
        E_Game_Success = 40030,
        E_Game_FinishLevel = 40031,

        E_Task_Start = 40040,
        E_Task_Appear = 40041,
        E_Task_Completed = 40042,
        E_Task_Reward = 40043,
        E_Task_GotoTask = 40044,
        E_Task_SaveNewIcons = 40045,
        E_Task_ShowNewIcons = 40046,
        E_UIMain_UpdateStar = 40047,
        E_UIMain_UpdateMail = 40048,
    }
}
