/*
 * The editor's configuration (editor_config): the chip palette and the level backgrounds.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Root of editor_config, holding two independent lists. XmlElement on a list makes each item a
    /// sibling element named chips or backgrounds directly under the root, with no wrapper element.
    /// </summary>
    [XmlType("PBEditorConfig")]
    [ProtoContract()]
    public class PBEditorConfig
    {
        [XmlElement("chips")]
        [ProtoMember(1)]
        public List<PBEditorChip> chips
        {
            get { return _chips; }
            set { _chips = value; }
        }
        private List<PBEditorChip> _chips = new List<PBEditorChip>();
        [XmlElement("backgrounds")]
        [ProtoMember(2)]
        public List<PBLevelBackground> backgrounds
        {
            get { return _backgrounds; }
            set { _backgrounds = value; }
        }
        /// <summary>
        /// Like chips, starts empty, so an editor_config with no backgrounds entries still gives an
        /// empty list, not null.
        /// </summary>
        private List<PBLevelBackground> _backgrounds = new List<PBLevelBackground>();

        public override string ToString()
        {
            return string.Format("[PBEditorConfig]{{chips:{0}, backgrounds:{1}}}", list2string(chips), list2string(backgrounds));
        }

        /// <summary>
        /// Used by ToString for both lists. Items are formatted one by one through their own
        /// ToString and joined with commas.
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
