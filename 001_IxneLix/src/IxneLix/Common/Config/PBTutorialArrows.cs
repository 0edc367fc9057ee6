/*
 * Describes one tutorial arrow: a scale, delay and angle, an x and y offset, an is_point_cell flag
 * with cell_x and cell_y, and a ui_obj with point_ui. Each property is protobuf field 1 to 10 in
 * declaration order and an XML attribute of the same name. The class holds both the cell fields
 * and the UI fields side by side and does not choose between them.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute("PBTutorialArrows")]
    [ProtoContract()]
    public class PBTutorialArrows
    {
        /// <summary>
        /// Has no initializer, unlike the others, but a float still starts at 0, so an arrow with
        /// no scale set has scale 0.
        /// </summary>
        private float _scale;

        [XmlAttributeAttribute("scale")]
        [ProtoMember(1)]
        public float scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        private float _delay = 0;

        [ProtoMember(2)]
        [XmlAttributeAttribute("delay")]
        public float delay
        {
            get { return _delay; }
            set { _delay = value; }
        }
        /// <summary>
        /// Stored as an int, so fractional angles cannot be kept; an XML value such as 45.5 fails
        /// to parse.
        /// </summary>
        private int _angle = 0;

        [XmlAttributeAttribute("angle")]
        [ProtoMember(3)]
        public int angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
        private float _offset_x = 0;

        [XmlAttributeAttribute("offset_x")]
        [ProtoMember(4)]
        public float offset_x
        {
            get { return _offset_x; }
            set { _offset_x = value; }
        }
        private float _offset_y = 0;

        [ProtoMember(5)]
        [XmlAttributeAttribute("offset_y")]
        public float offset_y
        {
            get { return _offset_y; }
            set { _offset_y = value; }
        }
        private bool _is_point_cell = false;

        [ProtoMember(6)]
        [XmlAttributeAttribute("is_point_cell")]
        public bool is_point_cell
        {
            get { return _is_point_cell; }
            set { _is_point_cell = value; }
        }
        private int _cell_x = 0;

        [XmlAttributeAttribute("cell_x")]
        [ProtoMember(7)]
        public int cell_x
        {
            get { return _cell_x; }
            set { _cell_x = value; }
        }
        private int _cell_y = 0;

        [ProtoMember(8)]
        [XmlAttributeAttribute("cell_y")]
        public int cell_y
        {
            get { return _cell_y; }
            set { _cell_y = value; }
        }
        private string _ui_obj;

        [XmlAttributeAttribute("ui_obj")]
        [ProtoMember(9)]
        public string ui_obj
        {
            get { return _ui_obj; }
            set { _ui_obj = value; }
        }
        /// <summary>
        /// Starts at the zero value of EpointUI; XmlSerializer writes and reads it by enum member
        /// name, not by number.
        /// </summary>
        private EpointUI _point_ui = 0;

        [XmlAttributeAttribute("point_ui")]
        [ProtoMember(10)]
        public EpointUI point_ui
        {
            get { return _point_ui; }
            set { _point_ui = value; }
        }

        public override string ToString()
        {
            return $"[PBTutorialArrows]{{scale:{scale}, delay:{delay}, angle:{angle}, offset_x:{offset_x}, offset_y:{offset_y}, is_point_cell:{is_point_cell}, cell_x:{cell_x}, cell_y:{cell_y}, ui_obj:{ui_obj}, point_ui:{point_ui}}}";
        }
    }
}
