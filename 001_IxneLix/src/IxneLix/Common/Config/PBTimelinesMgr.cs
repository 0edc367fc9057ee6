/*
 * The timeline table (config "timelines") by id.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Keyed by the row's string id. PBTableMgr calls LoadRows at most once, on the first lookup,
    /// and iterates its result, so the result must not be null.
    /// </summary>
    public class PBTimelinesMgr : PBTableMgr<PBTimelinesMgr, string, PBTimeline>
    {
        protected override List<PBTimeline> LoadRows()
        {
            // The timelines list from the "timelines" XML becomes the manager's rows, in load
            // order.
            return AppFacade.Instance.gameConfigManager.GetXmlByName<PBTimelines>("timelines").timelines;
        }

        protected override string KeyOf(PBTimeline row)
        {
            return row.id;
        }
    }
}
