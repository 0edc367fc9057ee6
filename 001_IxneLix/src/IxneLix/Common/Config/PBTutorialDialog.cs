/*
 * Describes one tutorial dialog: a duration, a texture and a picture with x and y scale, a
 * position, text with a width, a small_arrow flag, and an avatar with its own scale and position.
 * Every property maps to an XML attribute of the same name and to a protobuf field. The protobuf
 * numbers are out of declaration order and leave gaps, so each property's tag, not its place in
 * the class, fixes its wire identity.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    [XmlTypeAttribute("PBTutorialDialog")]
    public class PBTutorialDialog
    {
        private float _duration = 0;

        [XmlAttributeAttribute("duration")]
        [ProtoMember(1)]
        public float duration
        {
            get { return _duration; }
            set { _duration = value; }
        }
        private string _texture;

        [XmlAttributeAttribute("texture")]
        [ProtoMember(2)]
        public string texture
        {
            get { return _texture; }
            set { _texture = value; }
        }
        /// <summary>
        /// Tag 18, the highest here, though declared third; the scale_x and scale_y that follow are
        /// 16 and 17.
        /// </summary>
        private string _picture;

        [XmlAttributeAttribute("picture")]
        [ProtoMember(18)]
        public string picture
        {
            get { return _picture; }
            set { _picture = value; }
        }
        /// <summary>
        /// Both scales start at 0 rather than 1, so a dialog loaded without scale_x or scale_y
        /// keeps them at 0.
        /// </summary>
        private float _scale_x = 0;

        [XmlAttributeAttribute("scale_x")]
        [ProtoMember(16)]
        public float scale_x
        {
            get { return _scale_x; }
            set { _scale_x = value; }
        }
        private float _scale_y = 0;

        [XmlAttributeAttribute("scale_y")]
        [ProtoMember(17)]
        public float scale_y
        {
            get { return _scale_y; }
            set { _scale_y = value; }
        }
        /// <summary>
        /// x and y are ints, so XML values with a fractional part fail to parse. Tags 5, 6, 8 and 9
        /// are not used by any property of this class.
        /// </summary>
        private int _x = 0;

        [ProtoMember(3)]
        [XmlAttributeAttribute("x")]
        public int x
        {
            get { return _x; }
            set { _x = value; }
        }
        private int _y = 0;

        [ProtoMember(4)]
        [XmlAttributeAttribute("y")]
        public int y
        {
            get { return _y; }
            set { _y = value; }
        }
        private string _text;

        [XmlAttributeAttribute("text")]
        [ProtoMember(7)]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
        private int _text_width = 0;

        [XmlAttributeAttribute("text_width")]
        [ProtoMember(10)]
        public int text_width
        {
            get { return _text_width; }
            set { _text_width = value; }
        }
        private bool _small_arrow = false;

        [ProtoMember(11)]
        [XmlAttributeAttribute("small_arrow")]
        public bool small_arrow
        {
            get { return _small_arrow; }
            set { _small_arrow = value; }
        }
        private string _avatar;

        [ProtoMember(12)]
        [XmlAttributeAttribute("avatar")]
        public string avatar
        {
            get { return _avatar; }
            set { _avatar = value; }
        }
        /// <summary>
        /// avatar_scale, avatar_x and avatar_y are separate from the dialog's own scale and
        /// position. avatar_scale also starts at 0 when not supplied.
        /// </summary>
        private float _avatar_scale = 0;

        [ProtoMember(13)]
        [XmlAttributeAttribute("avatar_scale")]
        public float avatar_scale
        {
            get { return _avatar_scale; }
            set { _avatar_scale = value; }
        }
        private int _avatar_x = 0;

        [ProtoMember(14)]
        [XmlAttributeAttribute("avatar_x")]
        public int avatar_x
        {
            get { return _avatar_x; }
            set { _avatar_x = value; }
        }
        private int _avatar_y = 0;

        [ProtoMember(15)]
        [XmlAttributeAttribute("avatar_y")]
        public int avatar_y
        {
            get { return _avatar_y; }
            set { _avatar_y = value; }
        }

        public override string ToString()
        {
            return $"[PBTutorialDialog]{{duration:{duration}, texture:{texture}, picture:{picture}, scale_x:{scale_x}, scale_y:{scale_y}, x:{x}, y:{y}, text:{text}, text_width:{text_width}, small_arrow:{small_arrow}, avatar:{avatar}, avatar_scale:{avatar_scale}, avatar_x:{avatar_x}, avatar_y:{avatar_y}}}";
        }
    }
}
