/*
 * Task kinds for protobuf-net only. Task_None is 0 and the default.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public enum ETaskType
  {
    
    [global::ProtoBuf.ProtoEnum(Name = @"Task_None", Value = 0)]
    Task_None = 0,
    [global::ProtoBuf.ProtoEnum(Name = @"Task_Milestone", Value = 1)]
    Task_Milestone = 1,
    [global::ProtoBuf.ProtoEnum(Name = @"Task_Quest", Value = 2)]
    Task_Quest = 2,
    /// <summary>
    /// Task_Story is 4 because no member uses 3. Stored values depend on these numbers, not on
    /// declaration order.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"Task_Story", Value = 4)]
    Task_Story = 4,
    [global::ProtoBuf.ProtoEnum(Name = @"Task_Achievement", Value = 5)]
        Task_Achievement = 5
  }
}
