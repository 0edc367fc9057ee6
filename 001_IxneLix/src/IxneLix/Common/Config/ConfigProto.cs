/*
 * Holds configuration records that protobuf-net fills from table data by matching each property's
 * ProtoMember tag. ConfScencePos nests a Position, ConfSkillActions holds three ConfSkillSegment
 * references, and each segment owns lists of timed entries such as ConfDelayEffect. The records
 * only store values and add no other behaviour. Each ToString formats its own fields and calls the
 * ToString of nested records, so printing one ConfSkillActions prints its whole tree.
 */
namespace IxneLix.Common.Config {
[global::ProtoBuf.ProtoContract()]
  public class ConfScencePos {
    private int _id = default(int);
    private string _name = default(string);
    private int _scence_id = default(int);
    /// <summary>
    /// Starts null and stays null when the data carries no tag 4. ToString then prints nothing
    /// after "pos:", because string.Format writes a null argument as empty text.
    /// </summary>
    private Position _pos = null;
    private float _radius = default(float);
    private string _desc = default(string);
  
    /// <summary>
    /// The ProtoMember numbers, not the property names, identify fields in the serialized data, so
    /// renumbering or reusing a tag changes how existing tables are read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    public int id {
      get { return _id; }
      set { _id = value; }
    }
    [global::ProtoBuf.ProtoMember(2)]
    public string name {
      get { return _name; }
      set { _name = value; }
    }
    [global::ProtoBuf.ProtoMember(3)]
    public int scence_id {
      get { return _scence_id; }
      set { _scence_id = value; }
    }
    [global::ProtoBuf.ProtoMember(4)]
    public Position pos {
      get { return _pos; }
      set { _pos = value; }
    }
    [global::ProtoBuf.ProtoMember(5)]
    public float radius {
      get { return _radius; }
      set { _radius = value; }
    }
    [global::ProtoBuf.ProtoMember(6)]
    public string desc {
      get { return _desc; }
      set { _desc = value; }
    }
  
    public override string ToString() {
      // Doubled braces are literal braces in string.Format. pos is formatted through
      // Position.ToString, giving for example "pos:[Position]{x:1, y:0, z:2}".
      return string.Format("[ConfScencePos]{{id:{0}, name:{1}, scence_id:{2}, pos:{3}, radius:{4}, desc:{5}}}", id, name, scence_id, pos, radius, desc);
    }
  }

[global::ProtoBuf.ProtoContract()]
  public class Position {
    private float _x = default(float);
    private float _y = default(float);
    private float _z = default(float);
  
    [global::ProtoBuf.ProtoMember(1)]
    public float x {
      get { return _x; }
      set { _x = value; }
    }
    [global::ProtoBuf.ProtoMember(2)]
    public float y {
      get { return _y; }
      set { _y = value; }
    }
    [global::ProtoBuf.ProtoMember(3)]
    public float z {
      get { return _z; }
      set { _z = value; }
    }
  
    public override string ToString() {
      return string.Format("[Position]{{x:{0}, y:{1}, z:{2}}}", x, y, z);
    }
  }

[global::ProtoBuf.ProtoContract()]
  public class ConfSkillActions {
    private int _id = default(int);
    /// <summary>
    /// The three segment references start null, and any of them can still be null after loading.
    /// ToString prints a null segment as empty text instead of throwing.
    /// </summary>
    private ConfSkillSegment _sta_seg = null;
    private ConfSkillSegment _pro_seg = null;
    private ConfSkillSegment _end_seg = null;
    private int _skill_material_type = default(int);
    private int _effect_id = default(int);
    private bool _if_has_progress_bar_sta_seg = default(bool);
    private bool _look_at_target_sta_seg = default(bool);
  
    [global::ProtoBuf.ProtoMember(1)]
    public int id {
      get { return _id; }
      set { _id = value; }
    }
    [global::ProtoBuf.ProtoMember(2)]
    public ConfSkillSegment sta_seg {
      get { return _sta_seg; }
      set { _sta_seg = value; }
    }
    [global::ProtoBuf.ProtoMember(3)]
    public ConfSkillSegment pro_seg {
      get { return _pro_seg; }
      set { _pro_seg = value; }
    }
    [global::ProtoBuf.ProtoMember(4)]
    public ConfSkillSegment end_seg {
      get { return _end_seg; }
      set { _end_seg = value; }
    }
    [global::ProtoBuf.ProtoMember(5)]
    public int skill_material_type {
      get { return _skill_material_type; }
      set { _skill_material_type = value; }
    }
    [global::ProtoBuf.ProtoMember(6)]
    public int effect_id {
      get { return _effect_id; }
      set { _effect_id = value; }
    }
    [global::ProtoBuf.ProtoMember(7)]
    public bool if_has_progress_bar_sta_seg {
      get { return _if_has_progress_bar_sta_seg; }
      set { _if_has_progress_bar_sta_seg = value; }
    }
    [global::ProtoBuf.ProtoMember(8)]
    public bool look_at_target_sta_seg {
      get { return _look_at_target_sta_seg; }
      set { _look_at_target_sta_seg = value; }
    }
  
    public override string ToString() {
      // Nested segments are printed in full through ConfSkillSegment.ToString, so this text grows
      // with every list entry in all three segments.
      return string.Format("[ConfSkillActions]{{id:{0}, sta_seg:{1}, pro_seg:{2}, end_seg:{3}, skill_material_type:{4}, effect_id:{5}, if_has_progress_bar_sta_seg:{6}, look_at_target_sta_seg:{7}}}", id, sta_seg, pro_seg, end_seg, skill_material_type, effect_id, if_has_progress_bar_sta_seg, look_at_target_sta_seg);
    }
  }

