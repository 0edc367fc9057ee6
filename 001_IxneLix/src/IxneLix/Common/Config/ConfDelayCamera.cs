/*
 * A timed camera entry of a skill segment (ConfSkillSegment.cameras). Nothing reads its members.
 */
namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class ConfDelayCamera
    {
    }
}
