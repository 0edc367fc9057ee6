/*
 * Holds a list of path element counts per chip type, built from the config data or, when recover
 * data exists, from its saved path_infos. Setup must run before GetCount or RemoveCount, because
 * Elements stays null until then.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public class PathInfos : PBDataHandler<List<IxneLix.Common.Config.PBPathElementInfo>>
    {
        public Dictionary<IxneLix.Common.Config.EChipType, List<int>> Elements;
        public PathInfos(List<IxneLix.Common.Config.PBPathElementInfo> data) : base(data)
        {

        }
        public void Setup()
        {
            Elements = new Dictionary<IxneLix.Common.Config.EChipType, List<int>>();
            var infoList = Data;
            var recoverData = GlobalProfileData.GetInstance().GetRecoverData();
            if(recoverData != null)
            {
                infoList = recoverData.path_infos;
            }
            for(int i = 0; i < infoList.Count; ++i)
            {
                // Dictionary.Add throws on a repeated chip_type; each list is a fresh copy, so
                // decrements do not change the source data.
                Elements.Add(infoList[i].chip_type, new List<int>(infoList[i].elements));
            }
        }

        public int GetCount(IxneLix.Common.Config.EChipType chipType, int index)
        {
            List<int> list;
            // An unknown chip type or an index past the end gives 0.
            if(Elements.TryGetValue(chipType, out list) && list.Count > index)
            {
                return list[index];
            }

            return 0;
        }

        public void RemoveCount(IxneLix.Common.Config.EChipType chipType, int index)
        {
            List<int> list;
            if(Elements.TryGetValue(chipType, out list) && list.Count > index)
            {
                // Counts stop at zero and never go negative.
                if(list[index] > 0)
                {
                    --list[index];
                }
            }
        }
    }
}
