/*
 * Debug helper that logs a string: Prepare reads Content from the Content input port, and Exec
 * logs the node id and that content.
 */
using UnityEngine;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Helper/PrintNode")]
    public class PrintNode : AurorNodeBase
    {
        
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection In;

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public string Content;
        
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection Out;
        
        protected override void Init()
        {
            name = "PrintNode";
            base.Init();
        }
        
        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.DebugPrint;
        }

        public override byte[] GetNodeDataInEditor()
        {
            return null;
        }
        
        public override void Prepare()
        {
            try
            {
                // Reading the port before Exec lets a connected node's output be printed. If the
                // read throws, the stack trace and the message are both logged and Content keeps
                // its previous value.
                Content = GetPort("Content").GetInputValue<string>();
            }
            catch (System.Exception e) {
                Debug.LogError(e.StackTrace);
                Debug.LogError(e.Message);
            }
        }

        public override void Exec()
        {
            // Exec only writes to the log and fires no output port here.
            Debug.Log("PrintNode Exec: " + NodeId);
            Debug.Log("Content is: " + Content);
       
        }
    }
}
