/*
 * A level's board: its size, the offset of its first cell, whether the chips fall in at the start,
 * and the cells that exist.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Size, offset and the falling flag are XML attributes, cells are repeated cells child
    /// elements, and protobuf tags run 1–6 in declaration order.
    /// </summary>
    [XmlType("PBChessBoard")]
    [ProtoContract()]
    public class PBChessBoard
    {
        /// <summary>
        /// width and height read 0 when absent; nothing here checks cells against them.
        /// </summary>
        [XmlAttribute("width")]
        [ProtoMember(1)]
        public int width
        {
            get { return _width; }
            set { _width = value; }
        }
        private int _width;
        [XmlAttribute("height")]
        [ProtoMember(2)]
        public int height
        {
            get { return _height; }
            set { _height = value; }
        }
        private int _height;
        /// <summary>
        /// Offsets are plain ints and may be negative; protobuf-net's default int encoding writes a
        /// negative value as a ten-byte varint.
        /// </summary>
        [XmlAttribute("offset_x")]
        [ProtoMember(3)]
        public int offset_x
        {
            get { return _offset_x; }
            set { _offset_x = value; }
        }
        private int _offset_x;
        [XmlAttribute("offset_y")]
        [ProtoMember(4)]
        public int offset_y
        {
            get { return _offset_y; }
            set { _offset_y = value; }
        }
        private int _offset_y;
        /// <summary>
        /// Reads false when the attribute is missing.
        /// </summary>
        [XmlAttribute("falling_init")]
        [ProtoMember(5)]
        public bool falling_init
        {
            get { return _falling_init; }
            set { _falling_init = value; }
        }
        private bool _falling_init;
        [XmlElement("cells")]
        [ProtoMember(6)]
        public List<PBCell> cells
        {
            get { return _cells; }
            set { _cells = value; }
        }
        /// <summary>
        /// Starts empty, so a board with no cells gives an empty list and ToString prints
        /// "cells:[]".
        /// </summary>
        private List<PBCell> _cells = new List<PBCell>();

        /// <summary>
        /// Prints each cell through PBCell.ToString, so the text grows with every cell and its
        /// layers.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBChessBoard]{{width:{0}, height:{1}, offset_x:{2}, offset_y:{3}, falling_init:{4}, cells:{5}}}", width, height, offset_x, offset_y, falling_init, list2string(cells));
        }

        /// <summary>
        /// Needs a non-null list; items print through their own ToString.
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
