/*
 * Editor feature panel events (60301-60399). RefreshLevelData is the event EditorLevelDataMgr pushes
 * as EventName.EditorCreateLevel each time a level becomes the current one (new, loaded or saved).
 * OnPanelEditorInit (the panel takes the level's init-falling flag) is the event LevelData pushes as
 * ClientEventManager.EventType.LevelLoad once a level's board is read.
 */
namespace IxneLix.Common.ClientEvents
{
    public enum ECEvents
    {
        RefreshLevelData = (int)EventName.EditorCreateLevel,
        OnPanelEditorReset = 60301,
        OnPanelEditorInit = (int)ClientEventManager.EventType.LevelLoad,
    }
}
