/*
 * Logs its Text when executed and copies it into Content, which GetValue exposes through the
 * Content output port so connected nodes can read it. Only Text is saved in the dialogue protobuf
 * message.
 */
using System;
using UnityEngine;
using XNode;

using IxneLix.Common.Config;
namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Dialog/DialogNode")]
    public class DialogNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Connection Out;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public string Content;

        [TextArea]
        public string Text;
        

        protected override void Init()
        {
            name = "DialogNode";
            base.Init();
        }

        public override void SetPBData(byte[] data)
        {
            PBAurorNodeDialogue pb;
            if (Deserialize(data, out pb))
            {
                Text = pb.text;
            }
        }
        public override void Exec()
        {
            UnityEngine.Debug.Log("I am dialogue Node: " + Text);
            // GetValue returns whatever Content holds, so a read before Exec gets the earlier
            // value.
            Content = Text;
        }

        public override object GetValue(NodePort port)
        {
            // Any other port, including Out, yields null.
            if (port.fieldName == "Content")
                return Content;
            return null;
        }

        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.DialogNode;
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new PBAurorNodeDialogue();
            pb.text = this.Text;
            return SerializeNodeData(pb);
        }
    }
}
