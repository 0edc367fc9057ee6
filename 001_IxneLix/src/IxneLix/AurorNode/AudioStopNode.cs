/*
 * Stops every sound through WwiseInterface when the graph reaches this node. AudioId is saved in
 * and restored from the id field of the common-data protobuf message, and the inherited AfterExec
 * continues through the Out port.
 */
using System;
using UnityEngine;
using XNode;
using ProtoBuf;
using IxneLix.Common.Config;
using IxneLix.UI;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Audio/AudioStopNode")]
    public class AudioStopNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Connection Out;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public int AudioId;
        
        protected override void Init()
        {
            name = "AudioStopNode";
            base.Init();
        }

        /// <summary>
        /// Null data leaves AudioId unchanged.
        /// </summary>
        public override void SetPBData(byte[] data)
        {
            PBAurorNodeCommonData1 pb;
            if (Deserialize(data, out pb))
            {
                AudioId = pb.id;
            }
        }
        public override void Exec()
        {
            WwiseInterface.StopAllSound();
        }

        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.AudioStopNode;
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new PBAurorNodeCommonData1();
            pb.id = this.AudioId;
            return SerializeNodeData(pb);
        }
    }
}
