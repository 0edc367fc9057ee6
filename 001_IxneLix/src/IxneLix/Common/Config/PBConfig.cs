/*
 * Defines plain data records that protobuf-net reads and writes by the numeric ProtoMember tags,
 * and that XmlSerializer maps to XML attributes and elements. Nested records, such as a cell
 * layer's sides and group info or a player profile's booster bag and task data, are held as object
 * references or as lists created when the object is built. Every property reads and writes its
 * backing field directly with no checks, so ranges and links between ids are left to the code that
 * fills and reads these records. The binary layout depends only on the tag numbers, not on the
 * order of declaration. Each type's ToString builds a one-line summary that recurses into nested
 * records and prints lists through a private list2string helper.
 */
namespace IxneLix.Common.Config {
	using System.Collections;
	using System.Collections.Generic;
	
	/// <summary>
	/// One layer of a board cell. It carries scalar settings, a list of PBLayerSide entries and an
	/// optional PBGroupInfo. In XML, the scalars become attributes of the PBCellLayer element and
	/// the side entries become child elements.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBCellLayer")]
	public  class PBCellLayer {
		
		/// <summary>
		/// Unsigned, so a chip id can never be negative; the value 0 is what a new layer holds
		/// until data sets it.
		/// </summary>
		private uint _chip_id;
		private int _block_grade;
		private uint _birth_pattern_id;
		private bool _havedoor;
		/// <summary>
		/// Starts as null; it stays null unless the source data carries a group_info entry.
		/// </summary>
		private global::IxneLix.Common.Config.PBGroupInfo _group_info;
		/// <summary>
		/// Built as an empty list, so a new layer reports zero sides rather than null; the public
		/// setter can still replace it with null.
		/// </summary>
		private List<PBLayerSide> _sides = new List<PBLayerSide>();
		
		public PBCellLayer() {
		}
		
