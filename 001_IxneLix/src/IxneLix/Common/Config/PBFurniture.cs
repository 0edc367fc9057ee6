/*
 * Holds one furniture record that XmlSerializer and protobuf-net fill from configuration data,
 * with each property backed by a private field. Scalar values map to XML attributes and the three
 * integer lists to repeated XML elements. ProtoMember tags fix the binary field numbers. ToString
 * prints every value in declaration order and uses list2string for the lists.
 */
using System.Xml.Serialization;
using IxneLix.Common.Config;
using System.Collections.Generic;
using ProtoBuf;

//This code is machine generated. Do not modify.

namespace IxneLix.Common.Config
{        
	[XmlType("PBFurniture")]
	[ProtoContract]
	public class PBFurniture
	{
		/// <summary>
		/// ProtoMember tags identify fields in the binary data, so changing or reusing a tag breaks
		/// reading existing data.
		/// </summary>
		[XmlAttribute("id")]
		[ProtoMember(1)]
		public int id
		{
		    get { return _id; }
		    set { _id = value; }
		}
		private int _id;

		[XmlAttribute("prefab")]
		[ProtoMember(3)]
		public string prefab
		{
		    get { return _prefab; }
		    set { _prefab = value; }
		}
		private string _prefab;

		[XmlAttribute("material")]
		[ProtoMember(4)]
		public string material
		{
		    get { return _material; }
		    set { _material = value; }
		}
		private string _material;

		[XmlAttribute("icon")]
		[ProtoMember(5)]
		public string icon
		{
		    get { return _icon; }
		    set { _icon = value; }
		}
		private string _icon;

		[XmlAttribute("disappear_effect")]
		[ProtoMember(7)]
		public string disappear_effect
		{
		    get { return _disappear_effect; }
		    set { _disappear_effect = value; }
		}
		private string _disappear_effect;

		/// <summary>
		/// Each value is its own add_dialogues element with no wrapper element, and reading appends
		/// them to the list in document order.
		/// </summary>
		[XmlElement("add_dialogues")]
		[ProtoMember(8)]
		public List<int> add_dialogues
		{
		    get { return _add_dialogues; }
		    set { _add_dialogues = value; }
		}
		/// <summary>
		/// The empty list keeps ToString working when the data has no entries; a null assigned
		/// through the setter makes list2string throw.
		/// </summary>
		private List<int> _add_dialogues = new List<int>();

		[XmlElement("remove_dialogues")]
		[ProtoMember(9)]
		public List<int> remove_dialogues
		{
		    get { return _remove_dialogues; }
		    set { _remove_dialogues = value; }
		}
		private List<int> _remove_dialogues = new List<int>();

		[XmlElement("reaction_event")]
		[ProtoMember(10)]
		public List<int> reaction_event
		{
		    get { return _reaction_event; }
		    set { _reaction_event = value; }
		}
		private List<int> _reaction_event = new List<int>();

		[XmlAttribute("appear_effect")]
		[ProtoMember(15)]
		public string appear_effect
		{
		    get { return _appear_effect; }
		    set { _appear_effect = value; }
		}
		private string _appear_effect;

		public override string ToString()
		{
			return string.Format("[PBFurniture]{{id:{0}, prefab:{1}, material:{2}, icon:{3}, disappear_effect:{4}, add_dialogues:{5}, remove_dialogues:{6}, reaction_event:{7}, appear_effect:{8}}}",id,prefab,material,icon,disappear_effect,list2string(add_dialogues),list2string(remove_dialogues),list2string(reaction_event),appear_effect);
		}

		private string list2string(System.Collections.IList list)
		{
			// For example, a list holding 3 and 7 gives "[3, 7]", and an empty list gives "[]".
			var n = list.Count;
			var strs = new string[n];
			for (int i = 0; i < n; i++)
			{
				strs[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", strs) +"]";
		}
	}
}
