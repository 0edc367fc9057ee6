/*
 * A timed sound entry of a skill segment (ConfSkillSegment.audios). Nothing reads its members.
 */
namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class ConfDelayAudio
    {
    }
}
