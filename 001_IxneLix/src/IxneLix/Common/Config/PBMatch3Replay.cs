/*
 * A recorded match-3 play as the editor replays it: the level folder it was played from.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBMatch3Replay")]
    [ProtoContract()]
    public class PBMatch3Replay
    {
        [XmlAttribute("level_folder")]
        [ProtoMember(1)]
        public string level_folder
        {
            get { return _level_folder; }
            set { _level_folder = value; }
        }
        private string _level_folder;

        public override string ToString()
        {
            return string.Format("[PBMatch3Replay]{{level_folder:{0}}}", level_folder);
        }
    }
}
