/*
 * Starts a roadmap branch when a character is clicked. Outside the editor, Init subscribes to the
 * character-click event and turns the configured ID into an actor id through the roadmap. Each
 * click whose first parameter equals that id calls AfterExec. Clear drops the subscription, so
 * Init and Clear must be called as a pair.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Event/ClickReactionNode")]
    public class ClickReactionNode : AurorNodeBase
    {
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection Out;

        /// <summary>
        /// Holds the configured id from SetPBData or the editor; at runtime Init replaces it with
        /// the mapped actor id.
        /// </summary>
        public int ID;

        protected override void Init()
        {
            name = "ClickReactionNode";

            if (!IsEditorMode)
            {
                ClientEventHelper.RegisterEvent(GameEventID.E_Character_Click, OnReaction);
                ID = _roadmap.GetActorId(ID);
            }
            
            base.Init();
        }

        /// <summary>
        /// Left empty because the click event drives this node, not Exec.
        /// </summary>
        public override void Exec()
        {
        }

        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.ClickReaction;
        }

        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);
            PBAurorNodeCommonData1 pbAurorNodeData;
            if (Deserialize(data, out pbAurorNodeData))
            {
                ID = pbAurorNodeData.id;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            PBAurorNodeCommonData1 pbAurorNodeCommonData1 = new PBAurorNodeCommonData1();
            pbAurorNodeCommonData1.id = ID;
            return SerializeNodeData(pbAurorNodeCommonData1);
        }

        public override void Clear()
        {
            if (!IsEditorMode)
            {
                ClientEventHelper.UnRegisterEvent(GameEventID.E_Character_Click, OnReaction);
            }
            
            base.Clear();
        }

        void OnReaction(ClientEvent eve)
        {
            int id = eve.GetParameter<int>(0);
            if (id == ID)
            {
                AfterExec();
            }
        }
    }
}
