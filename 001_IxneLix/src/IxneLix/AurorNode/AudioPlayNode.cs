/*
 * Plays a Wwise event named by AudioEvent when the graph reaches this node, and stores that name
 * in the string field of the shared common-data protobuf message. Continuing through Out is left
 * to the inherited AfterExec, which looks up the port named "Out".
 */
using System;
using UnityEngine;
using XNode;
using ProtoBuf;
using IxneLix.Common.Config;
using IxneLix.UI;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Audio/AudioPlayNode")]
    public class AudioPlayNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Connection Out;
        /// <summary>
        /// Event name; although declared as an input port, Exec reads this field directly and not
        /// any connected value.
        /// </summary>
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public string AudioEvent;
        
        protected override void Init()
        {
            name = "AudioPlayNode";
            base.Init();
        }

        /// <summary>
        /// Null data leaves AudioEvent unchanged.
        /// </summary>
        public override void SetPBData(byte[] data)
        {
            PBAurorNodeCommonData2 pb;
            if (Deserialize(data, out pb))
            {
                this.AudioEvent = pb.str;
            }
        }
        public override void Exec()
        {
            // A null or empty name posts nothing, so a blank node plays no sound.
            if (!String.IsNullOrEmpty(AudioEvent))
                WwiseInterface.PostEventByName(AudioEvent);
        }

        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.AudioPlayNode;
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new PBAurorNodeCommonData2();
            pb.str = this.AudioEvent;
            return SerializeNodeData(pb);
        }
    }
}
