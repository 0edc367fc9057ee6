/*
 * Shows a magic-time panel and continues when it exits. Exec opens UIMagicTimePanel, and once the
 * panel is open it passes MagicID to it and installs OnMagicTimeEnd as its exit callback.
 * OnMagicTimeEnd closes the panel and fires the MagicTimeEnd port. MagicID is saved and loaded
 * through PBAurorNodeMagicTime.
 */
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using IxneLix.UI;
using XNode;


namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Game/MagicTimeNode")]     
    public class MagicTimeNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection MagicTimeEnd;

        public int MagicID;
        protected override void Init()
        {
            name = "MagicTimeNode";
            base.Init();
        }

        public override void Exec()
        {
            UIManager.Instance.OpenUIWithCB((int)EUIIDs.UIMagicTimePanel,() =>
            {
                var ui = UIManager.Instance.FindOpenUI<UIMagicTimePanel>(EUIIDs.UIMagicTimePanel);
                ui.SetMagicID(MagicID);
                // OnMagicTimeExit is static, so the last node to open the panel receives the exit;
                // it is set only after the panel is found in the open callback.
                UIMagicTimePanel.OnMagicTimeExit = OnMagicTimeEnd;
            });
        }

        void OnMagicTimeEnd()
        {
            UIManager.Instance.CloseUI(EUIIDs.UIMagicTimePanel);
            // The flow continues through Done on the MagicTimeEnd port, not through AfterExec.
            Done(GetPort("MagicTimeEnd"));
        }

        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.MagicTime;
        }
        
        
         public override void SetPBData(byte[] data)
         {
             PBAurorNodeMagicTime pbAurorNodeMagicTime;
             if (Deserialize(data, out pbAurorNodeMagicTime))
             {
                 MagicID = pbAurorNodeMagicTime.id;
             }
         }

         public override byte[] GetNodeDataInEditor()
         {
             var pbAurorNodeMagicTime = new PBAurorNodeMagicTime();
             pbAurorNodeMagicTime.id = MagicID;
             return SerializeNodeData(pbAurorNodeMagicTime);
         }
    }
}
