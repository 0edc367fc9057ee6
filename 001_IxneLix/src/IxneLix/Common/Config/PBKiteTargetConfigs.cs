/*
 * Kite target settings nest in four levels: single target configs are gathered into
 * PBKiteTargetConfigs, those lists are gathered with a weight into a rule, and
 * PBKiteTargetConfigsRules holds the rules next to weighted goal groups of chip ids. Every class
 * is only data: protobuf-net reads and writes members by their ProtoMember numbers, and
 * XmlSerializer maps scalars to attributes and lists to repeated elements. ToString on the outer
 * class walks all levels, because each list2string formats its elements with their own ToString.
 * No member checks its values, so ranges and meanings are left to the code that reads these
 * objects.
 */
namespace IxneLix.Common.Config
{

[System.Xml.Serialization.XmlTypeAttribute("PBKiteTargetConfig")]
[ProtoBuf.ProtoContract()]
    public class PBKiteTargetConfig
    {

          /// <summary>
          /// No initializer value is given, so type starts at the enum's zero value until it is set
          /// or read from data.
          /// </summary>
          private EKiteTargetType _type = default(EKiteTargetType);
          [global::ProtoBuf.ProtoMember(1)]
          [global::System.Xml.Serialization.XmlAttribute("type")]
          public EKiteTargetType type
          {
            get { return _type; }
            set { _type = value; }
          }

          /// <summary>
          /// In XML each id becomes its own chip_ids element with no wrapper; in protobuf they are
          /// repeated field 2. The list starts empty rather than null, so callers can add ids at
          /// once.
          /// </summary>
          private global::System.Collections.Generic.List<uint> _chip_ids = new global::System.Collections.Generic.List<uint>();
          [global::ProtoBuf.ProtoMember(2)]
          [global::System.Xml.Serialization.XmlElement("chip_ids")]
          public global::System.Collections.Generic.List<uint> chip_ids
          {
            get { return _chip_ids; }
            set { _chip_ids = value; }
          }

          /// <summary>
          /// Unlike the other members, relation starts at KR_AND rather than the enum's zero value,
          /// so a new instance uses KR_AND until it is set.
          /// </summary>
          private EKiteTargetRelation _relation = EKiteTargetRelation.KR_AND;
          [global::ProtoBuf.ProtoMember(3)]
          [global::System.Xml.Serialization.XmlAttribute("relation")]
          public EKiteTargetRelation relation
          {
            get { return _relation; }
            set { _relation = value; }
          }

          /// <summary>
          /// no_goal, priority and distance all start at false or 0 and are written as XML
          /// attributes; the shown code puts no range on priority or distance.
          /// </summary>
          private bool _no_goal = default(bool);
          [global::ProtoBuf.ProtoMember(4)]
          [global::System.Xml.Serialization.XmlAttribute("no_goal")]
          public bool no_goal
          {
            get { return _no_goal; }
            set { _no_goal = value; }
          }

          private int _priority = default(int);
          [global::ProtoBuf.ProtoMember(5)]
          [global::System.Xml.Serialization.XmlAttribute("priority")]
          public int priority
          {
            get { return _priority; }
            set { _priority = value; }
          }

          private int _distance = default(int);
          [global::ProtoBuf.ProtoMember(6)]
          [global::System.Xml.Serialization.XmlAttribute("distance")]
          public int distance
          {
            get { return _distance; }
            set { _distance = value; }
          }


          /// <summary>
          /// The doubled braces print as literal braces, so a config with ids 3 and 7 prints as
          /// "[PBKiteTargetConfig]{type:..., chip_ids:[3, 7], relation:..., no_goal:False,
          /// priority:0, distance:0}".
          /// </summary>
          public override string ToString()
          {
              return string.Format("[PBKiteTargetConfig]{{type:{0}, chip_ids:{1}, relation:{2}, no_goal:{3}, priority:{4}, distance:{5}}}", type, list2string(chip_ids), relation, no_goal, priority, distance);
          }

          /// <summary>
          /// Same helper as in the other classes; each class keeps its own private copy, so a
          /// change to the output format has to be made in every one.
          /// </summary>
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

/// <summary>
/// Wraps a plain list of target configs so that a list can itself be an element of another list in
/// PBKiteTargetConfigsRule.
/// </summary>
[ProtoBuf.ProtoContract()]
[System.Xml.Serialization.XmlTypeAttribute("PBKiteTargetConfigs")]
    public class PBKiteTargetConfigs
    {


          private global::System.Collections.Generic.List<PBKiteTargetConfig> _configs = new global::System.Collections.Generic.List<PBKiteTargetConfig>();
          [global::ProtoBuf.ProtoMember(1)]
          [global::System.Xml.Serialization.XmlElement("configs")]
          public global::System.Collections.Generic.List<PBKiteTargetConfig> configs
          {
            get { return _configs; }
            set { _configs = value; }
          }


