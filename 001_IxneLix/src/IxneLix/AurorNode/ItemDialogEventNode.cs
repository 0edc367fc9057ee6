/*
 * Fires its OnEvent output when a conversation starts for this roadmap's graph and the configured
 * item. While the application is playing, Init subscribes to the conversation-start event and
 * Clear unsubscribes. ItemId is loaded from and saved to PBAurorNodeCommonData1. Exec does
 * nothing, since the event handler drives the node.
 */
using System;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Event/ItemDialogEventNode")]
    public class ItemDialogEventNode : AurorNodeBase
    {
        /// <summary>
        /// Stored unmapped; it goes through _roadmap.GetActorId at each comparison rather than once
        /// at Init.
        /// </summary>
        public int ItemId;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection OnEvent;
        

        protected override void Init()
        {
            name = "ItemDialogEventNode";
            base.Init();
            if (UnityEngine.Application.isPlaying)
            {
                ClientEventManager.instance.RegisterEvent(GameEventID.E_AURORA_CONVERSATION_START, OnConversationStart);
            }
        }

        public override void Exec()
        {
        }

        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.ItemDialogEvent;
        }

        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);
            PBAurorNodeCommonData1 pbAurorNodeData;
            if (Deserialize(data, out pbAurorNodeData))
            {
                ItemId = pbAurorNodeData.id;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            PBAurorNodeCommonData1 pbAurorNodeCommonData1 = new PBAurorNodeCommonData1();
            pbAurorNodeCommonData1.id = ItemId;
            return SerializeNodeData(pbAurorNodeCommonData1);
        }

        public override void Clear()
        {
            base.Clear();
            if (UnityEngine.Application.isPlaying)
            {
                ClientEventManager.instance.UnRegisterEvent(GameEventID.E_AURORA_CONVERSATION_START, OnConversationStart, true);
            }
        }
        
        private void OnConversationStart(ClientEvent eve)
        {
            // Events with fewer than two parameters are ignored, which keeps the two reads below
            // in range.
            if (eve.GetLength() >= 2)
            {
                var charaId = eve.GetParameter<Int32>(0);
                var id = eve.GetParameter<Int32>(1);
                // Parameter 0 must equal the graph id and parameter 1 must equal the actor id
                // mapped from ItemId; both must match.
                if (charaId == _roadmap.GetGraphId() && _roadmap.GetActorId(ItemId) == id)
                {
                    Done("OnEvent" );
                }
            }
        }
    }
}
