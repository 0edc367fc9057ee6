/*
 * Describes characters as config data for XmlSerializer and protobuf-net. PBCharacters wraps a
 * list of PBCharacter entries, each holding an id, a name, a prefab string and a PBVector3
 * ui_anchor. Each property's attributes fix its XML name and its protobuf tag together, so
 * renaming the property alone leaves both formats unchanged. Calling ToString on the container
 * joins each entry's own text inside brackets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ProtoBuf;


namespace IxneLix.Common.Config
{
	[Serializable, ProtoBuf.ProtoContract(Name=@"PBCharacter")]
	[XmlTypeAttribute(TypeName="PBCharacter")]
	public class PBCharacter
	{

		[global::System.Xml.Serialization.XmlAttributeAttribute("id")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _id = default(int);

		[global::System.Xml.Serialization.XmlAttributeAttribute("name")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		private string _name = default(string);
		
		[global::System.Xml.Serialization.XmlAttributeAttribute("prefab")]
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"prefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string prefab
		{
			get { return _prefab; }
			set { _prefab = value; }
		}
		private string _prefab = default(string);

		/// <summary>
		/// Tag 21 is above 15, so its key needs two bytes: (21&lt;&lt;3)|2 = 170, which exceeds 127
		/// as a varint.
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("ui_anchor")]
		[global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"ui_anchor", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public PBVector3 ui_anchor
		{
			get { return _ui_anchor; }
			set { _ui_anchor = value; }
		}
		private PBVector3 _ui_anchor = default(PBVector3);

		/// <summary>
		/// A null name, prefab or ui_anchor prints as empty text, because string.Format turns null
		/// arguments into empty strings.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[PBCharacter]{{id:{0}, name:{1}, prefab:{2}, ui_anchor:{3}}}", id, name, prefab, ui_anchor);
		}
	}

	[Serializable, ProtoBuf.ProtoContract(Name=@"PBCharacters")]
	[XmlTypeAttribute(TypeName="PBCharacters")]
	public class PBCharacters
	{
		
		[global::System.Xml.Serialization.XmlElementAttribute("characters")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"characters", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBCharacter> characters
		{
			get { return _characters; }
			set { _characters = value; }
		}
		/// <summary>
		/// New instances start with an empty list, so protobuf and XML reads append to it instead
		/// of leaving it null.
		/// </summary>
		private List<PBCharacter> _characters = new List<PBCharacter>();
		
		public override string ToString()
		{
			return string.Format("[PBCharacters]{{characters:{0}}}", list2string(characters));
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
