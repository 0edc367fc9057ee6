/*
 * Carries one tutorial cell entry: two integer coordinates, an animation kind and a locked flag.
 * Protobuf field numbers 1 to 4 and XML attributes map onto the same properties, so the object
 * loads from either format.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	[XmlTypeAttribute(TypeName="PBTutorialCells")]
	[global::ProtoBuf.ProtoContract()]
	public class PBTutorialCells 
	{
	
		private int _cell_x;
		private int _cell_y;
		private ETutorialAnimType _anim_type;
		private bool _locked;
	
		/// <summary>
		/// Protobuf identifies members by these numbers on the wire, so renumbering one stops older
		/// data from reading back into the same property.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="cell_x")]
		public int cell_x
		{
			get { return _cell_x; }
			set { _cell_x = value; }
		}
	
		[global::ProtoBuf.ProtoMember(2)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="cell_y")]
		public int cell_y
		{
			get { return _cell_y; }
			set { _cell_y = value; }
		}
	
		[global::ProtoBuf.ProtoMember(3)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="anim_type")]
		public ETutorialAnimType anim_type
		{
			get { return _anim_type; }
			set { _anim_type = value; }
		}
	
		[global::ProtoBuf.ProtoMember(4)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="locked")]
		public bool locked
		{
			get { return _locked; }
			set { _locked = value; }
		}
		
		/// <summary>
		/// The enum value is written by name when it is a defined member.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[PBTutorialCells]{{cell_x:{0}, cell_y:{1}, anim_type:{2}, locked:{3}}}", cell_x, cell_y, anim_type, locked);
		}
	}
}
