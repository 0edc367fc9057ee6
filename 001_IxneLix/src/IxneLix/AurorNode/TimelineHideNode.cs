/*
 * Hides a timeline object received on the Asset input, such as the one a TimelineCreateNode
 * exposes. Prepare pulls the object from the input port, defaulting to null. Exec then disables it
 * along with every child not named character or camera.
 */
using IxneLix.Common.Config;
using UnityEngine;
using XNode;


namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Timeline/TimelineHideNode")]     
    public class TimelineHideNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection Out;

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public GameObject Asset;

        protected override void Init()
        {
            name = "TimelineHideNode";
            base.Init();
        }

        public override void Exec()
        {
            if (Asset != null)
            {
                Asset.SetActive(false);
                // The root is already inactive, so these child states only matter the next time
                // the root is enabled.
                for (int i = 0; i < Asset.transform.childCount; i++)
                {
                    var t = Asset.transform.GetChild(i);
                    var name = t.name.ToLower();   
                    if (name != "character" && name != "camera")
                    {
                        t.gameObject.SetActive(false);
                    }
                }
            }
        }

        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.TimelineHide;
        }
        
        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);
        }

        public override byte[] GetNodeDataInEditor()
        {
            return null;
        }

        public override void Prepare()
        {
            base.Prepare();
            // Reads the input before Exec so the connected node's current Asset is used; when the
            // port is unconnected, Asset becomes null and Exec does nothing.
            this.Asset = GetInputValue<GameObject>("Asset", null);
        }
    }
}
