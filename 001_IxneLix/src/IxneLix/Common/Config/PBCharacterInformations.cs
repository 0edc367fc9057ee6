/*
 * The CharacterInformations table.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Wraps the list of characters so one XML document or protobuf message carries the whole table
    /// under tag 1.
    /// </summary>
    [XmlType("PBCharacterInformations")]
    [ProtoContract()]
    public class PBCharacterInformations
    {
        /// <summary>
        /// Each entry is a characterInfos element directly under the root, with no wrapper element.
        /// </summary>
        [XmlElement("characterInfos")]
        [ProtoMember(1)]
        public List<PBCharacterInformation> characterInfos
        {
            get { return _characterInfos; }
            set { _characterInfos = value; }
        }
        /// <summary>
        /// Starts empty so a document without entries yields an empty list.
        /// </summary>
        private List<PBCharacterInformation> _characterInfos = new List<PBCharacterInformation>();

        public override string ToString()
        {
            return string.Format("[PBCharacterInformations]{{characterInfos:{0}}}", list2string(characterInfos));
        }

        /// <summary>
        /// Joins the entries' ToString output: ids 1 and 2 give "[[PBCharacterInformation]{id:1},
        /// [PBCharacterInformation]{id:2}]".
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            int n = list.Count;
            string[] a = new string[n];
            for (int i = 0; i < n; i++)
            {
                a[i] = string.Format("{0}", list[i]);
            }
            return "[" + string.Join(", ", a) + "]";
        }
    }
}
