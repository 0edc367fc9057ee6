/*
 * One character's information (CharacterInformations), by id.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Holds only an id, read from the XML attribute id or protobuf tag 1; an absent id reads 0.
    /// </summary>
    [XmlType("PBCharacterInformation")]
    [ProtoContract()]
    public class PBCharacterInformation
    {
        [XmlAttribute("id")]
        [ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _id;

        /// <summary>
        /// Id 7 prints "[PBCharacterInformation]{id:7}"; the doubled braces in the format give the
        /// literal braces.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBCharacterInformation]{{id:{0}}}", id);
        }
    }
}
