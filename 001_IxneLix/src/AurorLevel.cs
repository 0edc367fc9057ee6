/*
 * Describes editor levels as records with a title, description, creator and modifier names and
 * times, a lock flag, a hash string, an id and an order, plus an attached PBLevelSetting object
 * held through a getter and setter; AurorFolder groups a list of such levels under a name and
 * directory.
 */
using System.Collections.Generic;

using IxneLix.Common.Config;
public class AurorLevelManager
{
    public class AurorLevel
    {
        public string Title { get; set; }
        public string Desc { get; set; }
        public string Creator { get; set; }
        public uint CreateTime { get; set; }
        public string Modifier { get; set; }
        public uint ModifyTime { get; set; }
        public string Lock { get; set; }//1 lock, 0 not lock
        public string Md5 { get; set; }
        public string LevelId { get; set; }//id
        public int Order { get; set; }

        private PBLevelSetting _levelSetting;
        public PBLevelSetting GetLevelSetting()
        {
            return _levelSetting;
        }
        public void SetLevelSetting(PBLevelSetting level)
        {
            _levelSetting = level;
        }

        /// <summary>
        /// Only Title and Desc count as modify info, and CopyModifyInfo copies exactly those two
        /// fields, so after a copy this returns false.
        /// </summary>
        public bool HasModifyInfo(AurorLevel level)
        {
            return Title != level.Title || Desc != level.Desc;
        }
        public void CopyModifyInfo(AurorLevel level)
        {
            Title = level.Title;
            Desc = level.Desc;
        }
    }
    public class AurorFolder
    {
        public string Name { get; set; }
        public string Dir { get; set; }
        public List<AurorLevel> LevelList { get; set; }
    }   
}
