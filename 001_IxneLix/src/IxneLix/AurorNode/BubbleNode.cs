/*
 * Shows an NPC speech bubble as one step of the graph. Exec opens the bubble UI, stops any bubble
 * still playing, and shows the localized Key for the actor the roadmap returns for ID, with
 * Lifespan and a flag telling the UI whether another BubbleNode follows on Out. The graph advances
 * only when the UI's onEnd callback fires, or at once if the UI cannot be found: AfterExec is
 * overridden to do nothing, and SkipToNext calls the base AfterExec to continue through Out.
 */
using System;
using IxneLix.Common;
using IxneLix.Importer;
using IxneLix.UI;
using UnityEngine;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Dialog/BubbleNode")]
    public class BubbleNode : LocalizationNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Connection Out;

        /// <summary>
        /// Passed to the roadmap's GetActorId to choose which actor the bubble belongs to.
        /// </summary>
        public int ID;
        public BubbleType bubbleType;

        [TextArea]
        public string Content;
        [HidePort(ShowBackingValue.Never, ConnectionType.Multiple)]
        public string Key;

        /// <summary>
        /// Handed to the UI's Show together with the key; defaults to 2.
        /// </summary>
        public float Lifespan = 2f;

        protected override void Init()
        {
            name = "BubbleNode";
            base.Init();
        }

        public override void Exec()
        {
            ShowBubbleText();
        }

        private void ShowBubbleText()
        {
            UIManager.Instance.OpenUI(EUIIDs.UINpcBubble);

            var uiNpcBubble = UIManager.Instance.FindOpenUI<UINpcBubble>(EUIIDs.UINpcBubble);

            // When the UI is missing the error is logged and the graph moves on instead of waiting
            // for an onEnd that would never come.
            if (uiNpcBubble == null)
            {
                Debug.LogError("Can`t find bubble ui!!! Graph id: " + _roadmap.GetGraphId());
                SkipToNext();
                return;
            }
            // For a chain of three BubbleNodes this gives false, false, true; a bubble followed by
            // any other node type also counts as last.
            var isLast = !HasNextNode(GetPort("Out"), AurorNodeFactory.NodeType.BubbleNode);
            // Any bubble still playing is stopped before this node's callback and content are set.
            if (uiNpcBubble.IsPlaying)
            {
                uiNpcBubble.Stop();
            }
            uiNpcBubble.onEnd = () => {
                SkipToNext();
            };
            uiNpcBubble.BubbleType = (int)this.bubbleType;
            uiNpcBubble.Show(this._roadmap.GetActorId(this.ID), this.Key, this.Lifespan, isLast);
        }

        /// <summary>
        /// Calls the base AfterExec directly because this class's own AfterExec is empty.
        /// </summary>
        private void SkipToNext()
        {
            base.AfterExec();
        }

        /// <summary>
        /// Left empty so that calling AfterExec does not advance the graph; only SkipToNext does.
        /// </summary>
        public override void AfterExec()
        {

        }

        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.BubbleNode;
        }

        public override void SetPBData(byte[] data)
        {
            Common.Config.PBAurorNodeBubble pb;
            if (Deserialize(data, out pb))
            {
                ID = pb.id;
                Content = pb.content;
                Lifespan = pb.lifespan;
                // The bubble type is stored as its integer value, both here and in
                // GetNodeDataInEditor.
                bubbleType = (BubbleType)pb.bubbuleType;
                Key = pb.key;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new Common.Config.PBAurorNodeBubble();
            pb.id = ID;
            pb.content = Content;
            pb.lifespan = Lifespan;
            pb.bubbuleType = (int)bubbleType;
            pb.key = Key;

            return SerializeNodeData(pb);
        }

        public override void ReloadLocalization()
        {
            
        }
    }
}
