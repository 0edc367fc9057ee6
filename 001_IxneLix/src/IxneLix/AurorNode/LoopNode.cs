/*
 * Counts how many times the flow enters this node and, after each run, either takes the base path
 * or, once the count reaches LoopCount, fires LoopDone instead. The counter persists across runs
 * until Clear resets it.
 */
using XNode;
using IxneLix.Common.Config;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Flow/LoopNode")]
    public class LoopNode : AurorNodeBase
    {
        
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public Connection In;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public Connection Out;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public Connection LoopDone;

        /// <summary>
        /// Number of Exec calls since the last Clear.
        /// </summary>
        private int _CurCount = 0;

        public int LoopCount = 1;

        protected override void Init()
        {
            name = "LoopNode";
            base.Init();
        }

        public override ushort GetNodeType()
        {
            return (ushort)XmlNodeType.LoopNode;
        }

        public override void SetPBData(byte[] data)
        {
            if (!Deserialize<PBAurorNodeLoop>(data, out var pbData))
            {
                return;
            }

            // A failed decode keeps the current LoopCount.
            this.LoopCount = pbData.count;
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pbData = new PBAurorNodeLoop();
            pbData.count = LoopCount;
            
            return SerializeNodeData<PBAurorNodeLoop>(pbData);
        }

        public override void Exec()
        {
            _CurCount++;
        }

        public override void AfterExec()
        {
            // With LoopCount 3, the first two runs take the base path and the third fires
            // LoopDone; LoopCount 0 or less fires LoopDone on the first run.
            if(_CurCount>=LoopCount)
            {
                var loopdone = GetPort("LoopDone");
                if (loopdone != null)
                {
                    Done(loopdone);
                }
            }
            else
            {
                base.AfterExec();
            }
        }

        /// <summary>
        /// Stopping fires LoopDone at once, whatever the count.
        /// </summary>
        public override void StopNode()
        {
            var loopdone = GetPort("LoopDone");
            if (loopdone != null)
            {
                Done(loopdone);
            }
        }

        public override void Clear()
        {
            _CurCount = 0;
            base.Clear();
        }
    }
}