		/// <summary>
		/// Tag 1 is the field's identity in the binary data; renumbering any tag in this class
		/// breaks reading of data that was already written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("chip_id")]
		public uint chip_id {
			get {
				return this._chip_id;
			}
			set {
				this._chip_id = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("block_grade")]
		public int block_grade {
			get {
				return this._block_grade;
			}
			set {
				this._block_grade = value;
			}
		}
		
		/// <summary>
		/// With XmlElementAttribute on a list, XmlSerializer writes one sibling element named sides
		/// per entry, with no wrapping element.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3)]
		[global::System.Xml.Serialization.XmlElementAttribute("sides")]
		public List<PBLayerSide> sides {
			get {
				return this._sides;
			}
			set {
				this._sides = value;
			}
		}
		
		/// <summary>
		/// Tag 5 follows 3 because tags 4, 6 and 7 are not used by this class; a new member must
		/// avoid every tag already used here.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("birth_pattern_id")]
		public uint birth_pattern_id {
			get {
				return this._birth_pattern_id;
			}
			set {
				this._birth_pattern_id = value;
			}
		}
		
		/// <summary>
		/// Declared before group_info but carries the higher tag, 9; the binary format follows tag
		/// numbers, so this order of declaration has no effect on it.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("havedoor")]
		public bool havedoor {
			get {
				return this._havedoor;
			}
			set {
				this._havedoor = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(8)]
		[global::System.Xml.Serialization.XmlElementAttribute("group_info")]
		public global::IxneLix.Common.Config.PBGroupInfo group_info {
			get {
				return this._group_info;
			}
			set {
				this._group_info = value;
			}
		}
		
		/// <summary>
		/// The doubled braces in the format string print literal braces. A null group_info prints
		/// as an empty value. A null sides list makes list2string throw.
		/// </summary>
		public override string ToString() {
			return string.Format("[PBCellLayer]{{chip_id:{0}, block_grade:{1}, sides:{2}, birth_pattern_id:{3}, havedoor:{4}, group_info:{5}}}", chip_id, block_grade, list2string(sides), birth_pattern_id, havedoor, group_info);
		}
		
		/// <summary>
		/// Prints each element through string.Format and joins them with ", " inside brackets. For
		/// example, two sides with grades 2 and 5 give "[[PBLayerSide]{grade:2},
		/// [PBLayerSide]{grade:5}]", and an empty list gives "[]". A null element becomes an empty
		/// string, while a null list throws when Count is read.
		/// </summary>
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				// Formatting through "{0}" calls the element's own ToString, so nested records
				// print their full summaries.
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A single side entry of a cell layer. It holds only a signed grade.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBLayerSide")]
	public  class PBLayerSide {
		
		private int _grade;
		
		public PBLayerSide() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("grade")]
		public int grade {
			get {
				return this._grade;
			}
			set {
				this._grade = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBLayerSide]{{grade:{0}}}", grade);
		}
	}
	
	/// <summary>
	/// Three signed integers that PBCellLayer carries as group_info. Nothing here links index to
	/// count or checks that index stays below count.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBGroupInfo")]
	public  class PBGroupInfo {
		
		private int _group;
		private int _index;
		private int _count;
		
		public PBGroupInfo() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("group")]
		public int group {
			get {
				return this._group;
			}
			set {
				this._group = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("index")]
		public int index {
			get {
				return this._index;
			}
			set {
				this._index = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(3)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("count")]
		public int count {
			get {
				return this._count;
			}
			set {
				this._count = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBGroupInfo]{{group:{0}, index:{1}, count:{2}}}", group, index, count);
		}
	}
	
	/// <summary>
	/// A pattern entry referenced by pattern_id. It holds a chip type, a list of PBChipInfo
	/// candidates and several numeric limits.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBBirthPattern")]
	public  class PBBirthPattern {
		
		private uint _pattern_id;
		/// <summary>
		/// An EChipType enum, written by protobuf-net under tag 2 and by XmlSerializer as the enum
		/// member's name in an attribute.
		/// </summary>
		private global::IxneLix.Common.Config.EChipType _pattern_type;
		private int _link;
		private int _max_drop;
		private bool _special;
		/// <summary>
		/// Starts empty; the class does not check for an empty list or duplicate chip entries.
		/// </summary>
		private List<PBChipInfo> _chips = new List<PBChipInfo>();
		
		public PBBirthPattern() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("pattern_id")]
		public uint pattern_id {
			get {
				return this._pattern_id;
			}
			set {
				this._pattern_id = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("pattern_type")]
		public global::IxneLix.Common.Config.EChipType pattern_type {
			get {
				return this._pattern_type;
			}
			set {
				this._pattern_type = value;
			}
		}
		
		/// <summary>
		/// The chips list uses tag 4, and tags 3 and 5 are unused between the scalar members.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4)]
		[global::System.Xml.Serialization.XmlElementAttribute("chips")]
		public List<PBChipInfo> chips {
			get {
				return this._chips;
			}
			set {
				this._chips = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(6)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("link")]
		public int link {
			get {
				return this._link;
			}
			set {
				this._link = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(7)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("max_drop")]
		public int max_drop {
			get {
				return this._max_drop;
			}
			set {
				this._max_drop = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(8)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("special")]
		public bool special {
			get {
				return this._special;
			}
			set {
				this._special = value;
			}
		}
		
		/// <summary>
		/// The chip entries print in list order through list2string; the remaining fields print
		/// with their default formatting.
		/// </summary>
		public override string ToString() {
			return string.Format("[PBBirthPattern]{{pattern_id:{0}, pattern_type:{1}, chips:{2}, link:{3}, max_drop:{4}, special:{5}}}", pattern_id, pattern_type, list2string(chips), link, max_drop, special);
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// One chip candidate in a PBBirthPattern. All three values are unsigned.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBChipInfo")]
	public  class PBChipInfo {
		
		private uint _chip_id;
		/// <summary>
		/// Unsigned here, while PBLayerSide.grade is a signed int; moving a value between the two
		/// needs a cast for negative or very large numbers.
		/// </summary>
		private uint _grade;
		private uint _weight;
		
		public PBChipInfo() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("chip_id")]
		public uint chip_id {
			get {
				return this._chip_id;
			}
			set {
				this._chip_id = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("grade")]
		public uint grade {
			get {
				return this._grade;
			}
			set {
				this._grade = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(3)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("weight")]
		public uint weight {
			// Unsigned, so it cannot be negative; zero is allowed and nothing here checks the
			// total across a pattern's chips.
			get {
				return this._weight;
			}
			set {
				this._weight = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBChipInfo]{{chip_id:{0}, grade:{1}, weight:{2}}}", chip_id, grade, weight);
		}
	}
	
	/// <summary>
	/// A lobby room entry carrying only protobuf tags. Without Xml attributes, XmlSerializer would
	/// fall back to elements named after the properties.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBLobbyCfg {
		
		private int _id;
		private global::IxneLix.Common.Config.ELobbyCfg _lobbyType;
		private string _name;
		private string _icon_name;
		/// <summary>
		/// base_fen, enter_minfen and enter_maxfen are signed ints, and nothing here checks that
		/// enter_minfen is not above enter_maxfen.
		/// </summary>
		private int _base_fen;
		private int _enter_minfen;
		private int _enter_maxfen;
		
		public PBLobbyCfg() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public int id {
			get {
				return this._id;
			}
			set {
				this._id = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		public global::IxneLix.Common.Config.ELobbyCfg lobbyType {
			get {
				return this._lobbyType;
			}
			set {
				this._lobbyType = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(3)]
		public string name {
			get {
				return this._name;
			}
			set {
				this._name = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(4)]
		public string icon_name {
			get {
				return this._icon_name;
			}
			set {
				this._icon_name = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(5)]
		public int base_fen {
			get {
				return this._base_fen;
			}
			set {
				this._base_fen = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(6)]
		public int enter_minfen {
			get {
				return this._enter_minfen;
			}
			set {
				this._enter_minfen = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(7)]
		public int enter_maxfen {
			get {
				return this._enter_maxfen;
			}
			set {
				this._enter_maxfen = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBLobbyCfg]{{id:{0}, lobbyType:{1}, name:{2}, icon_name:{3}, base_fen:{4}, enter_minfen:{5}, enter_maxfen:{6}}}", id, lobbyType, name, icon_name, base_fen, enter_minfen, enter_maxfen);
		}
	}
	
	/// <summary>
	/// A key, text and font triple; in XML all three are attributes, so a missing attribute leaves
	/// its property null.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBLocalizationText")]
	public  class PBLocalizationText {
		
		private string _key;
		private string _text;
		private string _font;
		
		public PBLocalizationText() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("key")]
		public string key {
			get {
				return this._key;
			}
			set {
				this._key = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("text")]
		public string text {
			get {
				return this._text;
			}
			set {
				this._text = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(3)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("font")]
		public string font {
			get {
				return this._font;
			}
			set {
				this._font = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBLocalizationText]{{key:{0}, text:{1}, font:{2}}}", key, text, font);
		}
	}
	
	/// <summary>
	/// A wrapper whose only member is the list of PBLocalizationText entries. It lets a whole text
	/// table be read or written as a single message, and in XML as repeated texts elements.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBLocalizationTexts")]
	public  class PBLocalizationTexts {
		
		private List<PBLocalizationText> _texts = new List<PBLocalizationText>();
		
		public PBLocalizationTexts() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlElementAttribute("texts")]
		public List<PBLocalizationText> texts {
			get {
				return this._texts;
			}
			set {
				this._texts = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBLocalizationTexts]{{texts:{0}}}", list2string(texts));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// Screen adaptation values for an id. They pair a float resolution_ratio with three signed
	/// offsets and a list of device strings.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBAdaptorInfo")]
	public  class PBAdaptorInfo {
		
		private string _id;
		/// <summary>
		/// A float, so a value read back from XML or binary may not print exactly as it was typed
		/// in source data.
		/// </summary>
		private float _resolution_ratio;
		private int _left;
		private int _right;
		private int _bottom;
		/// <summary>
		/// Plain strings, printed by list2string as they are; nothing here removes duplicate device
		/// entries.
		/// </summary>
		private List<string> _devices = new List<string>();
		
		public PBAdaptorInfo() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("id")]
		public string id {
			get {
				return this._id;
			}
			set {
				this._id = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("resolution_ratio")]
		public float resolution_ratio {
			get {
				return this._resolution_ratio;
			}
			set {
				this._resolution_ratio = value;
			}
		}
		
		/// <summary>
		/// Tag 3 sits between the scalar tags 2 and 4 even though the list is declared after them;
		/// only the tag numbers matter to the binary layout.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3)]
		[global::System.Xml.Serialization.XmlElementAttribute("devices")]
		public List<string> devices {
			get {
				return this._devices;
			}
			set {
				this._devices = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(4)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("left")]
		public int left {
			get {
				return this._left;
			}
			set {
				this._left = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(5)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("right")]
		public int right {
			get {
				return this._right;
			}
			set {
				this._right = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(6)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("bottom")]
		public int bottom {
			get {
				return this._bottom;
			}
			set {
				this._bottom = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBAdaptorInfo]{{id:{0}, resolution_ratio:{1}, devices:{2}, left:{3}, right:{4}, bottom:{5}}}", id, resolution_ratio, list2string(devices), left, right, bottom);
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A wrapper holding the list of PBAdaptorInfo entries, so the full set moves as one message or
	/// one XML document.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBAdaptorInfos")]
	public  class PBAdaptorInfos {
		
		private List<PBAdaptorInfo> _infos = new List<PBAdaptorInfo>();
		
		public PBAdaptorInfos() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlElementAttribute("infos")]
		public List<PBAdaptorInfo> infos {
			get {
				return this._infos;
			}
			set {
				this._infos = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBAdaptorInfos]{{infos:{0}}}", list2string(infos));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A wrapper holding the list of PBCommonIconInfo entries, read and written as one unit.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBCommonIconInfos")]
	public  class PBCommonIconInfos {
		
		private List<PBCommonIconInfo> _infos = new List<PBCommonIconInfo>();
		
		public PBCommonIconInfos() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlElementAttribute("infos")]
		public List<PBCommonIconInfo> infos {
			get {
				return this._infos;
			}
			set {
				this._infos = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBCommonIconInfos]{{infos:{0}}}", list2string(infos));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A bundle string with the list of icon name strings that belong to it.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlTypeAttribute("PBCommonIconInfo")]
	public  class PBCommonIconInfo {
		
		private string _bundle;
		private List<string> _icons = new List<string>();
		
		public PBCommonIconInfo() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		[global::System.Xml.Serialization.XmlAttributeAttribute("bundle")]
		public string bundle {
			get {
				return this._bundle;
			}
			set {
				this._bundle = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		[global::System.Xml.Serialization.XmlElementAttribute("icons")]
		public List<string> icons {
			get {
				return this._icons;
			}
			set {
				this._icons = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBCommonIconInfo]{{bundle:{0}, icons:{1}}}", bundle, list2string(icons));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// The texts for one language_type. Unlike PBLocalizationText, entries here use an int text_id
	/// and a path, and the class has no Xml attributes.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBLocalTextList {
		
		private string _language_type;
		private List<PBLocalText> _texts = new List<PBLocalText>();
		
		public PBLocalTextList() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public string language_type {
			get {
				return this._language_type;
			}
			set {
				this._language_type = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		public List<PBLocalText> texts {
			get {
				return this._texts;
			}
			set {
				this._texts = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBLocalTextList]{{language_type:{0}, texts:{1}}}", language_type, list2string(texts));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A single text entry keyed by an int text_id, and unique ids are not enforced here.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBLocalText {
		
		private int _text_id;
		private string _text;
		private string _path;
		
		public PBLocalText() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public int text_id {
			get {
				return this._text_id;
			}
			set {
				this._text_id = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		public string text {
			get {
				return this._text;
			}
			set {
				this._text = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(3)]
		public string path {
			get {
				return this._path;
			}
			set {
				this._path = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBLocalText]{{text_id:{0}, text:{1}, path:{2}}}", text_id, text, path);
		}
	}
	
	/// <summary>
	/// A timed event entry with an id, a mode and a list of integer points.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBMagicTime {
		
		private int _id;
		/// <summary>
		/// Initialised to EModeType.Mode_Base, so a new instance starts in that mode rather than at
		/// the enum's zero value.
		/// </summary>
		private global::IxneLix.Common.Config.EModeType _mode = global::IxneLix.Common.Config.EModeType.Mode_Base;
		private List<int> _active_points = new List<int>();
		
		public PBMagicTime() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public int id {
			get {
				return this._id;
			}
			set {
				this._id = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		public global::IxneLix.Common.Config.EModeType mode {
			get {
				return this._mode;
			}
			set {
				this._mode = value;
			}
		}
		
		/// <summary>
		/// A plain list of ints; entries keep the order in which they were added or read.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3)]
		public List<int> active_points {
			get {
				return this._active_points;
			}
			set {
				this._active_points = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBMagicTime]{{id:{0}, mode:{1}, active_points:{2}}}", id, mode, list2string(active_points));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A wrapper holding every PBMagicTime entry in a single list.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBMagicTimes {
		
		private List<PBMagicTime> _magictimes = new List<PBMagicTime>();
		
		public PBMagicTimes() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public List<PBMagicTime> magictimes {
			get {
				return this._magictimes;
			}
			set {
				this._magictimes = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBMagicTimes]{{magictimes:{0}}}", list2string(magictimes));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A world map entry. It holds text fields and four integer lists (levels, rewards, rooms,
	/// next) plus a single milestone number.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBMap {
		
		private int _id;
		private string _location;
		private string _name;
		private string _icon;
		private string _description;
		/// <summary>
		/// The four list fields start empty. Their ints are not checked against any other table
		/// here, so an id that matches nothing is stored as it is.
		/// </summary>
		private List<int> _levels = new List<int>();
		private List<int> _rewards = new List<int>();
		private List<int> _rooms = new List<int>();
		private int _milestone;
		private List<int> _next = new List<int>();
		
		public PBMap() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public int id {
			get {
				return this._id;
			}
			set {
				this._id = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		public string location {
			get {
				return this._location;
			}
			set {
				this._location = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(3)]
		public string name {
			get {
				return this._name;
			}
			set {
				this._name = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(4)]
		public string icon {
			get {
				return this._icon;
			}
			set {
				this._icon = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(5)]
		public string description {
			get {
				return this._description;
			}
			set {
				this._description = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(6)]
		public List<int> levels {
			get {
				return this._levels;
			}
			set {
				this._levels = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(7)]
		public List<int> rewards {
			get {
				return this._rewards;
			}
			set {
				this._rewards = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(8)]
		public List<int> rooms {
			get {
				return this._rooms;
			}
			set {
				this._rooms = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(9)]
		public int milestone {
			get {
				return this._milestone;
			}
			set {
				this._milestone = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(10)]
		public List<int> next {
			get {
				return this._next;
			}
			set {
				this._next = value;
			}
		}
		
		/// <summary>
		/// Prints the four lists through list2string, each in its own brackets. For example, levels
		/// [1, 2] and empty rewards give "levels:[1, 2], rewards:[]".
		/// </summary>
		public override string ToString() {
			return string.Format("[PBMap]{{id:{0}, location:{1}, name:{2}, icon:{3}, description:{4}, levels:{5}, rewards:{6}, rooms:{7}, milestone:{8}, next:{9}}}", id, location, name, icon, description, list2string(levels), list2string(rewards), list2string(rooms), milestone, list2string(next));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A wrapper holding the list of PBMap entries as one message.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBMaps {
		
		private List<PBMap> _maps = new List<PBMap>();
		
		public PBMaps() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public List<PBMap> maps {
			get {
				return this._maps;
			}
			set {
				this._maps = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBMaps]{{maps:{0}}}", list2string(maps));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// Starter settings: a whole PBPlayerProfile plus two lists of integer ids.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBNewbiesConfig {
		
		/// <summary>
		/// Starts null; ToString then prints an empty newbie_profile value instead of failing.
		/// </summary>
		private global::IxneLix.Common.Config.PBPlayerProfile _newbie_profile;
		private List<int> _newbie_task_id = new List<int>();
		private List<int> _newbie_mail_id = new List<int>();
		
		public PBNewbiesConfig() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public global::IxneLix.Common.Config.PBPlayerProfile newbie_profile {
			get {
				return this._newbie_profile;
			}
			set {
				this._newbie_profile = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		public List<int> newbie_task_id {
			get {
				return this._newbie_task_id;
			}
			set {
				this._newbie_task_id = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(3)]
		public List<int> newbie_mail_id {
			get {
				return this._newbie_mail_id;
			}
			set {
				this._newbie_mail_id = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBNewbiesConfig]{{newbie_profile:{0}, newbie_task_id:{1}, newbie_mail_id:{2}}}", newbie_profile, list2string(newbie_task_id), list2string(newbie_mail_id));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A player record made of four nested objects and a level number; each nested object is null
	/// until set.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBPlayerProfile {
		
		/// <summary>
		/// Tag 1 is account, and the next member uses tag 3; tag 2 is unused in this class, so data
		/// written under tag 2 has no member here to read it into.
		/// </summary>
		private global::IxneLix.Common.Config.PBUserAccount _account;
		private int _current_level_no;
		private global::IxneLix.Common.Config.PBBoosterBag _booster_bag;
		private global::IxneLix.Common.Config.PBPlayerTaskData _task_data;
		private global::IxneLix.Common.Config.PBPlayerBalance _balance;
		
		public PBPlayerProfile() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public global::IxneLix.Common.Config.PBUserAccount account {
			get {
				return this._account;
			}
			set {
				this._account = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(3)]
		public int current_level_no {
			get {
				return this._current_level_no;
			}
			set {
				this._current_level_no = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(4)]
		public global::IxneLix.Common.Config.PBBoosterBag booster_bag {
			get {
				return this._booster_bag;
			}
			set {
				this._booster_bag = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(5)]
		public global::IxneLix.Common.Config.PBPlayerTaskData task_data {
			get {
				return this._task_data;
			}
			set {
				this._task_data = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(6)]
		public global::IxneLix.Common.Config.PBPlayerBalance balance {
			get {
				return this._balance;
			}
			set {
				this._balance = value;
			}
		}
		
		/// <summary>
		/// The nested objects print through their own ToString calls, so a filled profile produces
		/// one long line that includes every booster and task record.
		/// </summary>
		public override string ToString() {
			return string.Format("[PBPlayerProfile]{{account:{0}, current_level_no:{1}, booster_bag:{2}, task_data:{3}, balance:{4}}}", account, current_level_no, booster_bag, task_data, balance);
		}
	}
	
	/// <summary>
	/// Groups task records into four separate lists, each with its own tag from 1 to 4. A record's
	/// list decides its group, because no group field appears here.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBPlayerTaskData {
		
		private List<PBTaskRecord> _milestones = new List<PBTaskRecord>();
		private List<PBTaskRecord> _quests = new List<PBTaskRecord>();
		private List<PBTaskRecord> _stories = new List<PBTaskRecord>();
		private List<PBTaskRecord> _achievements = new List<PBTaskRecord>();
		
		public PBPlayerTaskData() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public List<PBTaskRecord> milestones {
			get {
				return this._milestones;
			}
			set {
				this._milestones = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		public List<PBTaskRecord> quests {
			get {
				return this._quests;
			}
			set {
				this._quests = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(3)]
		public List<PBTaskRecord> stories {
			get {
				return this._stories;
			}
			set {
				this._stories = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(4)]
		public List<PBTaskRecord> achievements {
			get {
				return this._achievements;
			}
			set {
				this._achievements = value;
			}
		}
		
		public override string ToString() {
			// Prints all four lists in tag order, and an empty group shows as "[]".
			return string.Format("[PBPlayerTaskData]{{milestones:{0}, quests:{1}, stories:{2}, achievements:{3}}}", list2string(milestones), list2string(quests), list2string(stories), list2string(achievements));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A wrapper around the list of PBBoosterChip entries. Nothing merges two entries that share a
	/// chip_id.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBBoosterBag {
		
		private List<PBBoosterChip> _booster = new List<PBBoosterChip>();
		
		public PBBoosterBag() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public List<PBBoosterChip> booster {
			get {
				return this._booster;
			}
			set {
				this._booster = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBBoosterBag]{{booster:{0}}}", list2string(booster));
		}
		
		private string list2string(IList list)
		{
			int max = list.Count;
			string[] s = new string[max];
			for(int i = 0; i < max; i++)
			{
				s[i] = string.Format("{0}", list[i]);
			}
			return "[" + string.Join(", ", s) + "]";
		}
	}
	
	/// <summary>
	/// A chip id paired with a count, both unsigned.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public  class PBBoosterChip {
		
		private uint _chip_id;
		/// <summary>
		/// Unsigned, so a count below zero cannot be stored, and subtracting past zero in uint
		/// arithmetic wraps to a large value unless checked by the caller.
		/// </summary>
		private uint _quantity;
		
		public PBBoosterChip() {
		}
		
		[global::ProtoBuf.ProtoMember(1)]
		public uint chip_id {
			get {
				return this._chip_id;
			}
			set {
				this._chip_id = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2)]
		public uint quantity {
			get {
				return this._quantity;
			}
			set {
				this._quantity = value;
			}
		}
		
		public override string ToString() {
			return string.Format("[PBBoosterChip]{{chip_id:{0}, quantity:{1}}}", chip_id, quantity);
		}
	}
}
