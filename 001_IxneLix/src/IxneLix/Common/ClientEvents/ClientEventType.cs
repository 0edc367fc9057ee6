/*
 * Editor panel events (60101-60199). UI_LEVEL_DATA_LOAD_END is the event LevelData pushes as
 * ClientEventManager.EventType.LevelLoad, with the loaded board as argument 0.
 * EDITOR_TOPNAV_BUTTONS_STATE_CHANGE (the mask panel shows the locked or choose-cell overlay) is the
 * event EditorStateMgr pushes as EClientEvent.EDITOR_STATE_CHANGE on each editor state change.
 * OpenLevelPanel (argument 0: a folder key the level list selects) is for the level server to push.
 */
namespace IxneLix.Common.ClientEvents
{
    public enum ClientEventType
    {
        UI_LEVEL_DATA_LOAD_END = (int)ClientEventManager.EventType.LevelLoad,
        BEFORE_DELETE_LEVEL = 60101,
        EDITOR_TOPNAV_BUTTONS_STATE_CHANGE = (int)EClientEvent.EDITOR_STATE_CHANGE,
        OpenLevelPanel = 60103,
        UI_EDITOR_ADD_CELL = 60104,
        UI_EDITOR_RESET_BOARD = 60105,
    }
}
