/*
 * Restarts background music when the graph reaches this node, using an integer BgmType saved in
 * the id field of the common-data protobuf message. Only BgmType 1 has an effect: it plays the map
 * BGM event through WwiseInterface, and any other value leaves the audio as it is.
 */
using System;
using UnityEngine;
using XNode;
using ProtoBuf;
using IxneLix.Common.Config;
using IxneLix.UI;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Audio/AudioResumeBgmNode")]
    public class AudioResumeBgmNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Connection Out;
        /// <summary>
        /// Selector read by Exec; written to pb.id by GetNodeDataInEditor and read back by
        /// SetPBData.
        /// </summary>
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public int BgmType;
        
        protected override void Init()
        {
            name = "AudioResumeBgmNode";
            base.Init();
        }

        /// <summary>
        /// Null data leaves BgmType unchanged.
        /// </summary>
        public override void SetPBData(byte[] data)
        {
            PBAurorNodeCommonData1 pb;
            if (Deserialize(data, out pb))
            {
                BgmType = pb.id;
            }
        }
        public override void Exec()
        {
            // For example BgmType = 1 plays BGM_MAP, while 0 or 2 does nothing.
            if(BgmType == 1)
                WwiseInterface.PlayBgm(AK.EVENTS.BGM_MAP); 
        }

        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.AudioResumeBgmNode;
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new PBAurorNodeCommonData1();
            pb.id = this.BgmType;
            return SerializeNodeData(pb);
        }
    }
}
