/*
 * Editor statistics events (60501-60599). EditorLoadedLevelEnd is the event LevelData pushes as
 * ClientEventManager.EventType.LevelLoad once a level's board is read.
 */
namespace IxneLix.Common.ClientEvents
{
    public class GameClientEvent
    {
        public enum UIEvent
        {
            EditorLoadedLevelEnd = (int)ClientEventManager.EventType.LevelLoad,
            ChangeEventCount = 60501,
        }
    }
}
