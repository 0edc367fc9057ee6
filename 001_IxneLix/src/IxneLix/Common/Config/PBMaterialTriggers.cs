/*
 * Describes material triggers as config records for XmlSerializer and protobuf-net.
 * PBMaterialTriggers wraps a list of PBMaterialTrigger entries. Each entry pairs an id and a
 * material_id with two PBVector3 values, an ETaskItemType, a list of dialogue ids, a group of
 * magic_* settings and an ETaskState stored under active_time. Scalars map to XML attributes,
 * while the vectors and the dialogue list map to child elements, and every property also carries a
 * fixed protobuf tag. ToString on the container nests each entry's ToString, and each entry
 * formats its dialogue list with list2string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ProtoBuf;


namespace IxneLix.Common.Config
{
	[Serializable, ProtoBuf.ProtoContract(Name=@"PBMaterialTrigger")]
	[XmlTypeAttribute(TypeName="PBMaterialTrigger")]
	public class PBMaterialTrigger
	{

		[global::System.Xml.Serialization.XmlAttributeAttribute("id")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _id = default(int);

		[global::System.Xml.Serialization.XmlAttributeAttribute("material_id")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"material_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int material_id
		{
			get { return _material_id; }
			set { _material_id = value; }
		}
		private int _material_id = default(int);

		/// <summary>
		/// Tag 5 follows tag 2. Changing this tag would leave data written under the old tag unread
		/// into this property.
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("transform")]
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"transform", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public PBVector3 transform
		{
			get { return _transform; }
			set { _transform = value; }
		}
		private PBVector3 _transform = default(PBVector3);
		
		[global::System.Xml.Serialization.XmlElementAttribute("rotation")]
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rotation", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public PBVector3 rotation
		{
			get { return _rotation; }
			set { _rotation = value; }
		}
		private PBVector3 _rotation = default(PBVector3);

		/// <summary>
		/// XmlSerializer writes the enum as its member name, while protobuf-net writes its integer
		/// value as a varint. Renaming an enum member therefore changes only the XML form.
		/// </summary>
		[global::System.Xml.Serialization.XmlAttributeAttribute("type")]
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ETaskItemType type
		{
			get { return _type; }
			set { _type = value; }
		}
		private ETaskItemType _type = default(ETaskItemType);
		
		/// <summary>
		/// Each id becomes its own dialogue_id child element in XML and is written under tag 8 in
		/// protobuf. The list starts empty, so an entry with no dialogue ids prints as [].
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("dialogue_id")]
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"dialogue_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public List<int> dialogue_id
		{
			get { return _dialogue_id; }
			set { _dialogue_id = value; }
		}
		private List<int> _dialogue_id = new List<int>();

		/// <summary>
		/// Written as a varint 0 or 1 under tag 10, and as "true" or "false" in XML.
		/// </summary>
		[global::System.Xml.Serialization.XmlAttributeAttribute("is_magic_button")]
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"is_magic_button", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool is_magic_button
		{
			get { return _is_magic_button; }
			set { _is_magic_button = value; }
		}
		private bool _is_magic_button = default(bool);

		[global::System.Xml.Serialization.XmlAttributeAttribute("magic_text")]
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"magic_text", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string magic_text
		{
			get { return _magic_text; }
			set { _magic_text = value; }
		}
		private string _magic_text = default(string);

		/// <summary>
		/// Both magic_text and magic_value are plain strings. A null value is written in neither
		/// format and prints as empty text in ToString.
		/// </summary>
		[global::System.Xml.Serialization.XmlAttributeAttribute("magic_value")]
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"magic_value", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string magic_value
		{
			get { return _magic_value; }
			set { _magic_value = value; }
		}
		private string _magic_value = default(string);
		
		[global::System.Xml.Serialization.XmlAttributeAttribute("magic_timeline")]
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"magic_timeline", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int magic_timeline
		{
			get { return _magic_timeline; }
			set { _magic_timeline = value; }
		}
		private int _magic_timeline = default(int);

		/// <summary>
		/// Tag 25 exceeds 15, so the key takes two bytes: (25&lt;&lt;3)|0 = 200, which is above
		/// 127. A new instance holds default(ETaskState), the enum's zero value.
		/// </summary>
		[global::System.Xml.Serialization.XmlAttributeAttribute("active_time")]
		[global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"active_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ETaskState active_time
		{
			get { return _active_time; }
			set { _active_time = value; }
		}
		private ETaskState _active_time = default(ETaskState);

		public override string ToString()
		{
			// Prints eleven values in declaration order. dialogue_id goes through list2string, so
			// ids 3 and 9 show as "dialogue_id:[3, 9]".
			return string.Format("[PBMaterialTrigger]{{id:{0}, material_id:{1}, transform:{2}, rotation:{3}, type:{4}, dialogue_id:{5}, is_magic_button:{6}, magic_text:{7}, magic_value:{8}, magic_timeline:{9}, active_time:{10}}}", id, material_id, transform, rotation, type, list2string(dialogue_id), is_magic_button, magic_text, magic_value, magic_timeline, active_time);
		}
		
		private string list2string(IList list)
		{
			var count = list.Count;
			string[] texts = new string[count];
			for(int i = 0; i < count; ++i)
			{
				texts [i] = string.Format("{0}", list [i]);
			}
			
			return "[" + string.Join(", ", texts) + "]";
		}
	}

	[Serializable, ProtoBuf.ProtoContract(Name=@"PBMaterialTriggers")]
	[XmlTypeAttribute(TypeName="PBMaterialTriggers")]
	public class PBMaterialTriggers
	{
		
		[global::System.Xml.Serialization.XmlElementAttribute("triggers")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"triggers", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBMaterialTrigger> triggers
		{
			get { return _triggers; }
			set { _triggers = value; }
		}
		/// <summary>
		/// Empty at construction, so input with no triggers yields an empty list, and ToString
		/// gives "triggers:[]".
		/// </summary>
		private List<PBMaterialTrigger> _triggers = new List<PBMaterialTrigger>();
		
		public override string ToString()
		{
			return string.Format("[PBMaterialTriggers]{{triggers:{0}}}", list2string(triggers));
		}
		
		private string list2string(IList list)
		{
			var count = list.Count;
			string[] texts = new string[count];
			for(int i = 0; i < count; ++i)
			{
				texts [i] = string.Format("{0}", list [i]);
			}
			
			return "[" + string.Join(", ", texts) + "]";
		}
	}
}
