/*
 * Attaches CameraMgr's camera to the scene object found at parentPath and places it at a local
 * position and Euler rotation under that parent, after disabling camera movement. parentPath and
 * the local pose are saved in the reparent protobuf message.
 */
using System;
using UnityEngine;
using XNode;
using ProtoBuf;
using IxneLix.Common.Config;
using IxneLix.Common.Match3;
using IxneLix.SceneResLoad;

namespace IxneLix.AurorNode
{
    [NodeWidth(250)]
    [CreateNodeMenu("Camera/CameraReparentNode")]
    public class CameraReparentNode : AurorNodeBase
    {
        public string parentPath;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Connection Out;

        [HidePort(ShowBackingValue.Never, ConnectionType.Multiple)]
        public UnityEngine.Camera _Camera = null;

        public Vector3 cameraPosition;
        public Vector3 cameraRotation;

        protected override void Init()
        {
            name = "CameraReparentNode";
            base.Init();
        }

        public override void Exec()
        {
            CameraMgr.GetInstance().DisableCameraMovement();

            // Kept in _Camera, so the field holds the camera from the latest Exec.
            this._Camera = CameraMgr.GetInstance().Camera;
            if (this._Camera != null)
            {
                // GameObject.Find accepts a name or a slash-separated hierarchy path, like those
                // SearchPrefabInScene builds, and finds only active objects.
                this._Camera.transform.parent = GameObject.Find(this.parentPath).transform;
                // The local values are applied after reparenting so they are relative to the new
                // parent; assigning transform.parent alone keeps the world pose.
                this._Camera.transform.localPosition = cameraPosition;
                this._Camera.transform.localEulerAngles = cameraRotation;
            }
        }

        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.CameraReparentNode;
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new PBAurorNodeCameraReparent();
            pb.camera_position = Utility.Vector3ToPBVector3(cameraPosition);
            pb.camera_rotation = Utility.Vector3ToPBVector3(cameraRotation);
            pb.parentPath = parentPath;
            return SerializeNodeData(pb);
        }

        /// <summary>
        /// Null data leaves the pose and path unchanged.
        /// </summary>
        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);

            PBAurorNodeCameraReparent pb;
            if (Deserialize(data, out pb))
            {
                cameraPosition = Utility.PBVector3ToVector3(pb.camera_position);
                cameraRotation = Utility.PBVector3ToVector3(pb.camera_rotation);
                parentPath = pb.parentPath;
            }
        }
    }
}
