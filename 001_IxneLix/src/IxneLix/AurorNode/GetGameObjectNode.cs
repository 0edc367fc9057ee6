/*
 * Exposes a GameObject registered in the roadmap under Name through its Value output port. It has
 * no flow ports and Exec does nothing, so the lookup runs whenever a connected node reads the
 * value. Name is saved as the string of the common-data protobuf message, and SetGameObjectNode
 * registers objects under such names.
 */
using System;
using UnityEngine;
using XNode;
using ProtoBuf;
using IxneLix.Common.Config;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Data/GetGameObjectNode")]
    public class GetGameObjectNode : AurorNodeBase
    {
        
        public string Name;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public GameObject Value;

        protected override void Init()
        {
            name = "GetGameObjectNode";
            base.Init();
        }

        public override void Exec()
        {
            
        }
        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.GetGameObjectNode;
        }

        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);

            PBAurorNodeCommonData2 pb;
            if (Deserialize(data, out pb))
            {
                Name = pb.str;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new PBAurorNodeCommonData2();
            pb.str = this.Name;
            return SerializeNodeData(pb);
        }

        public override object GetValue(NodePort port)
        {
            if (port.fieldName == "Value")
            {
                // The lookup runs on every read, so it sees objects registered by a
                // SetGameObjectNode that executed earlier; the out value is returned as is.
                _roadmap.TryGetGameObject(Name, out GameObject resultGO);
                return resultGO;
            }
            // Any other port yields null.
            return null;
        }
    }
}
