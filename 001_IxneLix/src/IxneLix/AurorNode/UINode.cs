/*
 * Opens or closes a UI by name and continues only when the UI manager reports completion. Exec
 * passes base.AfterExec as the callback to CloseUI, ForceCloseUI or OpenUIWithCB, and the empty
 * AfterExec override keeps the flow from advancing earlier. Some UI names are also recorded
 * against this roadmap's graph id in the data manager.
 */
using IxneLix.Common.Config;
using IxneLix.UI;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Screen/UINode")]
    public class UINode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection Out;
        
        /// <summary>
        /// Passed straight to the UI manager; the names UIMain, UIBlack and UIBlock get extra
        /// handling in Exec.
        /// </summary>
        public string UIName;
        public bool IsClose;
        public bool playAnimation;
        
        protected override void Init()
        {
            name = "UINode";
            base.Init();
        }

        public override void Exec()
        {
            if (IsClose)
            {
                // Closing UIMain records the graph id with AddUIMains before the close starts.
                if (UIName == "UIMain")
                {
                    SingletonBase<AurorNodeMgr>.GetInstance().dataMgr.AddUIMains(_roadmap.GetGraphId());
                }

                // When true, CloseUI is used; when false, ForceCloseUI is used.
                if (playAnimation)
                {
                    UIManager.Instance.CloseUI(UIName, base.AfterExec);
                }
                else
                {
                    UIManager.Instance.ForceCloseUI(UIName, base.AfterExec);
                }
            }
            else
            {
                // Opening UIBlack or UIBlock records the graph id in the matching list before the
                // open call.
                if (UIName == "UIBlack")
                {
                    SingletonBase<AurorNodeMgr>.GetInstance().dataMgr.AddUIBlacks(_roadmap.GetGraphId());
                }
                else if (UIName == "UIBlock")
                {
                    SingletonBase<AurorNodeMgr>.GetInstance().dataMgr.AddUIBlocks(_roadmap.GetGraphId());
                }
                else if (UIName == "UIMain")
                {
                    // If UIMainCtrl.CheckShow returns false, UIMain is not opened and the flow
                    // continues at once; the return keeps OpenUIWithCB from running as well.
                    if (!UIMainCtrl.CheckShow())
                    {
                        base.AfterExec();
                        return;
                    }
                }
                UIManager.Instance.OpenUIWithCB(UIName, base.AfterExec);
            }
        }

        public override void AfterExec()
        {
            //不自动执行跳转
        }

        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.UI;
        }
        
        public override void SetPBData(byte[] data)
        {
            PBAurorNodeUI pbAurorNodeUI;
            if (Deserialize<PBAurorNodeUI>(data, out pbAurorNodeUI))
            {
                UIName = pbAurorNodeUI.ui_name;
                IsClose = pbAurorNodeUI.is_close;
                playAnimation = pbAurorNodeUI.playAnimation;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            PBAurorNodeUI pbAurorNodeUI = new PBAurorNodeUI();
            pbAurorNodeUI.ui_name = UIName;
            pbAurorNodeUI.is_close = IsClose;
            pbAurorNodeUI.playAnimation = playAnimation;
            return SerializeNodeData(pbAurorNodeUI);
        }
    }
}
