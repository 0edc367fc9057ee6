/*
 * Pairs a sheet id with an item type as protobuf fields 1 and 2 and prints both. The class is
 * declared outside any namespace, unlike the records in IxneLix.Common.Config.
 */
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

[ProtoContract]
 public partial class PBItemSheet
{
    public PBItemSheet() {}
    private int _sheet_id;
    [ProtoMember(1)]

    public int sheet_id
    {
        get { return _sheet_id; }
        set { _sheet_id = value; }
    }
    private EItemType _item_type;
    [ProtoMember(2)]

    public EItemType item_type
    {
        get { return _item_type; }
        set { _item_type = value; }
    }
  
    public override string ToString()
    {
        return string.Format("[PBItemSheet]{{sheet_id:{0}, item_type:{1}}}", sheet_id, item_type);
    }
}
