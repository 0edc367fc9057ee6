/*
 * Models a saved home-design record as three nested serializable types. PBHomeDesignRecord holds
 * PBSceneRecord entries, and each scene record holds two lists of PBFurnitureData, save_furnitures
 * and deleted_furnitures. Each PBFurnitureData carries three ints, task_id, group_id and
 * furniture_id. The same type fills both lists, so within these types only the list an entry sits
 * in tells saved and deleted entries apart. ToString calls cascade downward: the record formats
 * its scenes, each scene formats its two lists, and each furniture entry prints its three ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ProtoBuf;


namespace IxneLix.Common.Config
{
	[Serializable, ProtoBuf.ProtoContract(Name=@"PBFurnitureData")]
	[XmlTypeAttribute(TypeName="PBFurnitureData")]
	public class PBFurnitureData
	{
		
		/// <summary>
		/// All three ids use varint encoding under tags 1 to 3, each with a one-byte key. A task_id
		/// of 300 is written as key 8 followed by the two bytes of varint 300.
		/// </summary>
		[global::System.Xml.Serialization.XmlAttributeAttribute("task_id")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"task_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int task_id
		{
			get { return _task_id; }
			set { _task_id = value; }
		}
		private int _task_id = default(int);

		[global::System.Xml.Serialization.XmlAttributeAttribute("group_id")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"group_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int group_id
		{
			get { return _group_id; }
			set { _group_id = value; }
		}
		private int _group_id = default(int);

		[global::System.Xml.Serialization.XmlAttributeAttribute("furniture_id")]
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"furniture_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int furniture_id
		{
			get { return _furniture_id; }
			set { _furniture_id = value; }
		}
		private int _furniture_id = default(int);

		public override string ToString()
		{
			return string.Format("[PBFurnitureData]{{task_id:{0}, group_id:{1}, furniture_id:{2}}}", task_id, group_id, furniture_id);
		}
	}

	[Serializable, ProtoBuf.ProtoContract(Name=@"PBSceneRecord")]
	[XmlTypeAttribute(TypeName="PBSceneRecord")]
	public class PBSceneRecord
	{

		[global::System.Xml.Serialization.XmlAttributeAttribute("id")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _id = default(int);

		/// <summary>
		/// Each entry is written as its own save_furnitures child element in XML and as a repeated
		/// tag-2 message in protobuf. A read adds entries to the list created here.
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("save_furnitures")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"save_furnitures", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBFurnitureData> save_furnitures
		{
			get { return _save_furnitures; }
			set { _save_furnitures = value; }
		}
		private List<PBFurnitureData> _save_furnitures = new List<PBFurnitureData>();

		/// <summary>
		/// Tag 3 keeps deleted entries separate from saved ones on the wire, even though both lists
		/// hold PBFurnitureData.
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("deleted_furnitures")]
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"deleted_furnitures", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBFurnitureData> deleted_furnitures
		{
			get { return _deleted_furnitures; }
			set { _deleted_furnitures = value; }
		}
		private List<PBFurnitureData> _deleted_furnitures = new List<PBFurnitureData>();

		public override string ToString()
		{
			// With one saved entry and none deleted, the text reads like "id:4,
			// save_furnitures:[[PBFurnitureData]{task_id:..., ...}], deleted_furnitures:[]".
			return string.Format("[PBSceneRecord]{{id:{0}, save_furnitures:{1}, deleted_furnitures:{2}}}", id, list2string(save_furnitures), list2string(deleted_furnitures));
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

	[Serializable, ProtoBuf.ProtoContract(Name=@"PBHomeDesignRecord")]
	[XmlTypeAttribute(TypeName="PBHomeDesignRecord")]
	public class PBHomeDesignRecord
	{
		
		[global::System.Xml.Serialization.XmlElementAttribute("scene_data")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"scene_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBSceneRecord> scene_data
		{
			get { return _scene_data; }
			set { _scene_data = value; }
		}
		/// <summary>
		/// Empty at construction. ToString on the record needs this list to be non-null, because
		/// list2string reads its Count.
		/// </summary>
		private List<PBSceneRecord> _scene_data = new List<PBSceneRecord>();

		public override string ToString()
		{
			return string.Format("[PBHomeDesignRecord]{{scene_data:{0}}}", list2string(scene_data));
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
