// The type ids (PBAurorNodeTemplate.type) of the loop, skip and furniture preview nodes.
namespace IxneLix.AurorNode
{
    public static class XmlNodeType
    {
        public const ushort LoopNode = 106;
        public const ushort OnSkipNode = 107;

        public const ushort FurnituresPreviewNode = 901;
        public const ushort FurnituresVanishNode = 902;
    }
}
