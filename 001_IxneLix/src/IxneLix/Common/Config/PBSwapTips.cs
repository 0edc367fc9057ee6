/*
 * Holds the swap-tip list as one repeated member: protobuf-net writes it as field 1 and
 * XmlSerializer as repeated tips elements with no wrapper, while ToString prints every entry for
 * logs.
 */
namespace IxneLix.Common.Config
{

[ProtoBuf.ProtoContract()]
[System.Xml.Serialization.XmlTypeAttribute("PBSwapTips")]
    public class PBSwapTips
    {


          private global::System.Collections.Generic.List<PBSwapTipsInfo> _tips = new global::System.Collections.Generic.List<PBSwapTipsInfo>();
          [global::ProtoBuf.ProtoMember(1)]
          [global::System.Xml.Serialization.XmlElement("tips")]
          public global::System.Collections.Generic.List<PBSwapTipsInfo> tips
          {
            get { return _tips; }
            set { _tips = value; }
          }


          public override string ToString()
          {
              return string.Format("[PBSwapTips]{{tips:{0}}}", list2string(tips));
          }

          /// <summary>
          /// Each element goes through string.Format, so its own ToString is used and nested
          /// entries print in full; [a, b] becomes "[a, b]", an empty list "[]", a null element an
          /// empty slot, and a null list throws on Count.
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
}
