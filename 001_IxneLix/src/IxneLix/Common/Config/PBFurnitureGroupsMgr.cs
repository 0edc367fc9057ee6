/*
 * The furniture group table (config "furniture_groups") by id.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Builds its lookup from the furniture_groups config through the two overrides below: LoadRows
    /// supplies the rows and KeyOf picks each row's id as the key.
    /// </summary>
    public class PBFurnitureGroupsMgr : PBTableMgr<PBFurnitureGroupsMgr, int, PBFurnitureGroup>
    {
        protected override List<PBFurnitureGroup> LoadRows()
        {
            return AppFacade.Instance.gameConfigManager.GetXmlByName<PBFurnitureGroups>("furniture_groups").groups;
        }

        protected override int KeyOf(PBFurnitureGroup row)
        {
            return row.id;
        }
    }
}
