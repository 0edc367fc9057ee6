/*
 * Holds the roadmap until the player enters a name. Exec subscribes to the player-name-update
 * event and opens UIEnterNamePanel, and the AfterExec override keeps the base step from running
 * right away. The first name update unsubscribes and only then calls base.AfterExec.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.SceneResLoad;
using IxneLix.UI;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Flow/EnterNameNode")]
    public class EnterNameNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection Out;
        
        protected override void Init()
        {
            name = "EnterNameNode";
            base.Init();
        }

        public override void Exec()
        {
            ClientEventHelper.RegisterEvent(GameEventID.E_PlayerNameUpdate,OnEnterName);
            UIManager.Instance.OpenUI("UIEnterNamePanel");
        }


        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.EnterName;
        }
        
        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);
        }

        public override byte[] GetNodeDataInEditor()
        {
           return null;
        }
        
        /// <summary>
        /// Left empty so the flow continues only from OnEnterName.
        /// </summary>
        public override void AfterExec()
        {
            //不自动执行跳转
        }

        private void OnEnterName(ClientEvent e)
        {
            // Unsubscribing first makes the handler fire once per Exec, so later name updates do
            // not advance the flow again.
            ClientEventHelper.UnRegisterEvent(GameEventID.E_PlayerNameUpdate, OnEnterName);
            base.AfterExec();
        }
    }
}
