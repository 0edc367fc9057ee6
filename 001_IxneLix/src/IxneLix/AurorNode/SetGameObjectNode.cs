/*
 * Registers a GameObject with the roadmap under Name when the graph reaches this node, taking the
 * object from whatever is connected to its Value input. Name is saved as the string of the
 * common-data protobuf message, and GetGameObjectNode reads the object back by that name.
 */
using System;
using UnityEngine;
using XNode;
using ProtoBuf;
using IxneLix.Common.Config;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Data/SetGameObjectNode")]
    public class SetGameObjectNode : AurorNodeBase
    {
        
        public string Name;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public GameObject Value;

        protected override void Init()
        {
            name = "SetGameObjectNode";
            base.Init();
        }

        public override void Exec()
        {
            // GetInputValue pulls from the connected output, e.g. a GetGameObjectNode's Value;
            // with no connection xNode returns default (null) rather than this field's own value.
            _roadmap.AddGameObject(this.Name, this.GetPort("Value").GetInputValue<GameObject>());
        }
        /// <summary>
        /// With no port named "Out", the inherited AfterExec finds nothing to continue through.
        /// </summary>
        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.SetGameObjectNode;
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
    }
}
