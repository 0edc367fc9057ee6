/*
 * A flow node with no work and no settings of its own: Exec does nothing, editor data is null, and
 * loading data is left to the base node.
 */
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Flow/OnSkipNode")]
    public class OnSkipNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public Connection In;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public Connection Out;

        protected override void Init()
        {
            name = "OnSkipNode";
            base.Init();
        }

        public override void Exec()
        {

        }

        public override ushort GetNodeType()
        {
            return (ushort)XmlNodeType.OnSkipNode;
        }

        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);
        }

        public override byte[] GetNodeDataInEditor()
        {
            // Returns null as the node has no fields to save.
            return null;
        }
    }
}
