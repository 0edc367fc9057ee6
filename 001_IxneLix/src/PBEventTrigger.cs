/*
 * Holds one trigger as an event code, a related id and an amount in protobuf fields 1 to 3, and
 * prints them on one line. It is declared outside any namespace.
 */
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

[ProtoContract]
 public partial class PBEventTrigger
{
    public PBEventTrigger() {}
    private ETriggerEvent _event_code;
    [ProtoMember(1)]

    public ETriggerEvent event_code
    {
        get { return _event_code; }
        set { _event_code = value; }
    }
    private int _relate_id;
    [ProtoMember(2)]

    public int relate_id
    {
        get { return _relate_id; }
        set { _relate_id = value; }
    }
    /// <summary>
    /// amount reads back as 0 when field 3 is absent from serialized data, and relate_id behaves
    /// the same way.
    /// </summary>
    private int _amount;
    [ProtoMember(3)]

    public int amount
    {
        get { return _amount; }
        set { _amount = value; }
    }
  
    public override string ToString()
    {
        return string.Format("[PBEventTrigger]{{event_code:{0}, relate_id:{1}, amount:{2}}}", event_code, relate_id, amount);
    }
}