          public override string ToString()
          {
              return string.Format("[PBKiteTargetConfigs]{{configs:{0}}}", list2string(configs));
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

[System.Xml.Serialization.XmlTypeAttribute("PBKiteTargetConfigsRule")]
[ProtoBuf.ProtoContract()]
    public class PBKiteTargetConfigsRule
    {


          /// <summary>
          /// A list of lists: each entry is a whole PBKiteTargetConfigs, so in XML every
          /// configs_list element contains its own repeated configs elements.
          /// </summary>
          private global::System.Collections.Generic.List<PBKiteTargetConfigs> _configs_list = new global::System.Collections.Generic.List<PBKiteTargetConfigs>();
          [global::ProtoBuf.ProtoMember(1)]
          [global::System.Xml.Serialization.XmlElement("configs_list")]
          public global::System.Collections.Generic.List<PBKiteTargetConfigs> configs_list
          {
            get { return _configs_list; }
            set { _configs_list = value; }
          }

          /// <summary>
          /// weight has no initializer, so it is 0 unless the data gives it; being uint it cannot
          /// be negative.
          /// </summary>
          private uint _weight;
          [global::ProtoBuf.ProtoMember(2)]
          [global::System.Xml.Serialization.XmlAttribute("weight")]
          public uint weight
          {
            get { return _weight; }
            set { _weight = value; }
          }


          public override string ToString()
          {
              // Prints the nested lists through their own ToString, e.g.
              // "[PBKiteTargetConfigsRule]{configs_list:[[PBKiteTargetConfigs]{configs:[...]}],
              // weight:5}".
              return string.Format("[PBKiteTargetConfigsRule]{{configs_list:{0}, weight:{1}}}", list2string(configs_list), weight);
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

/// <summary>
/// Pairs a set of chip ids with a uint weight; the same id may appear more than once, since nothing
/// here removes duplicates.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute("PBKiteTargetGoalGroup")]
[ProtoBuf.ProtoContract()]
    public class PBKiteTargetGoalGroup
    {


          private global::System.Collections.Generic.List<uint> _chip_ids = new global::System.Collections.Generic.List<uint>();
          [global::ProtoBuf.ProtoMember(1)]
          [global::System.Xml.Serialization.XmlElement("chip_ids")]
          public global::System.Collections.Generic.List<uint> chip_ids
          {
            get { return _chip_ids; }
            set { _chip_ids = value; }
          }

          private uint _weight;
          [global::ProtoBuf.ProtoMember(2)]
          [global::System.Xml.Serialization.XmlAttribute("weight")]
          public uint weight
          {
            get { return _weight; }
            set { _weight = value; }
          }


          public override string ToString()
          {
              return string.Format("[PBKiteTargetGoalGroup]{{chip_ids:{0}, weight:{1}}}", list2string(chip_ids), weight);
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

[System.Xml.Serialization.XmlTypeAttribute("PBKiteTargetConfigsRules")]
[ProtoBuf.ProtoContract()]
    public class PBKiteTargetConfigsRules
    {


          /// <summary>
          /// configs_rules (field 1) and goal_groups (field 2) are separate lists with no link by
          /// index between them. Renumbering either field would stop stored binary data from being
          /// read back into the right member.
          /// </summary>
          private global::System.Collections.Generic.List<PBKiteTargetConfigsRule> _configs_rules = new global::System.Collections.Generic.List<PBKiteTargetConfigsRule>();
          [global::ProtoBuf.ProtoMember(1)]
          [global::System.Xml.Serialization.XmlElement("configs_rules")]
          public global::System.Collections.Generic.List<PBKiteTargetConfigsRule> configs_rules
          {
            get { return _configs_rules; }
            set { _configs_rules = value; }
          }

          private global::System.Collections.Generic.List<PBKiteTargetGoalGroup> _goal_groups = new global::System.Collections.Generic.List<PBKiteTargetGoalGroup>();
          [global::ProtoBuf.ProtoMember(2)]
          [global::System.Xml.Serialization.XmlElement("goal_groups")]
          public global::System.Collections.Generic.List<PBKiteTargetGoalGroup> goal_groups
          {
            get { return _goal_groups; }
            set { _goal_groups = value; }
          }


          public override string ToString()
          {
              // Both lists are printed in full through the nested ToString calls, so the output
              // grows with every rule, config and chip id.
              return string.Format("[PBKiteTargetConfigsRules]{{configs_rules:{0}, goal_groups:{1}}}", list2string(configs_rules), list2string(goal_groups));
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
