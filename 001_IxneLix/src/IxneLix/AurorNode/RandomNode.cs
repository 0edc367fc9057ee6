/*
 * Continues through one output port chosen at random, each with equal chance. The port names are
 * kept in Outs, loaded from PBAurorNodeRandom.out_ports and written back in the same order.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Flow/RandomNode")]
    public class RandomNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection In;
        public List<OutputConditionItem> Outs = new List<OutputConditionItem>();
        

        protected override void Init()
        {
            name = "RandomNode";
            base.Init();
        }

        public override void Exec()
        {
            // With no Outs the node emits nothing.
            if (Outs != null && Outs.Count > 0)
            {
                // The int overload of Range excludes the upper bound: with 3 Outs the index is 0,
                // 1 or 2.
                int index = UnityEngine.Random.Range(0, Outs.Count);
                Done(Outs[index].portName);
            }
        }

        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.Random;
        }

        public override void SetPBData(byte[] data)
        {
            PBAurorNodeRandom pbAurorNodeRandom;
            if (Deserialize<PBAurorNodeRandom>(data, out pbAurorNodeRandom))
            {
                // Entries are appended, so any items already in Outs stay in front.
                for (int i = 0; i < pbAurorNodeRandom.out_ports.Count; i++)
                {
                    Outs.Add(new OutputConditionItem()
                    {
                        portName = pbAurorNodeRandom.out_ports[i]
                    });
                }
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            // A null list serializes as no data at all, while an empty list yields an empty port
            // list.
            if (Outs == null)
            {
                return null;
            }
            PBAurorNodeRandom pbAurorNodeDialogueSwitch = new PBAurorNodeRandom();
            foreach (var it in Outs)
            {
                pbAurorNodeDialogueSwitch.out_ports.Add(it.portName);
            }
            return SerializeNodeData(pbAurorNodeDialogueSwitch);
        }
    }
}
