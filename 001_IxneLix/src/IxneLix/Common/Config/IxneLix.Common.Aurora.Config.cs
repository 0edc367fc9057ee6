/*
 * Holds the data records a scripted scene node reads: one dialogue line, one generic string, and
 * one actor's placement and setup. Each class is a plain property bag marked for two serializers.
 * protobuf-net keys each member by its ProtoMember number, and XmlSerializer uses the attribute or
 * element name given. The classes share no state and need no call order, and each ToString only
 * builds a one-line text dump.
 */
namespace IxneLix.Common.Config {
  [global::ProtoBuf.ProtoContract()]
  [global::System.Xml.Serialization.XmlType(@"PBAurorNodeDialogue")]
  public class PBAurorNodeDialogue {
  
    /// <summary>
    /// Every member is a bare get/set with no checks, so a value is stored exactly as assigned,
    /// including null strings.
    /// </summary>
    private string _text;
    [global::System.Xml.Serialization.XmlAttribute(@"text")]
    [global::ProtoBuf.ProtoMember(1)]
    public string text {
      get { return _text; }
      set { _text = value; }
    }

    private string _name;
    [global::System.Xml.Serialization.XmlAttribute(@"name")]
    [global::ProtoBuf.ProtoMember(2)]
    public string name {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    /// Held as a plain int that defaults to 0, with no range enforced here.
    /// </summary>
    private int _speed;
    [global::System.Xml.Serialization.XmlAttribute("speed")]
    [global::ProtoBuf.ProtoMember(3)]
    public int speed {
      get { return _speed; }
      set { _speed = value; }
    }

    private string _key;
    [global::System.Xml.Serialization.XmlAttribute("key")]
    [global::ProtoBuf.ProtoMember(4)]
    public string key {
      get { return _key; }
      set { _key = value; }
    }

    /// <summary>
    /// Starts as the enum's zero value, so a record that omits nameBG reads back with that value.
    /// </summary>
    private ENameBG _nameBG = default(ENameBG);
    [global::System.Xml.Serialization.XmlAttribute("nameBG")]
    [global::ProtoBuf.ProtoMember(5)]
    public ENameBG nameBG {
      get { return _nameBG; }
      set { _nameBG = value; }
    }

    /// <summary>
    /// string.Format writes a null text, name or key as empty text rather than throwing.
    /// </summary>
    public override string ToString() {
      return string.Format("[PBAurorNodeDialogue]{{text:{0}, name:{1}, speed:{2}, key:{3}, nameBG:{4}}}", text, name, speed, key, nameBG);
    }

  }

  /// <summary>
  /// Wraps one string under protobuf tag 1.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  [global::System.Xml.Serialization.XmlType(@"PBAurorNodeCommonData2")]
  public class PBAurorNodeCommonData2 {
  
    private string _str;
    [global::System.Xml.Serialization.XmlAttribute(@"str")]
    [global::ProtoBuf.ProtoMember(1)]
    public string str {
      get { return _str; }
      set { _str = value; }
    }

    public override string ToString() {
      return string.Format("[PBAurorNodeCommonData2]{{str:{0}}}", str);
    }
  }

  /// <summary>
  /// The tag numbers skip 5, 6 and 10. Stored data is matched by these numbers, so changing an
  /// existing number stops older data from reading back into the same member.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  [global::System.Xml.Serialization.XmlType(@"PBAurorNodeActorData")]
  public class PBAurorNodeActorData {
  
    private int _id;
    [global::System.Xml.Serialization.XmlAttribute(@"id")]
    [global::ProtoBuf.ProtoMember(1)]
    public int id {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// As a nested object, pos is written as a child element rather than an attribute, and it stays
    /// null until assigned.
    /// </summary>
    private PBVector3 _pos;
    [global::System.Xml.Serialization.XmlElement("pos")]
    [global::ProtoBuf.ProtoMember(2)]
    public PBVector3 pos {
      get { return _pos; }
      set { _pos = value; }
    }

    private string _prefab;
    [global::System.Xml.Serialization.XmlAttribute(@"prefab")]
    [global::ProtoBuf.ProtoMember(3)]
    public string prefab {
      get { return _prefab; }
      set { _prefab = value; }
    }

    private PBVector3 _rotation;
    [global::System.Xml.Serialization.XmlElement("rotation")]
    [global::ProtoBuf.ProtoMember(4)]
    public PBVector3 rotation {
      get { return _rotation; }
      set { _rotation = value; }
    }

    /// <summary>
    /// Created empty, so a fresh instance can be dumped by list2string without a null list.
    /// </summary>
    private System.Collections.Generic.List<string> _animation_names = new System.Collections.Generic.List<string>();
    /// <summary>
    /// A list marked XmlElement is written as one repeated element per item, with no wrapper
    /// element.
    /// </summary>
    [global::System.Xml.Serialization.XmlElement(@"animation_names")]
    [global::ProtoBuf.ProtoMember(7)]
    public System.Collections.Generic.List<string> animation_names {
      get { return _animation_names; }
      set { _animation_names = value; }
    }

    private bool _isLocalPlayer = default(bool);
    [global::System.Xml.Serialization.XmlAttribute("isLocalPlayer")]
    [global::ProtoBuf.ProtoMember(8)]
    public bool isLocalPlayer {
      get { return _isLocalPlayer; }
      set { _isLocalPlayer = value; }
    }

    private bool _isReset = default(bool);
    [global::System.Xml.Serialization.XmlAttribute(@"isReset")]
    [global::ProtoBuf.ProtoMember(9)]
    public bool isReset {
      get { return _isReset; }
      set { _isReset = value; }
    }

    private System.Collections.Generic.List<string> _emoji_names = new System.Collections.Generic.List<string>();
    [global::System.Xml.Serialization.XmlElement(@"emoji_names")]
    [global::ProtoBuf.ProtoMember(11)]
    public System.Collections.Generic.List<string> emoji_names {
      get { return _emoji_names; }
      set { _emoji_names = value; }
    }

    /// <summary>
    /// Lists go through list2string, because List's own ToString prints only its type name.
    /// </summary>
    public override string ToString() {
      return string.Format("[PBAurorNodeActorData]{{id:{0}, pos:{1}, prefab:{2}, rotation:{3}, isLocalPlayer:{4}, isReset:{5}, animation_names:{6}, emoji_names:{7}}}", id, pos, prefab, rotation, isLocalPlayer, isReset, list2string(animation_names), list2string(emoji_names));
    }

    /// <summary>
    /// Formats each item with {0} and joins them, so the items "idle" and "walk" give "[idle,
    /// walk]". An empty list gives "[]", and a null item becomes empty text.
    /// </summary>
    private string list2string(System.Collections.IList list){
      var count = list.Count;
      var arr = new string[count];
      for(int i = 0; i < count; i++){
        arr[i] = string.Format("{0}", list[i]);
      }
      return "[" + string.Join(", ", arr) + "]";
    }

  }
    

}
