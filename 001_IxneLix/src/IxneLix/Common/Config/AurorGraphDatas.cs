/*
 * Declares plain data records for a node graph and a set of per-node settings. Each class is
 * mapped twice: XmlSerializer uses the Xml attributes, and protobuf-net uses ProtoContract and the
 * numbered ProtoMember tags. PBAurorNodeInfo is the root. It holds a list of PBAurorNodeTemplate
 * entries and a list of PBAurorNodePort entries, and each port pairs one PBAurorNodePortInfo with
 * the PBAurorNodePortInfo records listed as its connections. The remaining classes hold settings
 * such as timers, camera moves, screen masks and item placement, and none of the root graph types
 * here refers to them. The only behaviour is property access and ToString, which nests the
 * ToString of child objects.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
namespace IxneLix.Common.Config
{
	[XmlType("PBAurorNodeInfo")]
	[ProtoContract()]
	public partial class PBAurorNodeInfo 
	{
		/// <summary>
		/// Graph-level identifier. XML writes it as an attribute and protobuf writes it as a plain
		/// integer under tag 1; the default of 0 is what a missing value reads back as.
		/// </summary>
		private int _id;
		[XmlAttribute("id")]
		[ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Starts as an empty list so a freshly built object reports Count 0 instead of null.
		/// Because XmlElement sits on a list, XmlSerializer writes each template as its own
		/// repeated &lt;datas&gt; element directly inside the parent, with no wrapping element.
		/// </summary>
		private List<global::IxneLix.Common.Config.PBAurorNodeTemplate> _datas = new List<global::IxneLix.Common.Config.PBAurorNodeTemplate>();
		[XmlElement("datas")]
		[ProtoMember(2)]
		public List<global::IxneLix.Common.Config.PBAurorNodeTemplate> datas
		{
			get { return _datas; }
			set { _datas = value; }
		}

		/// <summary>
		/// Each entry pairs one port description with the port descriptions listed as its
		/// connections, so the links between nodes are stored here rather than inside the
		/// templates.
		/// </summary>
		private List<global::IxneLix.Common.Config.PBAurorNodePort> _output_ports = new List<global::IxneLix.Common.Config.PBAurorNodePort>();
		[XmlElement("output_ports")]
		[ProtoMember(3)]
		public List<global::IxneLix.Common.Config.PBAurorNodePort> output_ports
		{
			get { return _output_ports; }
			set { _output_ports = value; }
		}
		/// <summary>
		/// Doubled braces are format escapes, so the output reads like [PBAurorNodeInfo]{id:3,
		/// datas:[...], output_ports:[...]}. Lists go through list2string because a List's own
		/// ToString prints only its type name.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[PBAurorNodeInfo]{{id:{0}, datas:{1}, output_ports:{2}}}", id, list2string(datas), list2string(output_ports));
		}

		/// <summary>
		/// Formats each element with string.Format, which turns a null element into an empty
		/// string, and joins the results with a comma and a space. An empty list gives "[]" and the
		/// ints 4 and 7 give "[4, 7]". Count is read first, so ToString throws if the list property
		/// has been set to null.
		/// </summary>
		private string list2string(System.Collections.IList list){
			int len = list.Count;
			string[] result = new string[len];
			for (int i = 0; i < len; i++) {
				result[i] = string.Format("{0}", list[i]);  
			}
			return "[" + string.Join(", ", result) + "]";
		}

	}
	[XmlType("PBVector2")]
	[ProtoContract()]
	public partial class PBVector2 
	{
		/// <summary>
		/// Two float components under tags 1 and 2, used as a template's pos. Renaming a property
		/// keeps protobuf data readable, but changing a tag number does not.
		/// </summary>
		private float _x;
		[XmlAttribute("x")]
		[ProtoMember(1)]
		public float x
		{
			get { return _x; }
			set { _x = value; }
		}

		private float _y;
		[XmlAttribute("y")]
		[ProtoMember(2)]
		public float y
		{
			get { return _y; }
			set { _y = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBVector2]{{x:{0}, y:{1}}}", x, y);
		}

	}
	[XmlType("PBColor")]
	[ProtoContract()]
	public partial class PBColor 
	{
		/// <summary>
		/// Four float channels under tags 1 to 4. No range is checked here, so values are stored
		/// exactly as assigned.
		/// </summary>
		private float _r;
		[XmlAttribute("r")]
		[ProtoMember(1)]
		public float r
		{
			get { return _r; }
			set { _r = value; }
		}

		private float _g;
		[XmlAttribute("g")]
		[ProtoMember(2)]
		public float g
		{
			get { return _g; }
			set { _g = value; }
		}

		private float _b;
		[XmlAttribute("b")]
		[ProtoMember(3)]
		public float b
		{
			get { return _b; }
			set { _b = value; }
		}

		private float _a;
		[XmlAttribute("a")]
		[ProtoMember(4)]
		public float a
		{
			get { return _a; }
			set { _a = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBColor]{{r:{0}, g:{1}, b:{2}, a:{3}}}", r, g, b, a);
		}

	}
	[XmlType("PBAurorNodeTemplate")]
	[ProtoContract()]
	public partial class PBAurorNodeTemplate 
	{
		/// <summary>
		/// Template identifier under tag 1, independent of the graph-level id in PBAurorNodeInfo.
		/// </summary>
		private int _id;
		[XmlAttribute("id")]
		[ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// A bare int with no enum mapping here, so both serializers write the number itself.
		/// </summary>
		private int _type;
		[XmlAttribute("type")]
		[ProtoMember(2)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Has no initializer, so it stays null when the source omits it, and ToString then prints
		/// nothing for pos.
		/// </summary>
		private global::IxneLix.Common.Config.PBVector2 _pos;
		[XmlElement("pos")]
		[ProtoMember(3)]
		public global::IxneLix.Common.Config.PBVector2 pos
		{
			get { return _pos; }
			set { _pos = value; }
		}

		/// <summary>
		/// An opaque byte payload. As an XML attribute, XmlSerializer encodes a byte array as
		/// base64 text, and protobuf writes it as a length-delimited bytes field. ToString prints
		/// only the array's type name, not its contents.
		/// </summary>
		private byte[] _data;
		[XmlAttribute("data")]
		[ProtoMember(4)]
		public byte[] data
		{
			get { return _data; }
			set { _data = value; }
		}

		/// <summary>
		/// Defaults to false. protobuf-net normally omits a false bool, which reads back as false
		/// anyway, so nothing is lost.
		/// </summary>
		private bool _execOnSkip;
		[XmlAttribute("execOnSkip")]
		[ProtoMember(5)]
		public bool execOnSkip
		{
			get { return _execOnSkip; }
			set { _execOnSkip = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeTemplate]{{id:{0}, type:{1}, pos:{2}, data:{3}, execOnSkip:{4}}}", id, type, pos, data, execOnSkip);
		}

	}
	[XmlType("PBAurorNodePortInfo")]
	[ProtoContract()]
	public partial class PBAurorNodePortInfo 
	{
		/// <summary>
		/// Port identifier under tag 1. The same type describes both a port and each of its
		/// connection targets.
		/// </summary>
		private int _id;
		[XmlAttribute("id")]
		[ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		private string _field_name;
		[XmlAttribute("field_name")]
		[ProtoMember(2)]
		public string field_name
		{
			get { return _field_name; }
			set { _field_name = value; }
		}

		/// <summary>
		/// Tags go 1, 2, 4, 5, 6, leaving 3 unused in this class. protobuf-net matches fields by
		/// number, so dynamic must keep 4 and the fields after it must keep 5 and 6 for stored
		/// bytes to read back into the same properties.
		/// </summary>
		private bool _dynamic;
		[XmlAttribute("dynamic")]
		[ProtoMember(4)]
		public bool dynamic
		{
			get { return _dynamic; }
			set { _dynamic = value; }
		}

		/// <summary>
		/// Both this and type_index are plain ints whose meaning is not defined here; they are
		/// stored and printed as numbers.
		/// </summary>
		private int _connection_type;
		[XmlAttribute("connection_type")]
		[ProtoMember(5)]
		public int connection_type
		{
			get { return _connection_type; }
			set { _connection_type = value; }
		}

		private int _type_index;
		[XmlAttribute("type_index")]
		[ProtoMember(6)]
		public int type_index
		{
			get { return _type_index; }
			set { _type_index = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodePortInfo]{{id:{0}, field_name:{1}, dynamic:{2}, connection_type:{3}, type_index:{4}}}", id, field_name, dynamic, connection_type,type_index);
		}

	}
	[XmlType("PBAurorNodePort")]
	[ProtoContract()]
	public partial class PBAurorNodePort 
	{
		/// <summary>
		/// Left null when absent, because, unlike the connections list, it has no initializer.
		/// </summary>
		private global::IxneLix.Common.Config.PBAurorNodePortInfo _port_info;
		[XmlElement("port_info")]
		[ProtoMember(1)]
		public global::IxneLix.Common.Config.PBAurorNodePortInfo port_info
		{
			get { return _port_info; }
			set { _port_info = value; }
		}

		/// <summary>
		/// Each connection is a full PBAurorNodePortInfo rather than a bare id, so every link
		/// repeats all of the target's fields in both formats.
		/// </summary>
		private List<global::IxneLix.Common.Config.PBAurorNodePortInfo> _connections = new List<global::IxneLix.Common.Config.PBAurorNodePortInfo>();
		[XmlElement("connections")]
		[ProtoMember(2)]
		public List<global::IxneLix.Common.Config.PBAurorNodePortInfo> connections
		{
			get { return _connections; }
			set { _connections = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodePort]{{port_info:{0}, connections:{1}}}", port_info, list2string(connections));
		}

		private string list2string(System.Collections.IList list){
			int len = list.Count;
			string[] result = new string[len];
			for (int i = 0; i < len; i++) {
				result[i] = string.Format("{0}", list[i]);  
			}
			return "[" + string.Join(", ", result) + "]";
		}

	}
	[XmlType("PBAurorNodeDialogueSwitch")]
	[ProtoContract()]
	public partial class PBAurorNodeDialogueSwitch 
	{
		/// <summary>
		/// Two separate string lists. Nothing in this class keeps their lengths equal or pairs
		/// entries by index, so any such rule has to be kept by the code that fills them.
		/// </summary>
		private List<string> _condition_text = new List<string>();
		[XmlElement("condition_text")]
		[ProtoMember(1)]
		public List<string> condition_text
		{
			get { return _condition_text; }
			set { _condition_text = value; }
		}

		private List<string> _condition_port = new List<string>();
		[XmlElement("condition_port")]
		[ProtoMember(2)]
		public List<string> condition_port
		{
			get { return _condition_port; }
			set { _condition_port = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeDialogueSwitch]{{condition_text:{0}, condition_port:{1}}}", list2string(condition_text), list2string(condition_port));
		}

		private string list2string(System.Collections.IList list){
			int len = list.Count;
			string[] result = new string[len];
			for (int i = 0; i < len; i++) {
				result[i] = string.Format("{0}", list[i]);  
			}
			return "[" + string.Join(", ", result) + "]";
		}

	}
	[XmlType("PBAurorNodeTimer")]
	[ProtoContract()]
	public partial class PBAurorNodeTimer 
	{
		/// <summary>
		/// A single int under tag 1. No unit or range is enforced here, so negative values are
		/// stored as given.
		/// </summary>
		private int _delay;
		[XmlAttribute("delay")]
		[ProtoMember(1)]
		public int delay
		{
			get { return _delay; }
			set { _delay = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeTimer]{{delay:{0}}}", delay);
		}

	}
	[XmlType("PBAurorNodeActorActive")]
	[ProtoContract()]
	public partial class PBAurorNodeActorActive 
	{
		/// <summary>
		/// actor_type and active are scalars, while actor_ids can name any number of actors,
		/// including none.
		/// </summary>
		private int _actor_type;
		[XmlAttribute("actor_type")]
		[ProtoMember(1)]
		public int actor_type
		{
			get { return _actor_type; }
			set { _actor_type = value; }
		}

		private bool _active;
		[XmlAttribute("active")]
		[ProtoMember(2)]
		public bool active
		{
			get { return _active; }
			set { _active = value; }
		}

		/// <summary>
		/// In XML each id becomes its own &lt;actor_ids&gt; element. In protobuf each id is a
		/// repeated entry under tag 3.
		/// </summary>
		private List<int> _actor_ids = new List<int>();
		[XmlElement("actor_ids")]
		[ProtoMember(3)]
		public List<int> actor_ids
		{
			get { return _actor_ids; }
			set { _actor_ids = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeActorActive]{{actor_type:{0}, active:{1}, actor_ids:{2}}}", actor_type, active, list2string(actor_ids));
		}

		private string list2string(System.Collections.IList list){
			int len = list.Count;
			string[] result = new string[len];
			for (int i = 0; i < len; i++) {
				result[i] = string.Format("{0}", list[i]);  
			}
			return "[" + string.Join(", ", result) + "]";
		}

	}
	[XmlType("PBAurorNodeCommonData1")]
	[ProtoContract()]
	public partial class PBAurorNodeCommonData1 
	{
		private int _id;
		[XmlAttribute("id")]
		[ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeCommonData1]{{id:{0}}}", id);
		}

	}
	[XmlType("PBAurorNodeItemData")]
	[ProtoContract()]
	public partial class PBAurorNodeItemData 
	{
		/// <summary>
		/// Item identifier under tag 1. The pos and rotation fields below have no initializer and
		/// stay null when omitted.
		/// </summary>
		private int _id;
		[XmlAttribute("id")]
		[ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		private global::IxneLix.Common.Config.PBVector3 _pos;
		[XmlElement("pos")]
		[ProtoMember(2)]
		public global::IxneLix.Common.Config.PBVector3 pos
		{
			get { return _pos; }
			set { _pos = value; }
		}

		private string _prefab;
		[XmlAttribute("prefab")]
		[ProtoMember(3)]
		public string prefab
		{
			get { return _prefab; }
			set { _prefab = value; }
		}

		private global::IxneLix.Common.Config.PBVector3 _rotation;
		[XmlElement("rotation")]
		[ProtoMember(4)]
		public global::IxneLix.Common.Config.PBVector3 rotation
		{
			get { return _rotation; }
			set { _rotation = value; }
		}

		private bool _record;
		[XmlAttribute("record")]
		[ProtoMember(5)]
		public bool record
		{
			get { return _record; }
			set { _record = value; }
		}

		/// <summary>
		/// The animations are stored as ints. An empty list, the default, prints as "[]".
		/// </summary>
		private List<int> _animations = new List<int>();
		[XmlElement("animations")]
		[ProtoMember(6)]
		public List<int> animations
		{
			get { return _animations; }
			set { _animations = value; }
		}

		private bool _indicator;
		[XmlAttribute("indicator")]
		[ProtoMember(7)]
		public bool indicator
		{
			get { return _indicator; }
			set { _indicator = value; }
		}

		private bool _fire;
		[XmlAttribute("fire")]
		[ProtoMember(8)]
		public bool fire
		{
			get { return _fire; }
			set { _fire = value; }
		}

		/// <summary>
		/// An enum-typed field: XmlSerializer writes the member name as the attribute text, while
		/// protobuf-net writes the underlying integer under tag 9.
		/// </summary>
		private global::IxneLix.Common.Config.ETaskItemType _item_type;
		[XmlAttribute("item_type")]
		[ProtoMember(9)]
		public global::IxneLix.Common.Config.ETaskItemType item_type
		{
			get { return _item_type; }
			set { _item_type = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeItemData]{{id:{0}, pos:{1}, prefab:{2}, rotation:{3}, record:{4}, animations:{5}, indicator:{6}, fire:{7}, item_type:{8}}}", id, pos, prefab, rotation, record, list2string(animations), indicator, fire,item_type);
		}

		private string list2string(System.Collections.IList list){
			int len = list.Count;
			string[] result = new string[len];
			for (int i = 0; i < len; i++) {
				result[i] = string.Format("{0}", list[i]);  
			}
			return "[" + string.Join(", ", result) + "]";
		}

	}
	[XmlType("PBAurorNodeStaticItemData")]
	[ProtoContract()]
	public partial class PBAurorNodeStaticItemData 
	{
		/// <summary>
		/// Shares property names with PBAurorNodeItemData, but not every tag matches. Here
		/// indicator is 5 and fire is 6, whereas there tag 5 is record, 7 is indicator and 8 is
		/// fire. Bytes written from this class and read as PBAurorNodeItemData would therefore put
		/// indicator into record, and only id, prefab and item_type would line up.
		/// </summary>
		private int _id;
		[XmlAttribute("id")]
		[ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		private string _prefab;
		[XmlAttribute("prefab")]
		[ProtoMember(3)]
		public string prefab
		{
			get { return _prefab; }
			set { _prefab = value; }
		}

		private bool _indicator;
		[XmlAttribute("indicator")]
		[ProtoMember(5)]
		public bool indicator
		{
			get { return _indicator; }
			set { _indicator = value; }
		}

		private bool _fire;
		[XmlAttribute("fire")]
		[ProtoMember(6)]
		public bool fire
		{
			get { return _fire; }
			set { _fire = value; }
		}

		private global::IxneLix.Common.Config.ETaskItemType _item_type;
		[XmlAttribute("item_type")]
		[ProtoMember(9)]
		public global::IxneLix.Common.Config.ETaskItemType item_type
		{
			get { return _item_type; }
			set { _item_type = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeStaticItemData]{{id:{0}, prefab:{1}, indicator:{2}, fire:{3}, item_type:{4}}}", id, prefab, indicator, fire,item_type);
		}

	}
	[XmlType("PBAurorNodeActorAnimations")]
	[ProtoContract()]
	public partial class PBAurorNodeActorAnimations 
	{
		private int _id;
		[XmlAttribute("id")]
		[ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// The list tags are 6 and 7 rather than following id at 1. These numbers define the wire
		/// identity, so they must stay as they are for stored data to load.
		/// </summary>
		private List<string> _animation_names = new List<string>();
		[XmlElement("animation_names")]
		[ProtoMember(6)]
		public List<string> animation_names
		{
			get { return _animation_names; }
			set { _animation_names = value; }
		}

		private List<string> _emoji_names = new List<string>();
		[XmlElement("emoji_names")]
		[ProtoMember(7)]
		public List<string> emoji_names
		{
			get { return _emoji_names; }
			set { _emoji_names = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeActorAnimations]{{id:{0}, animation_names:{1}, emoji_names:{2}}}", id, list2string(animation_names), list2string(emoji_names));
		}

		private string list2string(System.Collections.IList list){
			int len = list.Count;
			string[] result = new string[len];
			for (int i = 0; i < len; i++) {
				result[i] = string.Format("{0}", list[i]);  
			}
			return "[" + string.Join(", ", result) + "]";
		}

	}
	[XmlType("PBAurorNodeCamera")]
	[ProtoContract()]
	public partial class PBAurorNodeCamera 
	{
		/// <summary>
		/// Both vectors start out null and stay null when the source leaves them out.
		/// </summary>
		private global::IxneLix.Common.Config.PBVector3 _camera_position;
		[XmlElement("camera_position")]
		[ProtoMember(1)]
		public global::IxneLix.Common.Config.PBVector3 camera_position
		{
			get { return _camera_position; }
			set { _camera_position = value; }
		}

		private global::IxneLix.Common.Config.PBVector3 _camera_rotation;
		[XmlElement("camera_rotation")]
		[ProtoMember(2)]
		public global::IxneLix.Common.Config.PBVector3 camera_rotation
		{
			get { return _camera_rotation; }
			set { _camera_rotation = value; }
		}

		private float _move_time;
		[XmlAttribute("move_time")]
		[ProtoMember(3)]
		public float move_time
		{
			get { return _move_time; }
			set { _move_time = value; }
		}

		/// <summary>
		/// Defaults to true through the initializer. protobuf-net skips a bool equal to its
		/// implicit default of false, so a false value would never be written, and on reading the
		/// initializer's true would remain. IsRequired forces the field to be written every time,
		/// so false survives a round trip.
		/// </summary>
		private bool _isLocal = true;
		[XmlAttribute("isLocal")]
		[ProtoMember(4, IsRequired = true)]
		public bool isLocal
		{
			get { return _isLocal; }
			set { _isLocal = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeCamera]{{camera_position:{0}, camera_rotation:{1}, move_time:{2}, isLocal:{3}}}", camera_position, camera_rotation, move_time, isLocal);
		}

	}
	[XmlType("PBAurorNodeCameraReparent")]
	[ProtoContract()]
	public partial class PBAurorNodeCameraReparent 
	{
		private global::IxneLix.Common.Config.PBVector3 _camera_position;
		[XmlElement("camera_position")]
		[ProtoMember(1)]
		public global::IxneLix.Common.Config.PBVector3 camera_position
		{
			get { return _camera_position; }
			set { _camera_position = value; }
		}

		private global::IxneLix.Common.Config.PBVector3 _camera_rotation;
		[XmlElement("camera_rotation")]
		[ProtoMember(2)]
		public global::IxneLix.Common.Config.PBVector3 camera_rotation
		{
			get { return _camera_rotation; }
			set { _camera_rotation = value; }
		}

		/// <summary>
		/// A plain string under tag 3, null when absent. Its format is not checked here.
		/// </summary>
		private string _parentPath;
		[XmlAttribute("parentPath")]
		[ProtoMember(3)]
		public string parentPath
		{
			get { return _parentPath; }
			set { _parentPath = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeCameraReparent]{{camera_position:{0}, camera_rotation:{1}, parentPath:{2}}}", camera_position, camera_rotation, parentPath);
		}

	}
	[XmlType("PBAurorNodeScreenMask")]
	[ProtoContract()]
	public partial class PBAurorNodeScreenMask 
	{
		/// <summary>
		/// Null unless set. ToString then prints an empty mask_color while fade_in and fade_out
		/// still show 0.
		/// </summary>
		private global::IxneLix.Common.Config.PBColor _mask_color;
		[XmlElement("mask_color")]
		[ProtoMember(1)]
		public global::IxneLix.Common.Config.PBColor mask_color
		{
			get { return _mask_color; }
			set { _mask_color = value; }
		}

		/// <summary>
		/// fade_in and fade_out are ints with no unit defined in this class, and both default to 0.
		/// </summary>
		private int _fade_in;
		[XmlAttribute("fade_in")]
		[ProtoMember(2)]
		public int fade_in
		{
			get { return _fade_in; }
			set { _fade_in = value; }
		}

		private int _fade_out;
		[XmlAttribute("fade_out")]
		[ProtoMember(3)]
		public int fade_out
		{
			get { return _fade_out; }
			set { _fade_out = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeScreenMask]{{mask_color:{0}, fade_in:{1}, fade_out:{2}}}", mask_color, fade_in, fade_out);
		}

	}
	[XmlType("PBAurorNodeMagicTime")]
	[ProtoContract()]
	public partial class PBAurorNodeMagicTime 
	{
		/// <summary>
		/// A single identifier under tag 1, with the same shape as PBAurorNodeCommonData1 but a
		/// distinct XML type name.
		/// </summary>
		private int _id;
		[XmlAttribute("id")]
		[ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeMagicTime]{{id:{0}}}", id);
		}

	}
	[XmlType("PBAurorNodeCharactorMove")]
	[ProtoContract()]
	public partial class PBAurorNodeCharactorMove 
	{
		/// <summary>
		/// id picks the subject by number, and to_pos and to_rotation give the target. Both vectors
		/// may be null if omitted, so readers should check them before use.
		/// </summary>
		private int _id;
		[XmlAttribute("id")]
		[ProtoMember(1)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		private global::IxneLix.Common.Config.PBVector3 _to_pos;
		[XmlElement("to_pos")]
		[ProtoMember(2)]
		public global::IxneLix.Common.Config.PBVector3 to_pos
		{
			get { return _to_pos; }
			set { _to_pos = value; }
		}

		private global::IxneLix.Common.Config.PBVector3 _to_rotation;
		[XmlElement("to_rotation")]
		[ProtoMember(3)]
		public global::IxneLix.Common.Config.PBVector3 to_rotation
		{
			get { return _to_rotation; }
			set { _to_rotation = value; }
		}
		public override string ToString()
		{
			return string.Format("[PBAurorNodeCharactorMove]{{id:{0}, to_pos:{1}, to_rotation:{2}}}", id, to_pos, to_rotation);
		}

	}

}
