/*
 * The audio config table (config "audio_configs") by id.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
    public class PBAudioConfigsMgr : PBTableMgr<PBAudioConfigsMgr, int, PBAudioConfig>
    {
        /// <summary>
        /// Fetches the parsed "audio_configs" document from the game config manager and returns its
        /// audio_configs list as this table's rows.
        /// </summary>
        protected override List<PBAudioConfig> LoadRows()
        {
            return AppFacade.Instance.gameConfigManager.GetXmlByName<PBAudioConfigs>("audio_configs").audio_configs;
        }

        /// <summary>
        /// Rows are keyed by their id field.
        /// </summary>
        protected override int KeyOf(PBAudioConfig row)
        {
            return row.id;
        }
    }
}
