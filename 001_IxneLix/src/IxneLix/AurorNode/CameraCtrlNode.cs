/*
 * Turns the main camera's GameObject on or off when the graph reaches this node, with OpenCamera
 * saved as 1 or 0 in the id field of the common-data protobuf message.
 */
using UnityEngine;
using XNode;
using IxneLix.Common.Config;
using IxneLix.Common.Match3;
using System;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Camera/CameraCtrlNode")]
    public class CameraCtrlNode : AurorNodeBase
    {

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Connection Out;
        
        public bool OpenCamera;//true代表camera.main开启
        /// <summary>
        /// Static, so shared by all instances: Camera.main finds only an enabled camera tagged
        /// MainCamera, so once the camera is switched off it is found again through this cached
        /// object.
        /// </summary>
        private static GameObject s_mainCameraObj;

        protected override void Init()
        {
            name = "CameraCtrlNode";
            base.Init();
        }

        public override void Exec()
        {
            // The cache is refreshed whenever a main camera is found; otherwise the object
            // switched off earlier is reused.
            if (Camera.main != null) s_mainCameraObj = Camera.main.gameObject;
            if (s_mainCameraObj != null) s_mainCameraObj.SetActive(OpenCamera);
        }
        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.CameraCtrlNode;
        }

        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);

            PBAurorNodeCommonData1 pb;
            if (Deserialize(data, out pb))
            {
                // Any nonzero id means open, e.g. 1 or 5 give true and 0 gives false.
                OpenCamera = pb.id == 0 ? false : true;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new PBAurorNodeCommonData1();
            pb.id = OpenCamera == true ? 1 : 0;
            return SerializeNodeData(pb);
        }
    }
}
