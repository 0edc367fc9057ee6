/*
 * Holds the descriptive header of a level: its title, type, description, creator and modifier with
 * their times, lock and Md5 strings, id, order, a sync flag and per-chip counts. It is a data
 * contract for both XmlSerializer and protobuf-net. Each scalar maps to an XML attribute and to a
 * fixed protobuf field number from 1 to 12. chips_cnt, field 13, is the only list and the only XML
 * element. ToString lists every field for debugging.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBLevelDescription")]
    [ProtoContract()]
    public class PBLevelDescription
    {
        [XmlAttribute("Title")]
        [ProtoMember(1)]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        private string _Title;
        [XmlAttribute("LevelType")]
        [ProtoMember(2)]
        public ELevelType LevelType
        {
            get { return _LevelType; }
            set { _LevelType = value; }
        }
        private ELevelType _LevelType;
        [XmlAttribute("Desc")]
        [ProtoMember(3)]
        public string Desc
        {
            get { return _Desc; }
            set { _Desc = value; }
        }
        private string _Desc;
        [XmlAttribute("Creator")]
        [ProtoMember(4)]
        public string Creator
        {
            get { return _Creator; }
            set { _Creator = value; }
        }
        private string _Creator;
        /// <summary>
        /// CreateTime and ModifyTime are unsigned 32-bit values with no unit set here, and nothing
        /// in this class updates them when other fields change.
        /// </summary>
        [XmlAttribute("CreateTime")]
        [ProtoMember(5)]
        public uint CreateTime
        {
            get { return _CreateTime; }
            set { _CreateTime = value; }
        }
        private uint _CreateTime;
        [XmlAttribute("Modifier")]
        [ProtoMember(6)]
        public string Modifier
        {
            get { return _Modifier; }
            set { _Modifier = value; }
        }
        private string _Modifier;
        [XmlAttribute("ModifyTime")]
        [ProtoMember(7)]
        public uint ModifyTime
        {
            get { return _ModifyTime; }
            set { _ModifyTime = value; }
        }
        private uint _ModifyTime;
        [XmlAttribute("Lock")]
        [ProtoMember(8)]
        public string Lock
        {
            get { return _Lock; }
            set { _Lock = value; }
        }
        private string _Lock;
        /// <summary>
        /// Stored and copied as plain text; nothing in this class computes it or checks it against
        /// the level content.
        /// </summary>
        [XmlAttribute("Md5")]
        [ProtoMember(9)]
        public string Md5
        {
            get { return _Md5; }
            set { _Md5 = value; }
        }
        private string _Md5;
        [XmlAttribute("LevelId")]
        [ProtoMember(10)]
        public string LevelId
        {
            get { return _LevelId; }
            set { _LevelId = value; }
        }
        private string _LevelId;
        /// <summary>
        /// Order is signed, unlike the unsigned counters in the other config classes, so negative
        /// values survive a round trip.
        /// </summary>
        [XmlAttribute("Order")]
        [ProtoMember(11)]
        public int Order
        {
            get { return _Order; }
            set { _Order = value; }
        }
        private int _Order;
        /// <summary>
        /// 相邻层通关需要同步
        /// </summary>
        [XmlAttribute("sync_tag")]
        [ProtoMember(12)]
        public bool sync_tag
        {
            get { return _sync_tag; }
            set { _sync_tag = value; }
        }
        /// <summary>
        /// XmlSerializer writes this bool attribute as true or false, and it stays false when the
        /// attribute is absent.
        /// </summary>
        private bool _sync_tag;
        /// <summary>
        /// 规定 chips_cnt > 0 可以刷出的棋子
        /// </summary>
        [XmlElement("chips_cnt")]
        [ProtoMember(13)]
        public List<PBChipCnt> chips_cnt
        {
            get { return _chips_cnt; }
            set { _chips_cnt = value; }
        }
        /// <summary>
        /// Starts empty; each PBChipCnt entry is written as a separate chips_cnt element through
        /// its own contract.
        /// </summary>
        private List<PBChipCnt> _chips_cnt = new List<PBChipCnt>();


        public override string ToString()
        {
            // Prints all thirteen fields in protobuf field order; null strings appear as empty
            // text and chips_cnt goes through list2string.
            return string.Format("[PBLevelDescription]{{Title:{0}, LevelType:{1}, Desc:{2}, Creator:{3}, CreateTime:{4}, Modifier:{5}, ModifyTime:{6}, Lock:{7}, Md5:{8}, LevelId:{9}, Order:{10}, sync_tag:{11}, chips_cnt:{12}}}", Title, LevelType, Desc, Creator, CreateTime, Modifier, ModifyTime, Lock, Md5, LevelId, Order, sync_tag, list2string(chips_cnt));
        }

        /// <summary>
        /// Same join as the other config classes: "[]" for an empty list, otherwise items separated
        /// by a comma and a space.
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            int n = list.Count;
            string[] a = new string[n];
            for (int i = 0; i < n; i++) {
                a[i] = string.Format("{0}", list[i]);
            }
            return "[" + string.Join(", ", a) + "]";
        }
    }
}
