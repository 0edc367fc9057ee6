// The type ids (PBAurorNodeTemplate.type) of the nodes that the roadmap and the node classes name by kind.
namespace IxneLix.AurorNode
{
    public static class AurorNodeType
    {
        public const ushort Start = 101;
        public const ushort End = 102;
        public const ushort Timer = 103;
        public const ushort Random = 104;
        public const ushort DebugPrint = 105;

        public const ushort DialogSwitch = 202;
        public const ushort EnterName = 206;
        public const ushort ItemDialogEvent = 207;
        public const ushort ClickReaction = 208;

        public const ushort ScreenMask = 304;

        public const ushort CreateCharacter = 402;

        public const ushort UI = 601;
        public const ushort MagicTime = 602;

        public const ushort TimelineCreate = 801;
        public const ushort TimelineHide = 803;
    }
}
