/*
 * Activates a preloaded timeline object at runtime and shares it with later nodes. In the editor
 * the Prefab reference is saved by name. At runtime that name, held in _prefab, is looked up
 * through TimelineMgr; the object is then enabled, registered with the data manager under this
 * roadmap's graph id, and exposed on the Asset output port. Clear removes this graph's
 * registration and disables the object only when no registration remains.
 */
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Timeline/TimelineCreateNode")]
    public class TimelineCreateNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection Out;

        /// <summary>
        /// Editor-only reference; only its name is serialized.
        /// </summary>
        public GameObject Prefab;
        private string _prefab;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public GameObject Asset;

        protected override void Init()
        {
            name = "TimelineCreateNode";
            base.Init();
        }

        public override void Exec()
        {
            // When the lookup leaves Asset null, nothing is enabled or registered.
            TimelineMgr.GetInstance().TryGetValue(_prefab, out Asset);
            if (Asset != null)
            {
                Asset.SetActive(true);

                SingletonBase<AurorNodeMgr>.GetInstance().dataMgr.AddTimeline(_prefab, _roadmap.GetGraphId());
                for (int i = 0; i < Asset.transform.childCount; i++)
                {
                    var t = Asset.transform.GetChild(i);
                    // Names are compared in lowercase, so children named Character or CAMERA keep
                    // their state while every other child is deactivated; this local name hides
                    // the node's own name field.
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
            return (ushort) AurorNodeType.TimelineCreate;
        }

        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);
            PBAurorNodeCommonData2 pbAurorNodeData;
            if (Deserialize(data, out pbAurorNodeData))
            {
                _prefab = pbAurorNodeData.str;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            PBAurorNodeCommonData2 pbAurorNodeCommonData1 = new PBAurorNodeCommonData2();
            if (Prefab != null)
            {
                string s = Prefab.name;
                pbAurorNodeCommonData1.str = s;
            }
            return SerializeNodeData(pbAurorNodeCommonData1);
        }
        
        public override object GetValue(NodePort port)
        {
            if (port.fieldName == "Asset")
            {
                return Asset;
            }
            return null;
        }

        public override void Clear()
        {
            base.Clear();
            AurorNodeDataMgr models = SingletonBase<AurorNodeMgr>.GetInstance().dataMgr;
            models.RemoveTimeline(_prefab, _roadmap.GetGraphId());
            // A timeline can be registered by several graphs, so the shared object is disabled
            // only after the last one removes its entry.
            if (!models.HasTimeline(_prefab) && Asset != null)
            {
                Asset.SetActive(false);
            }
        }
    }
}
