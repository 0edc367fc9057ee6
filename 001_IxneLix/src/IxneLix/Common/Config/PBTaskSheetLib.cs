/*
 * Collects PBTaskSheet entries into four separate lists as protobuf fields 1 to 4: milestones,
 * quests, stories and achievements. Each list starts empty, so a new library can be filled with
 * Add at once. Nothing here checks that task ids are unique within one list or across lists.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config
{

    [ProtoContract()]
    public class PBTaskSheetLib
    {
        private List<PBTaskSheet> _milestones = new List<PBTaskSheet>();

        [ProtoMember(1)]
        public List<PBTaskSheet> milestones
        {
            get { return _milestones; }
            set { _milestones = value; }
        }
        private List<PBTaskSheet> _quests = new List<PBTaskSheet>();

        [ProtoMember(2)]
        public List<PBTaskSheet> quests
        {
            get { return _quests; }
            set { _quests = value; }
        }
        private List<PBTaskSheet> _stories = new List<PBTaskSheet>();

        [ProtoMember(3)]
        public List<PBTaskSheet> stories
        {
            get { return _stories; }
            set { _stories = value; }
        }
        private List<PBTaskSheet> _achievements = new List<PBTaskSheet>();

        [ProtoMember(4)]
        public List<PBTaskSheet> achievements
        {
            get { return _achievements; }
            set { _achievements = value; }
        }

        public override string ToString()
        {
            return $"[PBTaskSheetLib]{{milestones:{list2string(milestones)}, quests:{list2string(quests)}, stories:{list2string(stories)}, achievements:{list2string(achievements)}}}";
        }
        /// <summary>
        /// ToString goes through this helper, and each sheet in turn prints its own steps, so the
        /// text grows with the whole library. For example, an empty milestones list prints as [],
        /// while one sheet in quests prints as one bracketed PBTaskSheet.
        /// </summary>
        string list2string(System.Collections.IList list)
        {
            int size = list.Count;
            string[] array = new string[size];
            for (int i = 0; i < size; ++i)
            {
                array[i] = $"{list[i]}";
            }
            return "[" + string.Join(", ", array) + "]";
        }
    }
}
