/*
 * One furniture shown in a room's preview: the room, the furniture prefab and the delay in seconds
 * before it appears.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// A row of the Furnitures_preview table, tied to a room by room_id. Several rows may share a
    /// room, and nothing in this class makes room_id unique.
    /// </summary>
    [XmlType("PBFurniture_preview")]
    [ProtoContract()]
    public class PBFurniture_preview
    {
        [XmlAttribute("room_id")]
        [ProtoMember(1)]
        public int room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        private int _room_id;
        /// <summary>
        /// The XML attribute name furniture_perfeb_id must match the data exactly, since
        /// XmlSerializer matches names literally.
        /// </summary>
        [XmlAttribute("furniture_perfeb_id")]
        [ProtoMember(2)]
        public string furniture_perfeb_id
        {
            get { return _furniture_perfeb_id; }
            set { _furniture_perfeb_id = value; }
        }
        private string _furniture_perfeb_id;
        /// <summary>
        /// XmlSerializer reads the float culture-invariantly, so the data must use a dot as the
        /// decimal separator, for example "0.5" for half a second.
        /// </summary>
        [XmlAttribute("furniture_delay")]
        [ProtoMember(3)]
        public float furniture_delay
        {
            get { return _furniture_delay; }
            set { _furniture_delay = value; }
        }
        private float _furniture_delay;

        public override string ToString()
        {
            return string.Format("[PBFurniture_preview]{{room_id:{0}, furniture_perfeb_id:{1}, furniture_delay:{2}}}", room_id, furniture_perfeb_id, furniture_delay);
        }
    }
}
