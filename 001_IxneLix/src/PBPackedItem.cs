/*
 * Holds item_sheet_id, unit_num and item_type as protobuf fields 1 to 3 and prints them on one
 * line. Like PBItemSheet, it sits outside any namespace.
 */
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

[ProtoContract]
 public partial class PBPackedItem
{
    public PBPackedItem() {}
    private int _item_sheet_id;
    [ProtoMember(1)]

    public int item_sheet_id
    {
        get { return _item_sheet_id; }
        set { _item_sheet_id = value; }
    }
    private int _unit_num;
    [ProtoMember(2)]

    public int unit_num
    {
        get { return _unit_num; }
        set { _unit_num = value; }
    }
    private EItemType _item_type;
    [ProtoMember(3)]

    public EItemType item_type
    {
        get { return _item_type; }
        set { _item_type = value; }
    }
  
    public override string ToString()
    {
        // Prints as [PBPackedItem]{item_sheet_id:..., unit_num:..., item_type:...}; the doubled
        // braces produce the literal braces.
        return string.Format("[PBPackedItem]{{item_sheet_id:{0}, unit_num:{1}, item_type:{2}}}", item_sheet_id, unit_num, item_type);
    }
}
