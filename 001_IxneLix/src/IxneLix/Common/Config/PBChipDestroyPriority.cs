/*
 * One entry of chips_destroy: a chip id. The entry's position in the table is the chip's destroy
 * priority (first is 1).
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBChipDestroyPriority")]
    [ProtoContract()]
    public class PBChipDestroyPriority
    {
        [XmlAttribute("chip_id")]
        [ProtoMember(1)]
        public uint chip_id
        {
            get { return _chip_id; }
            set { _chip_id = value; }
        }
        private uint _chip_id;

        public override string ToString()
        {
            return string.Format("[PBChipDestroyPriority]{{chip_id:{0}}}", chip_id);
        }
    }
}
