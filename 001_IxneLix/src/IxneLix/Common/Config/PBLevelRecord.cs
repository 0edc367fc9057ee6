/*
 * Carries a level id, a level number and a list of unsigned seed values under protobuf tags 1–3,
 * with no XML mapping attributes on any member. It has the same members and tags as PBLevelReplay,
 * so protobuf bytes written from one type read into the other field for field.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [ProtoContract]
    public class PBLevelRecord
    {
        private uint _level_id = default(uint);
        [ProtoMember(1)]
        public uint level_id
        {
            get { return _level_id; }
            set { _level_id = value; }
        }

        private uint _level_no = default(uint);
        [ProtoMember(2)]
        public uint level_no
        {
            get { return _level_no; }
            set { _level_no = value; }
        }

        private List<uint> _used_seed = new List<uint>();
        [ProtoMember(3)]
        public List<uint> used_seed
        {
            get { return _used_seed; }
            set { _used_seed = value; }
        }

        public override string ToString()
        {
            return string.Format("[PBLevelRecord]{{level_id:{0}, level_no:{1}, used_seed:{2}}}", level_id, level_no, list2string(used_seed));
        }

        /// <summary>
        /// Takes the non-generic IList so any list fits; each element is boxed and formatted, so
        /// seeds 3 and 7 give [3, 7].
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            int count = list.Count;
            string[] items = new string[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = string.Format("{0}", list[i]);
            }
            return "[" + string.Join(", ", items) + "]";
        }
    }
}
