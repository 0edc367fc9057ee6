/*
 * Defines a container and its entries for tiered VIP configuration, readable from protobuf or XML.
 * PBVipBases holds only a list of PBVipBase records, each carrying an id, a name, a pay threshold,
 * a down_cd value, two position strings and a description. In XML, each record is a repeated
 * VipBases child element whose values are attributes. Both types expose ToString for one-line
 * logging, and the container's ToString formats every record through list2string.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// The XML type name matches the class name PBVipBases, so XML element names come from the
	/// attributes here and not from any file name.
	/// </summary>
	[XmlTypeAttribute(TypeName="PBVipBases")]
	[global::ProtoBuf.ProtoContract()]
	public class PBVipBases 
	{
	
		/// <summary>
		/// Starts empty so the container is usable without any entries. ToString relies on the list
		/// being non-null.
		/// </summary>
		private List<PBVipBase> _VipBases = new List<PBVipBase>();
	
		[global::ProtoBuf.ProtoMember(1)]
		[System.Xml.Serialization.XmlElement(ElementName="VipBases")]
		public List<PBVipBase> VipBases
		{
			get { return _VipBases; }
			set { _VipBases = value; }
		}
		
		public override string ToString ()
		{
			return string.Format ("[PBVipBases]{{VipBases:{0}}}", list2string(VipBases));
		}

		/// <summary>
		/// For example, two records give "[[PBVipBase]{...}, [PBVipBase]{...}]" and no records give
		/// "[]".
		/// </summary>
		private string list2string (System.Collections.IList list)
		{
			var count = list.Count;
			string[] contentArray = new string[count];
			for (int i = 0; i < count; i++) {
				contentArray[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", contentArray) + "]";
		}
	}
	/// <summary>
	/// One record, with every property mapped to both a protobuf field number and an XML attribute
	/// of the same name.
	/// </summary>
	[XmlTypeAttribute(TypeName="PBVipBase")]
	[global::ProtoBuf.ProtoContract()]
	public class PBVipBase 
	{
	
		private int _id;
		private string _name;
		/// <summary>
		/// Kept as text. Any numeric meaning has to be parsed by whoever reads it, since nothing
		/// here converts it.
		/// </summary>
		private string _pay_threshold;
		private int _down_cd;
		private string _position_1;
		private string _position_2;
		private string _desc;
	
		[global::ProtoBuf.ProtoMember(1)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="id")]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
	
		[global::ProtoBuf.ProtoMember(2)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
	
		[global::ProtoBuf.ProtoMember(3)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="pay_threshold")]
		public string pay_threshold
		{
			get { return _pay_threshold; }
			set { _pay_threshold = value; }
		}
	
		[global::ProtoBuf.ProtoMember(4)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="down_cd")]
		public int down_cd
		{
			get { return _down_cd; }
			set { _down_cd = value; }
		}
	
		[global::ProtoBuf.ProtoMember(5)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="position_1")]
		public string position_1
		{
			get { return _position_1; }
			set { _position_1 = value; }
		}
	
		[global::ProtoBuf.ProtoMember(6)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="position_2")]
		public string position_2
		{
			get { return _position_2; }
			set { _position_2 = value; }
		}
	
		[global::ProtoBuf.ProtoMember(7)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="desc")]
		public string desc
		{
			get { return _desc; }
			set { _desc = value; }
		}
		
		/// <summary>
		/// String members that were never set are null and print as empty text.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[PBVipBase]{{id:{0}, name:{1}, pay_threshold:{2}, down_cd:{3}, position_1:{4}, position_2:{5}, desc:{6}}}", id, name, pay_threshold, down_cd, position_1, position_2, desc);
		}
	}
}
