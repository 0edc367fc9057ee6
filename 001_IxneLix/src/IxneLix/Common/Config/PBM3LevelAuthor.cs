/*
 * The author part of the level-server requests. Nothing in the editor fills or reads its members.
 */
namespace IxneLix.Common.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBM3LevelAuthor")]
    public class PBM3LevelAuthor
    {
    }
}
