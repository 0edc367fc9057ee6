/*
 * Editor state and tutorial editing events (60201-60299). The tutorial ones are pushed by the
 * element panels and handled under the CommonMatchEvent names, which share these numbers.
 */
namespace IxneLix.Common.ClientEvents
{
    public enum EClientEvent
    {
        EDITOR_STATE_CHANGE = 60201,
        eCE_Editor_Tutorial_RemoveStep = 60202,
        eCE_Editor_Tutorial_SortStep = 60203,
        eCE_Editor_Tutorial_RemoveCell = 60204,
        eCE_Editor_Tutorial_RemoveKiteFlyElement = 60205,
        EDelTutorialArrow = 60206,
    }
}
