/*
 * Describes scene tutorials as config for XmlSerializer and protobuf-net. A PBSceneTutorial has a
 * string id, a folder, a repeat flag and an ordered list of PBSceneTutorialSteps. Each step holds
 * its own index, a trigger type with a triggerID, a finish type, an optional PBTutorialDialog,
 * object names in dependObj and sourceObj, mask opacity settings and a list of PBTutorialArrows.
 * The step's protobuf tags do not follow declaration order, so the tag on each property, not its
 * place in the class, fixes its binary identity. ToString nests from the tutorial to its steps,
 * and each step prints its dialog and arrows through their own ToString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ProtoBuf;


namespace IxneLix.Common.Config
{
	[Serializable, ProtoBuf.ProtoContract(Name=@"PBSceneTutorialSteps")]
	[XmlTypeAttribute(TypeName="PBSceneTutorialSteps")]
	public class PBSceneTutorialSteps
	{
		/// <summary>
		/// Declared first but tagged 8. The step's position in the steps list and this index are
		/// separate values, and nothing in this class keeps them in agreement.
		/// </summary>
		[global::System.Xml.Serialization.XmlAttributeAttribute("index")]
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint index
		{
			get { return _index; }
			set { _index = value; }
		}
		private uint _index = default(uint);
		
		[global::System.Xml.Serialization.XmlAttributeAttribute("trigger_type")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"trigger_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ETutorialStepTriggerType trigger_type
		{
			get { return _trigger_type; }
			set { _trigger_type = value; }
		}
		/// <summary>
		/// Starts at ET_Level instead of default(...), so a step whose XML or protobuf input omits
		/// trigger_type keeps ET_Level.
		/// </summary>
		private ETutorialStepTriggerType _trigger_type = ETutorialStepTriggerType.ET_Level;

		[global::System.Xml.Serialization.XmlAttributeAttribute("triggerID")]
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"triggerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint triggerID
		{
			get { return _triggerID; }
			set { _triggerID = value; }
		}
		private uint _triggerID = default(uint);
		
		[global::System.Xml.Serialization.XmlAttributeAttribute("finish_type")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"finish_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ETutorialStepFinishType finish_type
		{
			get { return _finish_type; }
			set { _finish_type = value; }
		}
		private ETutorialStepFinishType _finish_type = default(ETutorialStepFinishType);

		/// <summary>
		/// Stays null unless the input supplies a dialog element. In that case ToString prints
		/// "dialog:" followed by empty text.
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("dialog")]
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dialog", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public PBTutorialDialog dialog
		{
			get { return _dialog; }
			set { _dialog = value; }
		}
		private PBTutorialDialog _dialog = default(PBTutorialDialog);
		
		[global::System.Xml.Serialization.XmlAttributeAttribute("tap_on_bonus")]
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"tap_on_bonus", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool tap_on_bonus
		{
			get { return _tap_on_bonus; }
			set { _tap_on_bonus = value; }
		}
		private bool _tap_on_bonus = default(bool);
		
		[global::System.Xml.Serialization.XmlAttributeAttribute("dependObj")]
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"dependObj", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string dependObj
		{
			get { return _dependObj; }
			set { _dependObj = value; }
		}
		private string _dependObj = default(string);
		
		[global::System.Xml.Serialization.XmlAttributeAttribute("sourceObj")]
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"sourceObj", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string sourceObj
		{
			get { return _sourceObj; }
			set { _sourceObj = value; }
		}
		private string _sourceObj = default(string);
		
		/// <summary>
		/// FixedSize keeps the float as four bytes under wire type 5. Its key is (10&lt;&lt;3)|5 =
		/// 85, a single byte.
		/// </summary>
		[global::System.Xml.Serialization.XmlAttributeAttribute("maskOpacity")]
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"maskOpacity", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public float maskOpacity
		{
			get { return _maskOpacity; }
			set { _maskOpacity = value; }
		}
		private float _maskOpacity = default(float);
		
		/// <summary>
		/// Nothing in this class links this flag to maskOpacity; each value is stored
		/// independently.
		/// </summary>
		[global::System.Xml.Serialization.XmlAttributeAttribute("IfMaskOpacity")]
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"IfMaskOpacity", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool IfMaskOpacity
		{
			get { return _IfMaskOpacity; }
			set { _IfMaskOpacity = value; }
		}
		private bool _IfMaskOpacity = default(bool);

		/// <summary>
		/// Tag 5 places arrows between tap_on_bonus and dependObj by tag number, though the
		/// property is declared last. In XML each arrow is a separate "arrows" element.
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute("arrows")]
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"arrows", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBTutorialArrows> arrows
		{
			get { return _arrows; }
			set { _arrows = value; }
		}
		private List<PBTutorialArrows> _arrows = new List<PBTutorialArrows>();

		public override string ToString()
		{
			// Prints eleven fields. A null dialog, dependObj or sourceObj prints as empty text,
			// and arrows go through list2string.
			return string.Format("[PBSceneTutorialSteps]{{index:{0}, trigger_type:{1}, triggerID:{2}, finish_type:{3}, dialog:{4}, tap_on_bonus:{5}, dependObj:{6}, sourceObj:{7}, maskOpacity:{8}, IfMaskOpacity:{9}, arrows:{10}}}", index, trigger_type, triggerID, finish_type, dialog, tap_on_bonus, dependObj, sourceObj, maskOpacity, IfMaskOpacity, list2string(arrows));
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

	[Serializable, ProtoBuf.ProtoContract(Name=@"PBSceneTutorial")]
	[XmlTypeAttribute(TypeName="PBSceneTutorial")]
	public class PBSceneTutorial
	{

		/// <summary>
		/// The tutorial id is a string, unlike the int ids in the other config types here, so it
		/// uses the default string format under tag 1.
		/// </summary>
		[global::System.Xml.Serialization.XmlAttributeAttribute("id")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		private string _id = default(string);

		[global::System.Xml.Serialization.XmlAttributeAttribute("folder")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"folder", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string folder
		{
			get { return _folder; }
			set { _folder = value; }
		}
		private string _folder = default(string);

		[global::System.Xml.Serialization.XmlAttributeAttribute("repeat")]
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"repeat", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool repeat
		{
			get { return _repeat; }
			set { _repeat = value; }
		}
		private bool _repeat = default(bool);

		[global::System.Xml.Serialization.XmlElementAttribute("steps")]
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"steps", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PBSceneTutorialSteps> steps
		{
			get { return _steps; }
			set { _steps = value; }
		}
		/// <summary>
		/// Steps keep the order they have in the input, because XML and protobuf both read repeated
		/// entries in sequence and append them to this list.
		/// </summary>
		private List<PBSceneTutorialSteps> _steps = new List<PBSceneTutorialSteps>();

		public override string ToString()
		{
			return string.Format("[PBSceneTutorial]{{id:{0}, folder:{1}, repeat:{2}, steps:{3}}}", id, folder, repeat, list2string(steps));
		}
		
		/// <summary>
		/// Uses the same formatting as the step's helper, "{0}" per item, so a tutorial with two
		/// steps prints "steps:[&lt;step1&gt;, &lt;step2&gt;]".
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
