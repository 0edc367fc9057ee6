/*
 * Defines configuration records that can be read and written both by protobuf-net, through the
 * ProtoContract and ProtoMember tags, and by XmlSerializer, through the XmlType, XmlAttribute and
 * XmlElement names. Container classes such as PBCards, PBChapters, PBBankBases, PBCharacterActions
 * and PBCharacterAnimations hold lists of item classes, and those lists become repeated XML
 * elements or repeated protobuf fields. The properties only read and write their backing fields,
 * so no validation or cross-field rule runs at load time. Each ToString builds a one-line dump for
 * logging, and container dumps nest by formatting every element through its own ToString.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;


namespace IxneLix.Common.Config
{
	#region BubbleConfig.xml
	/// <summary>
	/// Serializable by protobuf-net and XmlSerializer; the XmlType name is the element name
	/// XmlSerializer expects, so renaming the C# class alone does not change the data format.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBAurorNodeBubble")]
	public class PBAurorNodeBubble
	{
		private int _id;
		private string _content;
		private int _bubbuleType;
		private string _key;
		/// <summary>
		/// Starts at 2 so that an XML record with no lifespan attribute keeps 2 after XmlSerializer
		/// loads it, because the serializer only assigns attributes that are present.
		/// </summary>
		private float _lifespan = 2f;


		/// <summary>
		/// The ProtoMember number is the protobuf field tag, not the position in the class, so tags
		/// must stay unique and unchanged once data has been written, or stored data will load into
		/// the wrong fields.
		/// </summary>
		[ProtoMember(1)]
		[System.Xml.Serialization.XmlAttribute("id")]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		[ProtoMember(2)]
		[System.Xml.Serialization.XmlAttribute("content")]
		public string content
		{
			get { return _content; }
			set { _content = value; }
		}

		/// <summary>
		/// Tag 3 goes to lifespan although bubbuleType is declared before it; the wire layout
		/// follows these numbers, not declaration order.
		/// </summary>
		[ProtoMember(3)]
		[System.Xml.Serialization.XmlAttribute("lifespan")]
		public float lifespan
		{
			get { return _lifespan; }
			set { _lifespan = value; }
		}

		[ProtoMember(4)]
		[System.Xml.Serialization.XmlAttribute("bubbuleType")]
		public int bubbuleType
		{
			get { return _bubbuleType; }
			set { _bubbuleType = value; }
		}

		[ProtoMember(5)]
		[System.Xml.Serialization.XmlAttribute("key")]
		public string key
		{
			get { return _key; }
			set { _key = value; }
		}


		/// <summary>
		/// The doubled braces in the format string print as single literal braces, so id 5 and
		/// content "hi" with the other fields unset give "[PBAurorNodeBubble]{id:5, content:hi,
		/// lifespan:2, bubbuleType:0, key:}", because a null argument formats as empty text.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[PBAurorNodeBubble]{{id:{0}, content:{1}, lifespan:{2}, bubbuleType:{3}, key:{4}}}", this.id, this.content, this.lifespan, this.bubbuleType, this.key);
		}
	}
	#endregion
	
	#region GuiUIConfig.xml
	/// <summary>
	/// Holds a UI name and two flags; both bools default to false when the XML attributes or
	/// protobuf fields are absent.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBAurorNodeUI")]
	public class PBAurorNodeUI
	{
		private string _ui_name;
		private bool _is_close;
		private bool _playAnimation;

		/// <summary>
		/// XmlAttribute maps the property to an attribute named ui_name on the PBAurorNodeUI
		/// element, so the XML spelling must match exactly, including the underscore.
		/// </summary>
		[ProtoMember(1)]
		[System.Xml.Serialization.XmlAttribute("ui_name")]
		public string ui_name
		{
			get { return _ui_name; }
			set { _ui_name = value; }
		}

		[ProtoMember(2)]
		[System.Xml.Serialization.XmlAttribute("is_close")]
		public bool is_close
		{
			get { return _is_close; }
			set { _is_close = value; }
		}

		[ProtoMember(3)]
		[System.Xml.Serialization.XmlAttribute("playAnimation")]
		public bool playAnimation
		{
			get { return _playAnimation; }
			set { _playAnimation = value; }
		}

		public override string ToString()
		{
			return string.Format("[PBAurorNodeUI]{{ui_name:{0}, is_close:{1}, playAnimation:{2}}}", this.ui_name, this.is_close, this.playAnimation);
		}
	}
	#endregion
	
	#region RandomNode.xml
	/// <summary>
	/// Wraps a list of strings; each string is written as its own out_ports element, with no
	/// enclosing list element.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBAurorNodeRandom")]
	public class PBAurorNodeRandom
	{
		/// <summary>
		/// Starts as an empty list so that ToString and callers can read Count without a null
		/// check, unless the setter is later given null.
		/// </summary>
		private List<string> _out_ports = new List<string>();

		/// <summary>
		/// XmlElement on a collection makes XmlSerializer emit one out_ports element per item, for
		/// example two entries give two sibling out_ports elements, and protobuf-net writes the
		/// items as repeated field 1.
		/// </summary>
		[ProtoMember(1)]
		[System.Xml.Serialization.XmlElement("out_ports")]
		public List<string> out_ports
		{
			get { return _out_ports; }
			set { _out_ports = value; }
		}


		public override string ToString()
		{
			return string.Format("[PBAurorNodeRandom]{{out_ports:{0}}}", this.list2string(this.out_ports));
		}

		/// <summary>
		/// Turns any IList into "[a, b, c]" text; an empty list gives "[]" and a null list throws,
		/// since Count is read directly.
		/// </summary>
		private string list2string(System.Collections.IList list)
		{
			// One slot per item so that string.Join can insert ", " only between items, never
			// after the last one.
			string[] tempStringBuilders = new string[list.Count];

			for (int i = 0; i < list.Count; i++)
			{
				// Formatting through "{0}" instead of calling ToString avoids a
				// NullReferenceException on null items, which become empty text, so ["x", null]
				// prints as "[x, ]".
				tempStringBuilders[i] = string.Format("{0}", list[i]);
			}

			// Square brackets mark the list bounds inside the outer braces, which keeps nested
			// dumps readable.
			return "[" + string.Join(", ", tempStringBuilders) + "]";
		}
	}
	#endregion
	
	#region StoryCharacterConfig.xml
	/// <summary>
	/// Four independent values keyed by id; nothing here relates alpha to time or checks that alpha
	/// stays in any range.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBCharacterAlpha")]
	public class PBCharacterAlpha
	{
		private int _id;
		private bool _IsLocal;
		private float _alpha;
		private float _time;

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlAttribute("id")]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		[ProtoMember(2)]
		[System.Xml.Serialization.XmlAttribute("IsLocal")]
		public bool IsLocal
		{
			get { return _IsLocal; }
			set { _IsLocal = value; }
		}

		[ProtoMember(3)]
		[System.Xml.Serialization.XmlAttribute("alpha")]
		public float alpha
		{
			get { return _alpha; }
			set { _alpha = value; }
		}

		[ProtoMember(4)]
		[System.Xml.Serialization.XmlAttribute("time")]
		public float time
		{
			get { return _time; }
			set { _time = value; }
		}


		public override string ToString()
		{
			return string.Format("[PBCharacterAlpha]{{id:{0}, IsLocal:{1}, alpha:{2}, time:{3}}}", this.id, this.IsLocal, this.alpha, this.time);
		}
	}
	#endregion
	

	#region BankConfig.xml
	/// <summary>
	/// Top-level holder for bank entries; XML items appear as repeated BankBases elements, each
	/// with the PBBankBase attributes.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBBankBases")]
	public class PBBankBases
	{
		/// <summary>
		/// Initialised empty so that an XML document with no BankBases elements still yields a
		/// usable empty list instead of null.
		/// </summary>
		private List<PBBankBase> _BankBases = new List<PBBankBase>();

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlElement("BankBases")]
		public List<PBBankBase> BankBases
		{
			get { return _BankBases; }
			set { _BankBases = value; }
		}


		public override string ToString()
		{
			// list2string formats each PBBankBase through its own ToString, so two entries print
			// as "[PBBankBases]{BankBases:[[PBBankBase]{...}, [PBBankBase]{...}]}".
			return string.Format("[PBBankBases]{{BankBases:{0}}}", this.list2string(this.BankBases));
		}

		private string list2string(System.Collections.IList list)
		{
			string[] tempStringBuilders = new string[list.Count];

			for (int i = 0; i < list.Count; i++)
			{
				tempStringBuilders[i] = string.Format("{0}", list[i]);
			}

			return "[" + string.Join(", ", tempStringBuilders) + "]";
		}
	}
	#endregion
	
	#region BankBase.xml
	/// <summary>
	/// Nine fields mapped one-to-one to XML attributes and protobuf tags 1 to 9; price and bonus_id
	/// are kept as raw strings, so any parsing of them happens wherever they are read.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBBankBase")]
	public class PBBankBase
	{
		private int _id;
		private string _name;
		private string _name_string;
		private int _type;
		private int _sale;
		private string _price;
		private string _bonus_id;
		private string _icon;
		private string _desc;

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlAttribute("id")]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		[ProtoMember(2)]
		[System.Xml.Serialization.XmlAttribute("name")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		[ProtoMember(3)]
		[System.Xml.Serialization.XmlAttribute("name_string")]
		public string name_string
		{
			get { return _name_string; }
			set { _name_string = value; }
		}

		[ProtoMember(4)]
		[System.Xml.Serialization.XmlAttribute("type")]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}

		[ProtoMember(5)]
		[System.Xml.Serialization.XmlAttribute("sale")]
		public int sale
		{
			get { return _sale; }
			set { _sale = value; }
		}

		[ProtoMember(6)]
		[System.Xml.Serialization.XmlAttribute("price")]
		public string price
		{
			get { return _price; }
			set { _price = value; }
		}

		[ProtoMember(7)]
		[System.Xml.Serialization.XmlAttribute("bonus_id")]
		public string bonus_id
		{
			get { return _bonus_id; }
			set { _bonus_id = value; }
		}

		[ProtoMember(8)]
		[System.Xml.Serialization.XmlAttribute("icon")]
		public string icon
		{
			get { return _icon; }
			set { _icon = value; }
		}

		[ProtoMember(9)]
		[System.Xml.Serialization.XmlAttribute("desc")]
		public string desc
		{
			get { return _desc; }
			set { _desc = value; }
		}


		public override string ToString()
		{
			return string.Format("[PBBankBase]{{id:{0}, name:{1}, name_string:{2}, type:{3}, sale:{4}, price:{5}, bonus_id:{6}, icon:{7}, desc:{8}}}", this.id, this.name, this.name_string, this.type, this.sale, this.price, this.bonus_id, this.icon, this.desc);
		}
	}
	#endregion
	
	#region Cards.xml
	/// <summary>
	/// Collection root for PBCard items, written as repeated cards elements under the PBCards
	/// element.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBCards")]
	public class PBCards
	{
		private List<PBCard> _cards = new List<PBCard>();

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlElement("cards")]
		public List<PBCard> cards
		{
			get { return _cards; }
			set { _cards = value; }
		}


		public override string ToString()
		{
			// Dumps the whole card list in one line, which can be long for large configs since
			// every field of every card is included.
			return string.Format("[PBCards]{{cards:{0}}}", this.list2string(this.cards));
		}

		private string list2string(System.Collections.IList list)
		{
			string[] tempStringBuilders = new string[list.Count];

			for (int i = 0; i < list.Count; i++)
			{
				tempStringBuilders[i] = string.Format("{0}", list[i]);
			}

			return "[" + string.Join(", ", tempStringBuilders) + "]";
		}
	}
	#endregion
	
	#region Card.xml
	/// <summary>
	/// Card record; sences is an int while sence_img is a string, and the class does not tie the
	/// two together.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBCard")]
	public class PBCard
	{
		private int _id;
		private string _icon;
		private string _sence_img;
		private string _name;
		private string _description;
		private int _sences;

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlAttribute("id")]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		[ProtoMember(2)]
		[System.Xml.Serialization.XmlAttribute("icon")]
		public string icon
		{
			get { return _icon; }
			set { _icon = value; }
		}

		[ProtoMember(3)]
		[System.Xml.Serialization.XmlAttribute("sence_img")]
		public string sence_img
		{
			get { return _sence_img; }
			set { _sence_img = value; }
		}

		[ProtoMember(4)]
		[System.Xml.Serialization.XmlAttribute("name")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		[ProtoMember(5)]
		[System.Xml.Serialization.XmlAttribute("description")]
		public string description
		{
			get { return _description; }
			set { _description = value; }
		}

		[ProtoMember(6)]
		[System.Xml.Serialization.XmlAttribute("sences")]
		public int sences
		{
			get { return _sences; }
			set { _sences = value; }
		}


		public override string ToString()
		{
			return string.Format("[PBCard]{{id:{0}, icon:{1}, sence_img:{2}, name:{3}, description:{4}, sences:{5}}}", this.id, this.icon, this.sence_img, this.name, this.description, this.sences);
		}
	}
	#endregion
	
	#region Chapters.xml
	/// <summary>
	/// Collection root for PBChapter items, written as repeated chapters elements.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBChapters")]
	public class PBChapters
	{
		private List<PBChapter> _chapters = new List<PBChapter>();

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlElement("chapters")]
		public List<PBChapter> chapters
		{
			get { return _chapters; }
			set { _chapters = value; }
		}


		public override string ToString()
		{
			return string.Format("[PBChapters]{{chapters:{0}}}", this.list2string(this.chapters));
		}

		private string list2string(System.Collections.IList list)
		{
			string[] tempStringBuilders = new string[list.Count];

			for (int i = 0; i < list.Count; i++)
			{
				tempStringBuilders[i] = string.Format("{0}", list[i]);
			}

			return "[" + string.Join(", ", tempStringBuilders) + "]";
		}
	}
	#endregion
	
	#region Chapter.xml
	/// <summary>
	/// Chapter record that refers to cards only by integer id in cardsId; resolving those ids to
	/// PBCard objects is up to the code that reads both collections.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBChapter")]
	public class PBChapter
	{
		private int _id;
		private string _name;
		/// <summary>
		/// Kept non-null from construction so that a chapter with no cardsId elements reports an
		/// empty list.
		/// </summary>
		private List<int> _cardsId = new List<int>();
		private string _bgImg;
		private string _color;
		private string _shadow;

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlAttribute("id")]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		[ProtoMember(2)]
		[System.Xml.Serialization.XmlAttribute("name")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Unlike the other fields, cardsId uses XmlElement, so each id is a child element such as
		/// a cardsId element containing 3, and not an attribute.
		/// </summary>
		[ProtoMember(3)]
		[System.Xml.Serialization.XmlElement("cardsId")]
		public List<int> cardsId
		{
			get { return _cardsId; }
			set { _cardsId = value; }
		}

		[ProtoMember(4)]
		[System.Xml.Serialization.XmlAttribute("bgImg")]
		public string bgImg
		{
			get { return _bgImg; }
			set { _bgImg = value; }
		}

		[ProtoMember(5)]
		[System.Xml.Serialization.XmlAttribute("color")]
		public string color
		{
			get { return _color; }
			set { _color = value; }
		}

		[ProtoMember(6)]
		[System.Xml.Serialization.XmlAttribute("shadow")]
		public string shadow
		{
			get { return _shadow; }
			set { _shadow = value; }
		}


		public override string ToString()
		{
			// cardsId [1, 2] prints as "cardsId:[1, 2]" because list2string formats each int
			// through "{0}".
			return string.Format("[PBChapter]{{id:{0}, name:{1}, cardsId:{2}, bgImg:{3}, color:{4}, shadow:{5}}}", this.id, this.name, this.list2string(this.cardsId), this.bgImg, this.color, this.shadow);
		}

		private string list2string(System.Collections.IList list)
		{
			string[] tempStringBuilders = new string[list.Count];

			for (int i = 0; i < list.Count; i++)
			{
				tempStringBuilders[i] = string.Format("{0}", list[i]);
			}

			return "[" + string.Join(", ", tempStringBuilders) + "]";
		}
	}
	#endregion
	
	#region CharacterConfig.xml
	/// <summary>
	/// Action record linking an ActionType with graph, character and scene ids, all stored as plain
	/// values with no lookups.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBCharacterAction")]
	public class PBCharacterAction
	{
		private int _id;
		/// <summary>
		/// XmlSerializer stores the enum attribute by member name, while protobuf-net writes it as
		/// a number under tag 2.
		/// </summary>
		private ActionType _type;
		private int _graph_id;
		private int _character_id;
		private int _scene_id;

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlAttribute("id")]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		[ProtoMember(2)]
		[System.Xml.Serialization.XmlAttribute("type")]
		public ActionType type
		{
			get { return _type; }
			set { _type = value; }
		}

		[ProtoMember(3)]
		[System.Xml.Serialization.XmlAttribute("graph_id")]
		public int graph_id
		{
			get { return _graph_id; }
			set { _graph_id = value; }
		}

		[ProtoMember(4)]
		[System.Xml.Serialization.XmlAttribute("character_id")]
		public int character_id
		{
			get { return _character_id; }
			set { _character_id = value; }
		}

		[ProtoMember(5)]
		[System.Xml.Serialization.XmlAttribute("scene_id")]
		public int scene_id
		{
			get { return _scene_id; }
			set { _scene_id = value; }
		}


		public override string ToString()
		{
			return string.Format("[PBCharacterAction]{{id:{0}, type:{1}, graph_id:{2}, character_id:{3}, scene_id:{4}}}", this.id, this.type, this.graph_id, this.character_id, this.scene_id);
		}
	}
	#endregion
	
	#region CharacterActions.xml
	/// <summary>
	/// Collection root for PBCharacterAction items, written as repeated actions elements.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBCharacterActions")]
	public class PBCharacterActions
	{
		private List<PBCharacterAction> _actions = new List<PBCharacterAction>();

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlElement("actions")]
		public List<PBCharacterAction> actions
		{
			get { return _actions; }
			set { _actions = value; }
		}


		public override string ToString()
		{
			return string.Format("[PBCharacterActions]{{actions:{0}}}", this.list2string(this.actions));
		}

		private string list2string(System.Collections.IList list)
		{
			string[] tempStringBuilders = new string[list.Count];

			for (int i = 0; i < list.Count; i++)
			{
				tempStringBuilders[i] = string.Format("{0}", list[i]);
			}

			return "[" + string.Join(", ", tempStringBuilders) + "]";
		}
	}
	#endregion
	
	#region PBAnimation.xml
	/// <summary>
	/// Pairs a name with an emoji string, both XML attributes; either may be null when the
	/// attribute is missing.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBAnimation")]
	public class PBAnimation
	{
		private string _name;
		private string _emoji;

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlAttribute("name")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		[ProtoMember(2)]
		[System.Xml.Serialization.XmlAttribute("emoji")]
		public string emoji
		{
			get { return _emoji; }
			set { _emoji = value; }
		}


		public override string ToString()
		{
			return string.Format("[PBAnimation]{{name:{0}, emoji:{1}}}", this.name, this.emoji);
		}
	}
	#endregion
	
	#region PBCharacterAnimation.xml
	/// <summary>
	/// Associates a string id, not an int as in the other records, with a list of animation
	/// strings.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBCharacterAnimation")]
	public class PBCharacterAnimation
	{
		private string _id;
		private List<string> _animations = new List<string>();

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlAttribute("id")]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Each animation string becomes a separate animations child element, while id stays an
		/// attribute on the same element.
		/// </summary>
		[ProtoMember(2)]
		[System.Xml.Serialization.XmlElement("animations")]
		public List<string> animations
		{
			get { return _animations; }
			set { _animations = value; }
		}


		public override string ToString()
		{
			return string.Format("[PBCharacterAnimation]{{id:{0}, animations:{1}}}", this.id, this.list2string(this.animations));
		}

		private string list2string(System.Collections.IList list)
		{
			string[] tempStringBuilders = new string[list.Count];

			for (int i = 0; i < list.Count; i++)
			{
				tempStringBuilders[i] = string.Format("{0}", list[i]);
			}

			return "[" + string.Join(", ", tempStringBuilders) + "]";
		}
	}
	#endregion
	
	#region PBCharacterAnimations.xml
	/// <summary>
	/// Collection root whose pb_animations elements each hold a PBCharacterAnimation, producing two
	/// levels of lists in the dump.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBCharacterAnimations")]
	public class PBCharacterAnimations
	{
		private List<PBCharacterAnimation> _pb_animations = new List<PBCharacterAnimation>();

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlElement("pb_animations")]
		public List<PBCharacterAnimation> pb_animations
		{
			get { return _pb_animations; }
			set { _pb_animations = value; }
		}


		public override string ToString()
		{
			return string.Format("[PBCharacterAnimations]{{pb_animations:{0}}}", this.list2string(this.pb_animations));
		}

		private string list2string(System.Collections.IList list)
		{
			string[] tempStringBuilders = new string[list.Count];

			for (int i = 0; i < list.Count; i++)
			{
				tempStringBuilders[i] = string.Format("{0}", list[i]);
			}

			return "[" + string.Join(", ", tempStringBuilders) + "]";
		}
	}
	#endregion
	
	#region ChipDefinition.xml
	/// <summary>
	/// Groups four separate lists under one root, each with its own element name and protobuf tag
	/// from 1 to 4; the lists are not cross-checked for matching lengths or ids.
	/// </summary>
	[ProtoContract]
	[System.Xml.Serialization.XmlType("PBChipDefinition")]
	public class PBChipDefinition
	{
		/// <summary>
		/// All four lists start empty, so a definition that supplies only some of them still has
		/// the others present as empty lists.
		/// </summary>
		private List<PBChip> _chips = new List<PBChip>();
		private List<PBChipProperties> _properties = new List<PBChipProperties>();
		private List<PBChipShowLayer> _show_layers = new List<PBChipShowLayer>();
		private List<PBChipDestroyPriority> _destroy_prioritys = new List<PBChipDestroyPriority>();

		[ProtoMember(1)]
		[System.Xml.Serialization.XmlElement("chips")]
		public List<PBChip> chips
		{
			get { return _chips; }
			set { _chips = value; }
		}

		[ProtoMember(2)]
		[System.Xml.Serialization.XmlElement("properties")]
		public List<PBChipProperties> properties
		{
			get { return _properties; }
			set { _properties = value; }
		}

		[ProtoMember(3)]
		[System.Xml.Serialization.XmlElement("show_layers")]
		public List<PBChipShowLayer> show_layers
		{
			get { return _show_layers; }
			set { _show_layers = value; }
		}

		[ProtoMember(4)]
		[System.Xml.Serialization.XmlElement("destroy_prioritys")]
		public List<PBChipDestroyPriority> destroy_prioritys
		{
			get { return _destroy_prioritys; }
			set { _destroy_prioritys = value; }
		}


		public override string ToString()
		{
			// Calls list2string once per list, so an empty definition prints
			// "[PBChipDefinition]{chips:[], properties:[], show_layers:[], destroy_prioritys:[]}".
			return string.Format("[PBChipDefinition]{{chips:{0}, properties:{1}, show_layers:{2}, destroy_prioritys:{3}}}", this.list2string(this.chips), this.list2string(this.properties), this.list2string(this.show_layers), this.list2string(this.destroy_prioritys));
		}

		/// <summary>
		/// Same helper as in the other container classes; each class keeps a private copy, so a
		/// change to the dump format has to be made in every one of them.
		/// </summary>
		private string list2string(System.Collections.IList list)
		{
			string[] tempStringBuilders = new string[list.Count];

			for (int i = 0; i < list.Count; i++)
			{
				tempStringBuilders[i] = string.Format("{0}", list[i]);
			}

			return "[" + string.Join(", ", tempStringBuilders) + "]";
		}
	}
	#endregion
	
}
