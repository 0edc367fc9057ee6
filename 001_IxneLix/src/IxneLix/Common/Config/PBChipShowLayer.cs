/*
 * One entry of chips_show: a chip id. The table lists chips from the top drawing layer down, and
 * PBChipsManager turns each entry's position into the chip's show layer.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBChipShowLayer")]
    [ProtoContract()]
    public class PBChipShowLayer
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
            return string.Format("[PBChipShowLayer]{{chip_id:{0}}}", chip_id);
        }
    }
}
