/*
 * Chooses one of several text conditions, publishes its text on the Content output and continues
 * through that condition's dynamic output port. Conditions are loaded from two parallel protobuf
 * lists and written back the same way. The choice comes from a static index shared by every
 * DialogSwitchNode: Exec uses it and Clear advances it, so successive runs step through the
 * conditions in order.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Dialog/DialogSwitchNode")]
    public class DialogSwitchNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection Out;
        
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public string Content;
        public List<TextConditionItem> Conditions = new List<TextConditionItem>();
        
        /// <summary>
        /// Each item owns a dynamic output port named by portName, and its text is what GetValue
        /// returns for that port.
        /// </summary>
        [System.Serializable]
        public class TextConditionItem : ConditionItem
        {
            [TextArea]
            public string text;

            public override NodePort.IO PortType => NodePort.IO.Output;
        }

        protected override void Init()
        {
            name = "DialogSwitchNode";
            base.Init();
        }
        
        public override void SetPBData(byte[] data)
        {
            PBAurorNodeDialogueSwitch pbAurorNodeDialogSwitch;
            if (Deserialize<PBAurorNodeDialogueSwitch>(data, out pbAurorNodeDialogSwitch))
            {
                // condition_text and condition_port are read with the same index, so
                // condition_port needs at least as many entries; items are appended and do not
                // replace existing ones.
                for (int i = 0; i < pbAurorNodeDialogSwitch.condition_text.Count; i++)
                {
                    Conditions.Add(new TextConditionItem()
                    {
                        text = pbAurorNodeDialogSwitch.condition_text[i],
                        portName = pbAurorNodeDialogSwitch.condition_port[i]
                    });
                }
            }
        }

        private static int _testIndex = 0;
        public override void Exec()
        {
            // With no conditions, or a shared index beyond this node's count, nothing is emitted.
            if (_testIndex < Conditions.Count)
            {
                Content = Conditions[_testIndex].text;
                Debug.Log("Change Content to: " + Content);
                Done(GetPort(Conditions[_testIndex].portName));
            }
        }

        public override void Clear()
        {
            _testIndex++;
            // Wraps to 0 at the end: with 3 conditions the index goes 0, 1, 2, 0.
            _testIndex = _testIndex >= Conditions.Count ? 0 : _testIndex;
            base.Clear();
        }

        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.DialogSwitch;
        }

        public override object GetValue(NodePort port)
        {
            if (port.IsDynamic)
            {
                foreach (TextConditionItem it in Conditions)
                {
                    if (it.portName == port.fieldName)
                    {
                        return it.text;
                    }
                }
            }
            else if (port.fieldName == "Content")
            {
                return Content;
            }

            return null;
        }

        public override byte[] GetNodeDataInEditor()
        {
            PBAurorNodeDialogueSwitch pbAurorNodeDialogueSwitch = new PBAurorNodeDialogueSwitch();
            foreach (var it in Conditions)
            {
                // Null text becomes an empty string so the text and port lists keep the same
                // length.
                pbAurorNodeDialogueSwitch.condition_text.Add(it.text ?? string.Empty);
                pbAurorNodeDialogueSwitch.condition_port.Add(it.portName);
            }
            return SerializeNodeData(pbAurorNodeDialogueSwitch);
        }
    }
}
