/*
 * Two small records: PBRecoverProgress pairs a chip id with two float values, progress and
 * percent, and PBRecoverLoopBirthData pairs a pattern id with an int index. Both serialize every
 * member as an XML attribute and a protobuf field, and print themselves on one line.
 */
namespace IxneLix.Common.Config
{

[ProtoBuf.ProtoContract()]
[System.Xml.Serialization.XmlTypeAttribute("PBRecoverProgress")]
    public class PBRecoverProgress
    {


          private uint _chip_id;
          [global::ProtoBuf.ProtoMember(1)]
          [global::System.Xml.Serialization.XmlAttribute("chip_id")]
          public uint chip_id
          {
            get { return _chip_id; }
            set { _chip_id = value; }
          }

          /// <summary>
          /// progress and percent are independent floats that both start at 0; nothing here
          /// computes one from the other or limits their range.
          /// </summary>
          private float _progress;
          [global::ProtoBuf.ProtoMember(2)]
          [global::System.Xml.Serialization.XmlAttribute("progress")]
          public float progress
          {
            get { return _progress; }
            set { _progress = value; }
          }

          private float _percent;
          [global::ProtoBuf.ProtoMember(3)]
          [global::System.Xml.Serialization.XmlAttribute("percent")]
          public float percent
          {
            get { return _percent; }
            set { _percent = value; }
          }

          public override string ToString()
          {
              // A float prints in the current culture's format, so a value like 0.5 may show as
              // "0,5" on some systems.
              return string.Format("[PBRecoverProgress]{{chip_id:{0}, progress:{1}, percent:{2}}}", chip_id, progress, percent);
          }
    }

[ProtoBuf.ProtoContract()]
[System.Xml.Serialization.XmlTypeAttribute("PBRecoverLoopBirthData")]
    public class PBRecoverLoopBirthData
    {


          private uint _pattern_id;
          [global::ProtoBuf.ProtoMember(1)]
          [global::System.Xml.Serialization.XmlAttribute("pattern_id")]
          public uint pattern_id
          {
            get { return _pattern_id; }
            set { _pattern_id = value; }
          }

          /// <summary>
          /// index is signed and not checked, so a negative value is kept as it is.
          /// </summary>
          private int _index;
          [global::ProtoBuf.ProtoMember(2)]
          [global::System.Xml.Serialization.XmlAttribute("index")]
          public int index
          {
            get { return _index; }
            set { _index = value; }
          }

          public override string ToString()
          {
              // Prints as "[PBRecoverLoopBirthData]{pattern_id:4, index:2}" for pattern 4 and
              // index 2.
              return string.Format("[PBRecoverLoopBirthData]{{pattern_id:{0}, index:{1}}}", pattern_id, index);
          }
    }
}
