/*
 * The tutorial step panel's names for the editor's tutorial events. Each is the EClientEvent that
 * carries the same arguments: a removed cell (index, cell), kite element (index) or arrow (arrow),
 * a removed step (step index), and an edited step index (sort the steps).
 */
namespace IxneLix.Common.ClientEvents
{
    public enum CommonMatchEvent
    {
        REFRESH_TEXT_STEP_DELETE_CELL = (int)EClientEvent.eCE_Editor_Tutorial_RemoveCell,
        REFRESH_TEXT_STEP_DELETE_KITE = (int)EClientEvent.eCE_Editor_Tutorial_RemoveKiteFlyElement,
        REFRESH_TEXT_STEP_DELETE_ARROW = (int)EClientEvent.EDelTutorialArrow,
        REFRESH_TEXT_STEP_DELETE_STEPS = (int)EClientEvent.eCE_Editor_Tutorial_RemoveStep,
        TUTORIAL_CHECK_STEP_INDEX = (int)EClientEvent.eCE_Editor_Tutorial_SortStep,
    }
}