[global::ProtoBuf.ProtoContract()]
  public class ConfSkillSegment {
    private int _total_time = default(int);
  /// <summary>
  /// The lists are readonly and created here, so they are never null. Their properties have no
  /// setter, so deserialization and callers add entries through the getter into these same
  /// instances.
  /// </summary>
  private readonly global::System.Collections.Generic.List<ConfActionEffect> _actions = new global::System.Collections.Generic.List<ConfActionEffect>();
  private readonly global::System.Collections.Generic.List<ConfDelayEffect> _effects = new global::System.Collections.Generic.List<ConfDelayEffect>();
  private readonly global::System.Collections.Generic.List<ConfDelayAudio> _audios = new global::System.Collections.Generic.List<ConfDelayAudio>();
  private readonly global::System.Collections.Generic.List<ConfDelayCamera> _cameras = new global::System.Collections.Generic.List<ConfDelayCamera>();
    /// <summary>
    /// No check here relates total_time to the delay values stored in the lists.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    public int total_time {
      get { return _total_time; }
      set { _total_time = value; }
    }
    [global::ProtoBuf.ProtoMember(2)]
    public global::System.Collections.Generic.List<ConfActionEffect> actions {
      get { return _actions; }
    }
  
    [global::ProtoBuf.ProtoMember(3)]
    public global::System.Collections.Generic.List<ConfDelayEffect> effects {
      get { return _effects; }
    }
  
    [global::ProtoBuf.ProtoMember(4)]
    public global::System.Collections.Generic.List<ConfDelayAudio> audios {
      get { return _audios; }
    }
  
    [global::ProtoBuf.ProtoMember(5)]
    public global::System.Collections.Generic.List<ConfDelayCamera> cameras {
      get { return _cameras; }
    }
  
    public override string ToString() {
      return string.Format("[ConfSkillSegment]{{total_time:{0}, actions:{1}, effects:{2}, audios:{3}, cameras:{4}}}", total_time, list2string(actions), list2string(effects), list2string(audios), list2string(cameras));
    }
    /// <summary>
    /// Takes the non-generic IList so one helper serves all four element types. Each entry is
    /// formatted with "{0}", which calls its ToString and writes a null entry as empty text. An
    /// empty list yields "[]". Two effects yield "[[ConfDelayEffect]{delay:100, effect_id:7},
    /// [ConfDelayEffect]{delay:0, effect_id:3}]".
    /// </summary>
    private string list2string(System.Collections.IList list) {
      int count = list.Count;
      string[] strs = new string[count];
      for (int i = 0; i < count; ++i) {
        strs[i] = string.Format("{0}", list[i]);
      }
      return "[" + string.Join(", ", strs) + "]";
    }
  }

[global::ProtoBuf.ProtoContract()]
  public class ConfDelayEffect {
    /// <summary>
    /// Values are kept as stored with no range check, so a negative delay loads unchanged.
    /// </summary>
    private int _delay = default(int);
    private int _effect_id = default(int);
  
    [global::ProtoBuf.ProtoMember(1)]
    public int delay {
      get { return _delay; }
      set { _delay = value; }
    }
    [global::ProtoBuf.ProtoMember(2)]
    public int effect_id {
      get { return _effect_id; }
      set { _effect_id = value; }
    }
  
    public override string ToString() {
      return string.Format("[ConfDelayEffect]{{delay:{0}, effect_id:{1}}}", delay, effect_id);
    }
  }

}
