/*
 * A replay stores its random seed, the level setting and one PBReplayLogInfo per recorded action,
 * plus the outcome: result, time, steps left and goals left. Each action records a frame, a type,
 * two board coordinates, a booster value and a chip id. Both classes are plain data that
 * protobuf-net writes by member number and XmlSerializer writes mostly as attributes.
 * PBReplayLog.ToString prints every action through PBReplayLogInfo.ToString, so one log line holds
 * the whole replay.
 */
namespace IxneLix.Common.Config
{

[System.Xml.Serialization.XmlTypeAttribute("PBReplayLogInfo")]
[ProtoBuf.ProtoContract()]
    public class PBReplayLogInfo
    {


          /// <summary>
          /// frame is a signed int with no initializer, so it is 0 unless set; nothing here keeps
          /// the logs in frame order.
          /// </summary>
          private int _frame;
          [global::ProtoBuf.ProtoMember(1)]
          [global::System.Xml.Serialization.XmlAttribute("frame")]
          public int frame
          {
            get { return _frame; }
            set { _frame = value; }
          }

          /// <summary>
          /// A new entry starts as RT_Swap rather than the enum's zero value, so code that builds a
          /// swap entry need not set type.
          /// </summary>
          private EReplayLogType _type = EReplayLogType.RT_Swap;
          [global::ProtoBuf.ProtoMember(2)]
          [global::System.Xml.Serialization.XmlAttribute("type")]
          public EReplayLogType type
          {
            get { return _type; }
            set { _type = value; }
          }

          /// <summary>
          /// (x1, y1) and (x2, y2) are two separate int coordinate pairs; they are all 0 by default
          /// and not range-checked here.
          /// </summary>
          private int _x1;
          [global::ProtoBuf.ProtoMember(3)]
          [global::System.Xml.Serialization.XmlAttribute("x1")]
          public int x1
          {
            get { return _x1; }
            set { _x1 = value; }
          }

          private int _y1;
          [global::ProtoBuf.ProtoMember(4)]
          [global::System.Xml.Serialization.XmlAttribute("y1")]
          public int y1
          {
            get { return _y1; }
            set { _y1 = value; }
          }

          private int _x2;
          [global::ProtoBuf.ProtoMember(5)]
          [global::System.Xml.Serialization.XmlAttribute("x2")]
          public int x2
          {
            get { return _x2; }
            set { _x2 = value; }
          }

          private int _y2;
          [global::ProtoBuf.ProtoMember(6)]
          [global::System.Xml.Serialization.XmlAttribute("y2")]
          public int y2
          {
            get { return _y2; }
            set { _y2 = value; }
          }

          /// <summary>
          /// booster is kept as a raw int rather than an enum type, so any value round-trips
          /// unchanged.
          /// </summary>
          private int _booster;
          [global::ProtoBuf.ProtoMember(7)]
          [global::System.Xml.Serialization.XmlAttribute("booster")]
          public int booster
          {
            get { return _booster; }
            set { _booster = value; }
          }

          private uint _cheat_chip_id = default(uint);
          [global::ProtoBuf.ProtoMember(8)]
          [global::System.Xml.Serialization.XmlAttribute("cheat_chip_id")]
          public uint cheat_chip_id
          {
            get { return _cheat_chip_id; }
            set { _cheat_chip_id = value; }
          }

          public override string ToString()
          {
              // Prints all eight members in field order, e.g. "[PBReplayLogInfo]{frame:12,
              // type:RT_Swap, x1:1, y1:2, x2:1, y2:3, booster:0, cheat_chip_id:0}".
              return string.Format("[PBReplayLogInfo]{{frame:{0}, type:{1}, x1:{2}, y1:{3}, x2:{4}, y2:{5}, booster:{6}, cheat_chip_id:{7}}}", frame, type, x1, y1, x2, y2, booster, cheat_chip_id);
          }
    }

[System.Xml.Serialization.XmlTypeAttribute("PBReplayLog")]
[ProtoBuf.ProtoContract()]
    public class PBReplayLog
    {


          /// <summary>
          /// seed has no initializer and is 0 unless set.
          /// </summary>
          private uint _seed;
          [global::ProtoBuf.ProtoMember(1)]
          [global::System.Xml.Serialization.XmlAttribute("seed")]
          public uint seed
          {
            get { return _seed; }
            set { _seed = value; }
          }

          /// <summary>
          /// level_setting is the only member that starts as null; it stays null until assigned or
          /// read from data, and ToString then prints an empty slot for it.
          /// </summary>
          private PBLevelSetting _level_setting;
          [global::ProtoBuf.ProtoMember(2)]
          [global::System.Xml.Serialization.XmlElement("level_setting")]
          public PBLevelSetting level_setting
          {
            get { return _level_setting; }
            set { _level_setting = value; }
          }

          /// <summary>
          /// logs starts as an empty list; its entries keep the order in which they were added or
          /// read.
          /// </summary>
          private global::System.Collections.Generic.List<PBReplayLogInfo> _logs = new global::System.Collections.Generic.List<PBReplayLogInfo>();
          [global::ProtoBuf.ProtoMember(3)]
          [global::System.Xml.Serialization.XmlElement("logs")]
          public global::System.Collections.Generic.List<PBReplayLogInfo> logs
          {
            get { return _logs; }
            set { _logs = value; }
          }

          /// <summary>
          /// result, time and left_steps start at zero values and are unsigned except for the enum,
          /// so none can be negative.
          /// </summary>
          private EPlayResult _result = default(EPlayResult);
          [global::ProtoBuf.ProtoMember(4)]
          [global::System.Xml.Serialization.XmlAttribute("result")]
          public EPlayResult result
          {
            get { return _result; }
            set { _result = value; }
          }

          private uint _time = default(uint);
          [global::ProtoBuf.ProtoMember(5)]
          [global::System.Xml.Serialization.XmlAttribute("time")]
          public uint time
          {
            get { return _time; }
            set { _time = value; }
          }

          private uint _left_steps = default(uint);
          [global::ProtoBuf.ProtoMember(6)]
          [global::System.Xml.Serialization.XmlAttribute("left_steps")]
          public uint left_steps
          {
            get { return _left_steps; }
            set { _left_steps = value; }
          }

          /// <summary>
          /// left_goals is a repeated uint list, written in XML as one left_goals element per
          /// value; it starts empty.
          /// </summary>
          private global::System.Collections.Generic.List<uint> _left_goals = new global::System.Collections.Generic.List<uint>();
          [global::ProtoBuf.ProtoMember(7)]
          [global::System.Xml.Serialization.XmlElement("left_goals")]
          public global::System.Collections.Generic.List<uint> left_goals
          {
            get { return _left_goals; }
            set { _left_goals = value; }
          }

          public override string ToString()
          {
              // Both lists go through list2string, and level_setting is formatted directly, so its
              // own ToString decides how it looks.
              return string.Format("[PBReplayLog]{{seed:{0}, level_setting:{1}, logs:{2}, result:{3}, time:{4}, left_steps:{5}, left_goals:{6}}}", seed, level_setting, list2string(logs), result, time, left_steps, list2string(left_goals));
          }

          private string list2string(System.Collections.IList list)
          {
              int size = list.Count;
              string[] out_list = new string[size];
              for (int i = 0; i < size; i++)
              {
                  out_list[i] = string.Format("{0}", list[i]);
              }
              return "[" + string.Join(", ", out_list) + "]";
          }
    }
}
