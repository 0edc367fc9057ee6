/*
 * Holds a start point and a target point as four integers: start_x, start_y, target_x and
 * target_y. Each starts at 0, so an unset object has start and target at the same point. They map
 * to protobuf fields 1 to 4 and to XML attributes of the same names, and ToString prints all four
 * on one line.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute("PBTutorialKiteFly")]
    [ProtoContract()]
    public class PBTutorialKiteFly
    {
        private int _start_x = 0;

        [ProtoMember(1)]
        [XmlAttributeAttribute("start_x")]
        public int start_x
        {
            get { return _start_x; }
            set { _start_x = value; }
        }
        private int _start_y = 0;

        [XmlAttributeAttribute("start_y")]
        [ProtoMember(2)]
        public int start_y
        {
            get { return _start_y; }
            set { _start_y = value; }
        }
        private int _target_x = 0;

        [ProtoMember(3)]
        [XmlAttributeAttribute("target_x")]
        public int target_x
        {
            get { return _target_x; }
            set { _target_x = value; }
        }
        private int _target_y = 0;

        [ProtoMember(4)]
        [XmlAttributeAttribute("target_y")]
        public int target_y
        {
            get { return _target_y; }
            set { _target_y = value; }
        }

        public override string ToString()
        {
            return $"[PBTutorialKiteFly]{{start_x:{start_x}, start_y:{start_y}, target_x:{target_x}, target_y:{target_y}}}";
        }
    }
}
