/*
 * Wraps the list of PBScene entries, with one scenes XML element or protobuf tag 1 record per
 * scene, and prints them as a bracketed list.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBScenes"), ProtoContract]
    public class PBScenes
    {
        private List<PBScene> _scenes = new List<PBScene>();
        [XmlElement("scenes"), ProtoMember(1)]
        public List<PBScene> scenes
        {
            get { return _scenes; }
            set { _scenes = value; }
        }

        /// <summary>
        /// Each scene contributes its full PBScene.ToString text, so the output grows with every
        /// scene's lists; an empty list gives scenes:[].
        /// </summary>
        public override string ToString()
        {
            int myScenesLength = scenes.Count;
            string[] sItems = new string[myScenesLength];
            for (int i = 0; i < myScenesLength; i++)
            {
                sItems[i] = string.Format("{0}", scenes[i]);
            }
            return string.Format("[PBScenes]{{scenes:{0}}}", "[" + string.Join(", ", sItems) + "]");
        }
    }
}
