/*
 * Argument positions of a chip count event (EventCount): the chip id, then whether it was added.
 */
namespace IxneLix.Common.ClientEvents
{
    public enum EUIEvent
    {
        Event0 = 0,
        Event1 = 1,
    }
}
