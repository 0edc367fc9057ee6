/*
 * Holds one entry made of a frame count, an EMatch3RecordType, two x/y pairs and a chip id,
 * readable and writable by both XmlSerializer and protobuf-net. Every coordinate and id is
 * unsigned, so none can be negative, and which of them a given record type uses is not decided
 * here.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBMatch3Record")]
    [ProtoContract()]
    public class PBMatch3Record
    {
        [XmlAttribute("frame_count")]
        [ProtoMember(1)]
        public uint frame_count
        {
            get { return _frame_count; }
            set { _frame_count = value; }
        }
        private uint _frame_count;
        [XmlAttribute("record_type")]
        [ProtoMember(2)]
        public EMatch3RecordType record_type
        {
            get { return _record_type; }
            set { _record_type = value; }
        }
        private EMatch3RecordType _record_type;
        /// <summary>
        /// 坐标
        /// </summary>
        [XmlAttribute("x0")]
        [ProtoMember(3)]
        public uint x0
        {
            get { return _x0; }
            set { _x0 = value; }
        }
        /// <summary>
        /// x0/y0 and x1/y1 form two points; an entry that uses only one point still carries the
        /// other, left at 0 by default.
        /// </summary>
        private uint _x0;
        /// <summary>
        /// 坐标
        /// </summary>
        [XmlAttribute("y0")]
        [ProtoMember(4)]
        public uint y0
        {
            get { return _y0; }
            set { _y0 = value; }
        }
        private uint _y0;
        /// <summary>
        /// 坐标
        /// </summary>
        [XmlAttribute("x1")]
        [ProtoMember(5)]
        public uint x1
        {
            get { return _x1; }
            set { _x1 = value; }
        }
        private uint _x1;
        /// <summary>
        /// 坐标
        /// </summary>
        [XmlAttribute("y1")]
        [ProtoMember(6)]
        public uint y1
        {
            get { return _y1; }
            set { _y1 = value; }
        }
        private uint _y1;
        [XmlAttribute("chip_id")]
        [ProtoMember(7)]
        public uint chip_id
        {
            get { return _chip_id; }
            set { _chip_id = value; }
        }
        private uint _chip_id;


        public override string ToString()
        {
            // Prints all seven fields, for example [PBMatch3Record]{frame_count:12, record_type:T,
            // x0:1, y0:2, x1:1, y1:3, chip_id:4}, where T is the enum name.
            return string.Format("[PBMatch3Record]{{frame_count:{0}, record_type:{1}, x0:{2}, y0:{3}, x1:{4}, y1:{5}, chip_id:{6}}}", frame_count, record_type, x0, y0, x1, y1, chip_id);
        }
    }
}
