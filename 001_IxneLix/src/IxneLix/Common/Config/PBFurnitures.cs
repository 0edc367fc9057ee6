/*
 * Holds the furniture config list as one serializable container for XmlSerializer and
 * protobuf-net. Because the list uses XmlElement, each PBFurniture is written as a repeated
 * "furnitures" element directly under the root, with no wrapping node. ToString joins each entry's
 * own text in brackets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ProtoBuf;


namespace IxneLix.Common.Config
{
	[Serializable, ProtoBuf.ProtoContract(Name=@"PBFurnitures")]
	[XmlTypeAttribute(TypeName="PBFurnitures")]
	public class PBFurnitures
	{
		
		[global::System.Xml.Serialization.XmlElementAttribute("furnitures")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"furnitures", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBFurniture> furnitures
		{
			get { return _furnitures; }
			set { _furnitures = value; }
		}
		private List<PBFurniture> _furnitures = new List<PBFurniture>();

		public override string ToString()
		{
			return string.Format("[PBFurnitures]{{furnitures:{0}}}", list2string(furnitures));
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
