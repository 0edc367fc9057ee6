/*
 * Runs a narration line in the conversation UI as one step of a node graph. Exec opens the
 * conversation window and, once it is open, sets the typing speed and shows the localized text for
 * Key with no speaker name and a blue name background. When the UI calls back through
 * OnConversationEnd, the window is closed and the graph continues through the ConversationEnd
 * port. SetPBData and GetNodeDataInEditor save and restore Text, Speed and Key through the same
 * dialogue protobuf message that ConversationNode uses.
 */
using System;
using IxneLix.Common;
using IxneLix.UI;
using ProtoBuf;
using UnityEngine;
using XNode;
using IxneLix.Common.Config;

namespace IxneLix.AurorNode
{
    //旁白节点
    [CreateNodeMenu("Dialog/AsideNode")]
    public class AsideNode : LocalizationNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Connection ConversationEnd;


        [TextArea]
        public string Text;
        /// <summary>
        /// Typing speed handed to the conversation UI; any value of zero or below is sent as 0.
        /// </summary>
        public int Speed = 0;


        /// <summary>
        /// Localization key that ShowText displays; Exec passes this key, not Text, to the UI.
        /// </summary>
        [HidePort(ShowBackingValue.Never, ConnectionType.Multiple)]
        public string Key;

        protected override void Init()
        {
            name = "AsideNode";
            base.Init();
        }
        
        public override void Exec()
        {
            UIManager.Instance.OpenUIWithCB((int)EUIIDs.UIConversation, () =>
            {
                var conversationUI = UIManager.Instance.FindOpenUI<UIConversation>(EUIIDs.UIConversation);

                // Values of zero or below are sent as 0, e.g. Speed = -3 sends 0 and Speed = 5
                // sends 5.
                if (Speed > 0)
                {
                    conversationUI.SetCharactersSpeed(Speed);
                }
                else
                {
                    conversationUI.SetCharactersSpeed(0);
                }
                // OnConversationEnd is passed as the callback that finishes this node.
                conversationUI.ShowText(Key, null, ENameBG.Blue, _roadmap.GetGraphId(), OnConversationEnd);
            });
        }

        public override void ReloadLocalization()
        {

        }

        /// <summary>
        /// The window is always closed before Done, so the next node starts with the conversation
        /// UI shut, even when another dialogue node follows.
        /// </summary>
        void OnConversationEnd()
        {
            UIManager.Instance.CloseUI(EUIIDs.UIConversation);
            Done(GetPort("ConversationEnd"));
        }

        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.AsideNode;
        }
        
        /// <summary>
        /// With null data Deserialize returns false and the fields keep their current values.
        /// </summary>
        public override void SetPBData(byte[] data)
        {
            PBAurorNodeDialogue pb;
            if (Deserialize(data, out pb))
            {
                Text = pb.text;
                Speed = pb.speed;
                Key = pb.key;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new PBAurorNodeDialogue();
            pb.text = this.Text;
            pb.speed = this.Speed;
            pb.key = Key;

            return SerializeNodeData(pb);
        }
    }
}
