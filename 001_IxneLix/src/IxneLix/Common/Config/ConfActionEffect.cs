/*
 * An action entry of a skill segment (ConfSkillSegment.actions). Nothing reads its members.
 */
namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class ConfActionEffect
    {
    }
}
