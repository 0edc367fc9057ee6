/*
 * Holds a flat set of game-wide integer settings plus a list of strings, readable from XML and
 * from protobuf by the listed tags. Each scalar is an XML attribute, and each MultiLanguages entry
 * is a repeated element. ToString turns the list into bracketed, comma-separated text and places
 * it in one summary line with the other values.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBConst"), ProtoContract]
    public class PBConst
    {
        private int _HPRecover = default(int);
        [XmlAttribute("HPRecover"), ProtoMember(1)]
        public int HPRecover
        {
            get { return _HPRecover; }
            set { _HPRecover = value; }
        }

        private int _Prop1Unlock = default(int);
        [XmlAttribute("Prop1Unlock"), ProtoMember(2)]
        public int Prop1Unlock
        {
            get { return _Prop1Unlock; }
            set { _Prop1Unlock = value; }
        }

        private int _Prop2Unlock = default(int);
        [XmlAttribute("Prop2Unlock"), ProtoMember(3)]
        public int Prop2Unlock
        {
            get { return _Prop2Unlock; }
            set { _Prop2Unlock = value; }
        }

        private int _Prop3Unlock = default(int);
        [XmlAttribute("Prop3Unlock"), ProtoMember(4)]
        public int Prop3Unlock
        {
            get { return _Prop3Unlock; }
            set { _Prop3Unlock = value; }
        }

        private int _Prop4Unlock = default(int);
        [XmlAttribute("Prop4Unlock"), ProtoMember(5)]
        public int Prop4Unlock
        {
            get { return _Prop4Unlock; }
            set { _Prop4Unlock = value; }
        }

        private int _Prop5Unlock = default(int);
        [XmlAttribute("Prop5Unlock"), ProtoMember(6)]
        public int Prop5Unlock
        {
            get { return _Prop5Unlock; }
            set { _Prop5Unlock = value; }
        }

        private int _Prop6Unlock = default(int);
        [XmlAttribute("Prop6Unlock"), ProtoMember(7)]
        public int Prop6Unlock
        {
            get { return _Prop6Unlock; }
            set { _Prop6Unlock = value; }
        }

        private int _BornScene = default(int);
        [XmlAttribute("BornScene"), ProtoMember(8)]
        public int BornScene
        {
            get { return _BornScene; }
            set { _BornScene = value; }
        }

        /// <summary>
        /// Starts as an empty list, so a fresh instance, or input with no MultiLanguages elements,
        /// has Count 0; the setter accepts null, after which ToString fails on Count.
        /// </summary>
        private List<string> _MultiLanguages = new List<string>();
        [XmlElement("MultiLanguages"), ProtoMember(10)]
        public List<string> MultiLanguages
        {
            get { return _MultiLanguages; }
            set { _MultiLanguages = value; }
        }

        /// <summary>
        /// Takes protobuf tag 11; the tags go from 8 to 10, and no member of this class uses tag 9.
        /// </summary>
        private int _LastMilestone = default(int);
        [XmlAttribute("LastMilestone"), ProtoMember(11)]
        public int LastMilestone
        {
            get { return _LastMilestone; }
            set { _LastMilestone = value; }
        }

        /// <summary>
        /// Builds each list entry with string.Format, which prints a null entry as empty text, then
        /// joins the entries: "en" and "fr" give MultiLanguages:[en, fr], and an empty list gives
        /// MultiLanguages:[].
        /// </summary>
        public override string ToString()
        {
            int myMultiLanguagesLength = MultiLanguages.Count;
            string[] mItems = new string[myMultiLanguagesLength];
            for (int i = 0; i < myMultiLanguagesLength; i++)
            {
                mItems[i] = string.Format("{0}", MultiLanguages[i]);
            }
            // Placeholder 8 receives the joined list text; doubled braces print as literal braces.
            return string.Format("[PBConst]{{HPRecover:{0}, Prop1Unlock:{1}, Prop2Unlock:{2}, Prop3Unlock:{3}, Prop4Unlock:{4}, Prop5Unlock:{5}, Prop6Unlock:{6}, BornScene:{7}, MultiLanguages:{8}, LastMilestone:{9}}}", HPRecover, Prop1Unlock, Prop2Unlock, Prop3Unlock, Prop4Unlock, Prop5Unlock, Prop6Unlock, BornScene, "[" + string.Join(", ", mItems) + "]", LastMilestone);
        }
    }
}
