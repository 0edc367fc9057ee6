/*
 * Defines two config types for character triggers that both XmlSerializer and protobuf-net read
 * through the same attributes. PBCharacterTriggers holds a list of PBCharacterTrigger entries.
 * Each entry links an id and a character_id with a name and two PBVector3 values. Every property
 * names its XML attribute or element and its protobuf tag explicitly, so renaming a C# property
 * alone changes neither format. Calling ToString on the container walks the list with list2string,
 * which calls each entry's ToString and produces one nested line of text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ProtoBuf;


namespace IxneLix.Common.Config
{
	[Serializable, ProtoBuf.ProtoContract(Name=@"PBCharacterTrigger")]
	[XmlTypeAttribute(TypeName="PBCharacterTrigger")]
	public class PBCharacterTrigger
	{
		
		/// <summary>
		/// Tag 1 with TwosComplement is a plain varint, so the key is the single byte 8,
		/// (1&lt;&lt;3)|0. A negative id costs ten bytes on the wire.
		/// </summary>
		[global::System.Xml.Serialization.XmlAttributeAttribute("id")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _id = default(int);

		[global::System.Xml.Serialization.XmlAttributeAttribute("character_id")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"character_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int character_id
		{
			get { return _character_id; }
			set { _character_id = value; }
		}
		private int _character_id = default(int);

		[global::System.Xml.Serialization.XmlAttributeAttribute("name")]
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		private string _name = default(string);
		
		/// <summary>
		/// Tags go from 3 to 5. The tag, not the property's position, identifies the field in
		/// binary data, so changing it leaves data written under the old tag unread into this
		/// property. As an XML element, the vector becomes a child node rather than an attribute.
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

		public override string ToString()
		{
			return string.Format("[PBCharacterTrigger]{{id:{0}, character_id:{1}, name:{2}, transform:{3}, rotation:{4}}}", id, character_id, name, transform, rotation);
		}
	}

	[Serializable, ProtoBuf.ProtoContract(Name=@"PBCharacterTriggers")]
	[XmlTypeAttribute(TypeName="PBCharacterTriggers")]
	public class PBCharacterTriggers
	{
		
		[global::System.Xml.Serialization.XmlElementAttribute("triggers")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"triggers", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBCharacterTrigger> triggers
		{
			get { return _triggers; }
			set { _triggers = value; }
		}
		/// <summary>
		/// Starts as an empty list, and XML and protobuf reads add entries to it. Assigning null
		/// through the setter makes ToString throw, because list2string reads Count directly.
		/// </summary>
		private List<PBCharacterTrigger> _triggers = new List<PBCharacterTrigger>();
		
		public override string ToString()
		{
			return string.Format("[PBCharacterTriggers]{{triggers:{0}}}", list2string(triggers));
		}
		
		/// <summary>
		/// Formats each item with "{0}", so a null item becomes empty text, then joins the items
		/// with ", ". Two triggers give "[&lt;first&gt;, &lt;second&gt;]", and an empty list gives
		/// "[]".
		/// </summary>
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
