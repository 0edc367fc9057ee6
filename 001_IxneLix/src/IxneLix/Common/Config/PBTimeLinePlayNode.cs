/*
 * Holds one timeline playback setting whose fields map to both XML names and protobuf field
 * numbers, so the same object loads from either format. ToString prints every field and renders
 * the two lists through list2string.
 */
namespace IxneLix.Common.Config
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using ProtoBuf;
    
    [XmlTypeAttribute("PBTimeLinePlayNode")]
    [ProtoContract]
    public class PBTimeLinePlayNode
    {
        private string _cut;
        
        private bool _hideAtEnd;
        
        /// <summary>
        /// Starts as an empty list rather than null, so a freshly constructed node can be printed
        /// and iterated without a check.
        /// </summary>
        private List<int> _bindids = new List<int>();
        
        private List<string> _tracks = new List<string>();
        
        [XmlAttribute("cut")]
        [ProtoMember(1)]
        public string cut
        {
            get
            {
                return this._cut;
            }
            set
            {
                this._cut = value;
            }
        }
        
        /// <summary>
        /// Stored binary data identifies each value by its protobuf field number, so changing a
        /// number stops existing data from being read. XmlSerializer writes each id as its own
        /// repeated bindids element, with no wrapper element.
        /// </summary>
        [ProtoMember(2)]
        [XmlElement("bindids")]
        public List<int> bindids
        {
            get
            {
                return this._bindids;
            }
            set
            {
                this._bindids = value;
            }
        }
        
        [ProtoMember(3)]
        [XmlElement("tracks")]
        public List<string> tracks
        {
            get
            {
                return this._tracks;
            }
            set
            {
                this._tracks = value;
            }
        }
        
        [XmlAttribute("hideAtEnd")]
        [ProtoMember(5)]
        public bool hideAtEnd
        {
            get
            {
                return this._hideAtEnd;
            }
            set
            {
                this._hideAtEnd = value;
            }
        }
        
        public override string ToString()
        {
            return $"[PBTimeLinePlayNode]{{cut:{cut}, bindids:{list2string(bindids)}, tracks:{list2string(tracks)}, hideAtEnd:{hideAtEnd}}}";
        }
        
        /// <summary>
        /// Formats each item with string interpolation and joins the results, so ints 3 and 7
        /// become "[3, 7]" and an empty list becomes "[]".
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            int n = list.Count;
            string[] ret = new string[n];
            for (int i = 0; i < n; i++)
            {
                ret[i] = $"{list[i]}";
            }

            return $"[{string.Join(", ", ret)}]";
        }
    }
}
