/*
 * Describes timelines as serializable config. PBTimelines wraps PBTimeline entries, and each
 * timeline has a string id, a prefab string, int lists show_characters and hide_characters, string
 * lists open_ui and close_ui, and a list of PBTimelineTrack bindings. Each track is a key, a mount
 * string and an ESceneResouceType. The same attributes drive both formats: in XmlSerializer the
 * lists become repeated child elements, and in protobuf-net each property keeps a fixed tag.
 * ToString cascades from the container through each timeline, which formats all five of its lists
 * with list2string, down to each track.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ProtoBuf;


namespace IxneLix.Common.Config
{
	[Serializable, ProtoBuf.ProtoContract(Name=@"PBTimelineTrack")]
	[XmlTypeAttribute(TypeName="PBTimelineTrack")]
	public class PBTimelineTrack
	{
		
		[global::System.Xml.Serialization.XmlAttributeAttribute("key")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string key
		{
			get { return _key; }
			set { _key = value; }
		}
		private string _key = default(string);

		[global::System.Xml.Serialization.XmlAttributeAttribute("mount")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mount", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string mount
		{
			get { return _mount; }
			set { _mount = value; }
		}
		private string _mount = default(string);

		[global::System.Xml.Serialization.XmlAttributeAttribute("type")]
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ESceneResouceType type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>
		/// Starts at SceneRT_GO, so a track whose input omits type keeps that member.
		/// </summary>
		private ESceneResouceType _type = ESceneResouceType.SceneRT_GO;

		public override string ToString()
		{
			return string.Format("[PBTimelineTrack]{{key:{0}, mount:{1}, type:{2}}}", key, mount, type);
		}
	}

	[Serializable, ProtoBuf.ProtoContract(Name=@"PBTimeline")]
	[XmlTypeAttribute(TypeName="PBTimeline")]
	public class PBTimeline
	{

		[global::System.Xml.Serialization.XmlAttributeAttribute("id")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		private string _id = default(string);

		[global::System.Xml.Serialization.XmlAttributeAttribute("prefab")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"prefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string prefab
		{
			get { return _prefab; }
			set { _prefab = value; }
		}
		private string _prefab = default(string);

		/// <summary>
		/// Character ids are written one per show_characters element in XML and under tag 5 in
		/// protobuf. The ints 2 and 5 print as "show_characters:[2, 5]".
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("show_characters")]
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"show_characters", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public List<int> show_characters
		{
			get { return _show_characters; }
			set { _show_characters = value; }
		}
		private List<int> _show_characters = new List<int>();

		/// <summary>
		/// Tag 6 keeps hidden ids apart from shown ones. The same id may appear in both lists,
		/// because nothing here checks for overlap.
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("hide_characters")]
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"hide_characters", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public List<int> hide_characters
		{
			get { return _hide_characters; }
			set { _hide_characters = value; }
		}
		private List<int> _hide_characters = new List<int>();

		/// <summary>
		/// Each string becomes its own open_ui element. ToString shows the strings unquoted, so a
		/// string that contains ", " reads like two entries.
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("open_ui")]
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"open_ui", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<string> open_ui
		{
			get { return _open_ui; }
			set { _open_ui = value; }
		}
		private List<string> _open_ui = new List<string>();

		[global::System.Xml.Serialization.XmlElementAttribute("close_ui")]
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"close_ui", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<string> close_ui
		{
			get { return _close_ui; }
			set { _close_ui = value; }
		}
		private List<string> _close_ui = new List<string>();

		/// <summary>
		/// Uses tag 10. Each PBTimelineTrack is a nested protobuf message and a bindings child
		/// element in XML, and its key, mount and type print in that order.
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("bindings")]
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"bindings", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBTimelineTrack> bindings
		{
			get { return _bindings; }
			set { _bindings = value; }
		}
		private List<PBTimelineTrack> _bindings = new List<PBTimelineTrack>();

		public override string ToString()
		{
			// Runs five lists through list2string. An empty timeline prints "show_characters:[],
			// hide_characters:[], open_ui:[], close_ui:[], bindings:[]".
			return string.Format("[PBTimeline]{{id:{0}, prefab:{1}, show_characters:{2}, hide_characters:{3}, open_ui:{4}, close_ui:{5}, bindings:{6}}}", id, prefab, list2string(show_characters), list2string(hide_characters), list2string(open_ui), list2string(close_ui), list2string(bindings));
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

	[Serializable, ProtoBuf.ProtoContract(Name=@"PBTimelines")]
	[XmlTypeAttribute(TypeName="PBTimelines")]
	public class PBTimelines
	{

		[global::System.Xml.Serialization.XmlElementAttribute("timelines")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"timelines", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBTimeline> timelines
		{
			get { return _timelines; }
			set { _timelines = value; }
		}
		/// <summary>
		/// Empty at construction. Assigning null here makes ToString throw when list2string reads
		/// Count.
		/// </summary>
		private List<PBTimeline> _timelines = new List<PBTimeline>();

		public override string ToString()
		{
			return string.Format("[PBTimelines]{{timelines:{0}}}", list2string(timelines));
		}

		/// <summary>
		/// A list of two timelines gives "timelines:[[PBTimeline]{...}, [PBTimeline]{...}]", with
		/// each inner text coming from PBTimeline.ToString.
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
