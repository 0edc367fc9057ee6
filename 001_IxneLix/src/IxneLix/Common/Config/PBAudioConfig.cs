/*
 * One sound (audio config, by id): the clip name, its delay and end time in seconds, how often it loops
 * (0 = forever) and its volume (0 = unchanged).
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Each value is an attribute of one XML element and a numbered protobuf field, tags 1 to 6.
    /// The setters store what they are given with no range check, so a negative delay or loop is
    /// kept as is.
    /// </summary>
    [XmlType("PBAudioConfig")]
    [ProtoContract()]
    public class PBAudioConfig
    {
        [XmlAttribute("id")]
        [ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _id;
        [XmlAttribute("name")]
        [ProtoMember(2)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _name;
        [XmlAttribute("delay")]
        [ProtoMember(3)]
        public float delay
        {
            get { return _delay; }
            set { _delay = value; }
        }
        private float _delay;
        [XmlAttribute("end")]
        [ProtoMember(4)]
        public float end
        {
            get { return _end; }
            set { _end = value; }
        }
        private float _end;
        [XmlAttribute("loop")]
        [ProtoMember(5)]
        public int loop
        {
            get { return _loop; }
            set { _loop = value; }
        }
        private int _loop;
        [XmlAttribute("volume")]
        [ProtoMember(6)]
        public float volume
        {
            get { return _volume; }
            set { _volume = value; }
        }
        private float _volume;

        /// <summary>
        /// Suppose id is 3, name is "hit", delay is 0.5 and the rest are zero. This returns
        /// "[PBAudioConfig]{id:3, name:hit, delay:0.5, end:0, loop:0, volume:0}", with floats
        /// written in the current culture. The doubled braces print single ones, and a null name
        /// prints as nothing.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBAudioConfig]{{id:{0}, name:{1}, delay:{2}, end:{3}, loop:{4}, volume:{5}}}", id, name, delay, end, loop, volume);
        }
    }
}
