/*
 * The milestone table (config "milestones") by id.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
    public class PBMilestonesMgr : PBTableMgr<PBMilestonesMgr, int, PBMilestone>
    {
        protected override List<PBMilestone> LoadRows()
        {
            return AppFacade.Instance.gameConfigManager.GetXmlByName<PBMilestones>("milestones").milestones;
        }

        protected override int KeyOf(PBMilestone row)
        {
            return row.id;
        }

        /// <summary>
        /// The milestone after this one (next_milestone); null at the last one or for an unknown id.
        /// </summary>
        public PBMilestone GetNext(int id)
        {
            PBMilestone milestone;
            PBMilestone next = null;
            if (TryGetValue(id, out milestone) && milestone.next_milestone != 0)
            {
                TryGetValue(milestone.next_milestone, out next);
            }
            return next;
        }
    }
}
