/*
 * Editor level data events pushed by EditorLevelDataMgr (60401-60499).
 */
namespace IxneLix.Common.ClientEvents
{
    public enum EventName
    {
        EditorCreateLevel = 60401,
        EditorPlaceChip = 60402,
        EditorCameraReset = 60403,
    }
}
