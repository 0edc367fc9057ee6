/*
 * Shows a full-screen colored mask and continues only after the mask finishes. Exec hands
 * ScreenMaskUI the color, both fade times and the base AfterExec as its completion callback. The
 * overridden AfterExec does nothing, so the flow does not advance early. The color and both fade
 * times are saved and loaded through PBAurorNodeScreenMask.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Match3;
using IxneLix.UI;
using UnityEngine;
using XNode;
using Object = System.Object;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Screen/ScreenMaskNode")]
    public class ScreenMaskNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection Out;
        
        /// <summary>
        /// Both fade times are stored in milliseconds.
        /// </summary>
        public int FadeInTime;
        public int FadeOutTime;
        public Color MaskColor = Color.black;

        protected override void Init()
        {
            name = "ScreenMaskNode";
            base.Init();
        }

        public override void Exec()
        {
            // Converts milliseconds to seconds: a FadeInTime of 500 becomes 0.5 and a FadeOutTime
            // of 1200 becomes 1.2.
            ScreenMaskUI.Show(MaskColor, FadeInTime / 1000f, FadeOutTime / 1000f, base.AfterExec);
        }
        
        public override void AfterExec()
        {
            //不自动执行跳转
        }
        
        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.ScreenMask;
        }
        
        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);
            PBAurorNodeScreenMask pbAurorNodeScreenMask;
            if (Deserialize(data, out pbAurorNodeScreenMask))
            {
                // Colors are converted between Unity's Color and the protobuf color type in both
                // directions.
                MaskColor = Utility.PBColorToColor(pbAurorNodeScreenMask.mask_color);
                FadeInTime = pbAurorNodeScreenMask.fade_in;
                FadeOutTime = pbAurorNodeScreenMask.fade_out;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            PBAurorNodeScreenMask pbAurorNodeScreenMask = new PBAurorNodeScreenMask();
            pbAurorNodeScreenMask.mask_color = Utility.ColorToPBColor(MaskColor);
            pbAurorNodeScreenMask.fade_in = FadeInTime;
            pbAurorNodeScreenMask.fade_out = FadeOutTime;
            return SerializeNodeData(pbAurorNodeScreenMask);
        }
    }
}
