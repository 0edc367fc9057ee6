/*
 * Abstract base for nodes with localized content: in editor mode Init registers the node with
 * LocalizationMgr, and subclasses implement ReloadLocalization.
 */
using IxneLix.Localization;
using XNode;

namespace IxneLix.AurorNode
{
    public abstract class LocalizationNode : AurorNodeBase, ILocalization
    {
        protected override void Init()
        {
            base.Init();
            
            if (IsEditorMode)
            {
                SingletonBase<LocalizationMgr>.GetInstance().Register(this);
            }
        }

        public abstract void ReloadLocalization();
        
    }
}
