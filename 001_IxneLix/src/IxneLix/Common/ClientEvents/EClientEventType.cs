/*
 * TOUCH_POINT and EXIT_POINT are the numbers MagicPoint pushes (500013, 500014) for the magic-time
 * panel. OnChangeFieldSide is the editor's "cell added" event: EditorOpLeftPanel pushes
 * UI_EDITOR_ADD_CELL with (x, y, gravity side), the arguments ContentGridPanel reads for it.
 */
namespace IxneLix.Common.ClientEvents
{
    public enum EClientEventType
    {
        TOUCH_POINT = 500013,
        EXIT_POINT = 500014,
        OnChangeFieldSide = (int)ClientEventType.UI_EDITOR_ADD_CELL,
    }
}
