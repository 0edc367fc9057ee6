/*
 * The furniture table (config "furnitures") by id.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Same pattern as PBFurnitureGroupsMgr: rows come from the furnitures config through LoadRows
    /// and are keyed by their id through KeyOf.
    /// </summary>
    public class PBFurnituresMgr : PBTableMgr<PBFurnituresMgr, int, PBFurniture>
    {
        protected override List<PBFurniture> LoadRows()
        {
            return AppFacade.Instance.gameConfigManager.GetXmlByName<PBFurnitures>("furnitures").furnitures;
        }

        protected override int KeyOf(PBFurniture row)
        {
            return row.id;
        }
    }
}
