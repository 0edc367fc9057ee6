/*
 * Entry point of a roadmap: Exec does nothing, and AfterExec moves on through the Start output
 * port.
 */
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Flow/StartNode")]
    public class StartNode : AurorNodeBase
    {
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection Start;
        
        protected override void Init()
        {
            name = "StartNode";
            base.Init();
        }

        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.Start;
        }

        public override byte[] GetNodeDataInEditor()
        {
            return null;
        }
        
        public override void Exec()
        {
        }
        
        public override void AfterExec()
        {
            NodePort port = GetPort("Start");
            // If the Start port lookup returns null, the flow does not continue from this node.
            if (port != null)
            {
                Done(port);
            }
        }
        
    }
}
