/*
 * Holds one character selection template made entirely of integer ids, serialized through protobuf
 * field numbers 1 to 9. Unlike the neighbouring config types, it carries no XML mapping
 * attributes, so XmlSerializer would fall back to the public property names as element names.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	[global::ProtoBuf.ProtoContract()]
	public class SelectPlayerTemplete 
	{
	
		private int _id;
		private int _entity_id;
		private int _bone_id;
		private int _body_id;
		private int _face_id;
		private int _head_id;
		private int _wing_id;
		private int _pet_id;
		private int _mout_id;
	
		/// <summary>
		/// Any integer field missing from the protobuf input keeps the default 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
	
		[global::ProtoBuf.ProtoMember(2)]
		public int entity_id
		{
			get { return _entity_id; }
			set { _entity_id = value; }
		}
	
		[global::ProtoBuf.ProtoMember(3)]
		public int bone_id
		{
			get { return _bone_id; }
			set { _bone_id = value; }
		}
	
		[global::ProtoBuf.ProtoMember(4)]
		public int body_id
		{
			get { return _body_id; }
			set { _body_id = value; }
		}
	
		[global::ProtoBuf.ProtoMember(5)]
		public int face_id
		{
			get { return _face_id; }
			set { _face_id = value; }
		}
	
		[global::ProtoBuf.ProtoMember(6)]
		public int head_id
		{
			get { return _head_id; }
			set { _head_id = value; }
		}
	
		[global::ProtoBuf.ProtoMember(7)]
		public int wing_id
		{
			get { return _wing_id; }
			set { _wing_id = value; }
		}
	
		[global::ProtoBuf.ProtoMember(8)]
		public int pet_id
		{
			get { return _pet_id; }
			set { _pet_id = value; }
		}
	
		[global::ProtoBuf.ProtoMember(9)]
		public int mout_id
		{
			get { return _mout_id; }
			set { _mout_id = value; }
		}
		
		/// <summary>
		/// Lists all nine ids in field-number order for logging.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[SelectPlayerTemplete]{{id:{0}, entity_id:{1}, bone_id:{2}, body_id:{3}, face_id:{4}, head_id:{5}, wing_id:{6}, pet_id:{7}, mout_id:{8}}}", id, entity_id, bone_id, body_id, face_id, head_id, wing_id, pet_id, mout_id);
		}
	}
}
