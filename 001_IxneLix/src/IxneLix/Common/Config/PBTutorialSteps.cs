/*
 * Describes one tutorial step as data loadable from protobuf or XML. Scalar settings become XML
 * attributes, while the dialog and the three lists become child elements. Arrow, kite-fly and cell
 * entries sit in lists of their own types. ToString flattens the whole step, including every list
 * entry, into one line by way of list2string.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	[XmlTypeAttribute(TypeName="PBTutorialSteps")]
	[global::ProtoBuf.ProtoContract()]
	public class PBTutorialSteps 
	{
	
		private uint _index;
		private uint _move;
		private ETutorialStepFinishType _finish_type;
		private PBTutorialDialog _dialog;
		private bool _tap_on_bonus;
		/// <summary>
		/// The lists start empty, so a freshly built or deserialized step can be enumerated at
		/// once. ToString reads Count on each list, so it needs these to stay non-null.
		/// </summary>
		private List<PBTutorialArrows> _arrows = new List<PBTutorialArrows>();
		private List<PBTutorialKiteFly> _kiteflys = new List<PBTutorialKiteFly>();
		private List<PBTutorialCells> _cells = new List<PBTutorialCells>();
	
		/// <summary>
		/// Field numbers need not follow declaration order: index is field 8, while the other
		/// members use 1 to 7.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="index")]
		public uint index
		{
			get { return _index; }
			set { _index = value; }
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="move")]
		public uint move
		{
			get { return _move; }
			set { _move = value; }
		}
	
		[global::ProtoBuf.ProtoMember(2)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="finish_type")]
		public ETutorialStepFinishType finish_type
		{
			get { return _finish_type; }
			set { _finish_type = value; }
		}
	
		/// <summary>
		/// dialog is a reference with no initializer, so it stays null when absent from the input,
		/// and ToString then prints it as empty.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3)]
		[System.Xml.Serialization.XmlElement(ElementName="dialog")]
		public PBTutorialDialog dialog
		{
			get { return _dialog; }
			set { _dialog = value; }
		}
	
		[global::ProtoBuf.ProtoMember(4)]
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="tap_on_bonus")]
		public bool tap_on_bonus
		{
			get { return _tap_on_bonus; }
			set { _tap_on_bonus = value; }
		}
	
		/// <summary>
		/// XmlElement on a list makes XmlSerializer write each entry as its own sibling "arrows"
		/// element, with no wrapping element.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5)]
		[System.Xml.Serialization.XmlElement(ElementName="arrows")]
		public List<PBTutorialArrows> arrows
		{
			get { return _arrows; }
			set { _arrows = value; }
		}
	
		[global::ProtoBuf.ProtoMember(6)]
		[System.Xml.Serialization.XmlElement(ElementName="kiteflys")]
		public List<PBTutorialKiteFly> kiteflys
		{
			get { return _kiteflys; }
			set { _kiteflys = value; }
		}
	
		[global::ProtoBuf.ProtoMember(7)]
		[System.Xml.Serialization.XmlElement(ElementName="cells")]
		public List<PBTutorialCells> cells
		{
			get { return _cells; }
			set { _cells = value; }
		}
		
		public override string ToString ()
		{
			return string.Format ("[PBTutorialSteps]{{index:{0}, move:{1}, finish_type:{2}, dialog:{3}, tap_on_bonus:{4}, arrows:{5}, kiteflys:{6}, cells:{7}}}", index, move, finish_type, dialog, tap_on_bonus, list2string(arrows), list2string(kiteflys), list2string(cells));
		}

		/// <summary>
		/// Formats each entry with its own ToString and joins them. For example, two cells give
		/// "[[PBTutorialCells]{...}, [PBTutorialCells]{...}]" and an empty list gives "[]". Null
		/// entries format as empty text.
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
}
