/*
 * Terminal node: Exec ends the running roadmap, and Clear turns camera movement back on through
 * CameraMgr after the base cleanup.
 */
using IxneLix.SceneResLoad;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Flow/EndNode")]
    public class EndNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection End;

        protected override void Init()
        {
            name = "EndNode";
            base.Init();
        }

        public override void Exec()
        {
            _roadmap.EndRoadmap();
        }

        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.End;
        }

        /// <summary>
        /// Has no settings of its own, so no data is serialized.
        /// </summary>
        public override byte[] GetNodeDataInEditor()
        {
            return null;
        }

        public override void Clear()
        {
            base.Clear();
            // Runs after base.Clear, on every clear of this node.
            CameraMgr.GetInstance().EnableCameraMovement();
        }
    }
}
