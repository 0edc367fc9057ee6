/*
 * Shows one line of dialogue with speaker name and name background in the conversation UI. Exec
 * reuses the window if it is already open and otherwise opens it with SetConversationText as the
 * callback. When the UI calls OnConversationEnd, the node continues through ConversationEnd,
 * closing the window first only when no ConversationNode follows, so consecutive lines share one
 * open window. Text, Name, Speed, NameBG and Key are saved in the dialogue protobuf message.
 */
using System;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.UI;
using ProtoBuf;
using UnityEngine;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Dialog/ConversationNode")]
    public class ConversationNode : LocalizationNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Connection ConversationEnd;


        [TextArea]
        public string Text;
        /// <summary>
        /// Speaker name passed to ShowText together with NameBG.
        /// </summary>
        public string Name;
        public ENameBG NameBG;
        public int Speed = 0;


        [HidePort(ShowBackingValue.Never, ConnectionType.Multiple)]
        public string Key;

        protected override void Init()
        {
            name = "ConversationNode";
            base.Init();
        }

        public override void Exec()
        {
            // Checking first lets chained conversation nodes reuse the window the previous node
            // left open instead of opening it again.
            if (UIManager.Instance.IsUIOpen(EUIIDs.UIConversation))
            {
                SetConversationText();
            }
            else
            {
                UIManager.Instance.OpenUIWithCB((int)EUIIDs.UIConversation, SetConversationText);
            }
        }

        void SetConversationText()
        {
            var conversationUI = UIManager.Instance.FindOpenUI<UIConversation>(EUIIDs.UIConversation);

            // Values of zero or below are sent as 0, e.g. -2 sends 0 and 4 sends 4.
            if (Speed > 0)
            {
                conversationUI.SetCharactersSpeed(Speed);
            }
            else
            {
                conversationUI.SetCharactersSpeed(0);
            }

            conversationUI.ShowText(Key, Name, NameBG, _roadmap.GetGraphId(), OnConversationEnd);
        }
        public override void ReloadLocalization()
        {
        }

        void OnConversationEnd()
        {
            var outputPort = GetPort("ConversationEnd");
            var hasNext = HasNextNode(outputPort, AurorNodeFactory.NodeType.ConversationNode);
            // For Conversation then Conversation then another node: the first calls Done at once;
            // the second closes the window and calls Done from the close callback, so the next
            // node starts after the window is shut.
            if (!hasNext)
            {
                UIManager.Instance.CloseUI((int)EUIIDs.UIConversation, () =>
                {
                    Done(outputPort);
                });
            }
            else
            {
                Done(outputPort);
            }
        }

        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.ConversationNode;
        }
        /// <summary>
        /// Null data leaves the fields unchanged.
        /// </summary>
        public override void SetPBData(byte[] data)
        {
            PBAurorNodeDialogue pb;
            if (Deserialize(data, out pb))
            {
                Text = pb.text;
                Name = pb.name;
                Speed = pb.speed;
                NameBG = pb.nameBG;
                Key = pb.key;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new PBAurorNodeDialogue();
            pb.text = this.Text;
            pb.name = this.Name;
            pb.speed = this.Speed;
            pb.key = Key;
            pb.nameBG = this.NameBG;

            return SerializeNodeData(pb);
        }
    }
}
