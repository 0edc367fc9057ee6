/*
 * The state of a task step record (PBTaskStepRecord). Global, as its callers are. No member is
 * named by the code.
 */
using ProtoBuf;
using System.Xml.Serialization;

[ProtoContract()]
[XmlType("ETaskStepState")]
public enum ETaskStepState
{
    [XmlEnum("TSS_None")]
    [ProtoEnum(Name = "TSS_None", Value = 0)]
    TSS_None = 0,
}
