/*
 * The editor's small enums and delegates. ECellwallDir numbers the four sides of a cell as the wall
 * code indexes them (top 0, right 1, bottom 2, left 3); GUIShowLayer names the canvas a panel goes
 * under (EditorUIMgr's Canvas0..Canvas2).
 */
namespace MatchGame.MatchEditor
{
    public enum EditorStateType
    {
        normal,
        unlock,
        choose_cell,
    }

    public enum GUIShowLayer
    {
        Canvas0,
        Canvas1,
        Canvas2,
    }

    /// <summary>
    /// What the level checks were run for; the tip panel hands it back with its confirm event.
    /// </summary>
    public enum ESaveType
    {
        ESave_Run,
    }

    public enum ETutorialStepSelectType
    {
        cell,
        kitefly_start,
        kitefly_target,
        tutorial_step,
        arrow,
    }

    public enum EPortalType
    {
        In,
        Out,
    }

    public enum ECellwallDir
    {
        top = 0,
        right = 1,
        bottom = 2,
        left = 3,
    }

    public enum eCameraController
    {
        left,
        right,
        center,
    }

    public enum eRulerPos
    {
        Left,
        Top,
    }

    public delegate void DelegateOnBrushChange(EditorBrush oldBrush, EditorBrush newBrush);

    public delegate void DelegateOnChanceChange(uint chipId, uint chance);
}
