/*
 * The map table (config "maps") by id.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Loads the maps config through LoadRows and keys each PBMap row by its id through KeyOf.
    /// </summary>
    public class PBMapsMgr : PBTableMgr<PBMapsMgr, int, PBMap>
    {
        protected override List<PBMap> LoadRows()
        {
            return AppFacade.Instance.gameConfigManager.GetXmlByName<PBMaps>("maps").maps;
        }

        protected override int KeyOf(PBMap row)
        {
            return row.id;
        }
    }
}
