/*
 * Moves the scene camera through CameraMgr to the position and rotation held in Camera. Nodes are
 * chained by wiring one node's Camera output to the next node's FromCamera input; a chained node
 * first snaps the camera to the previous node's pose and then animates to its own over MoveTime.
 * An unchained node with negative MoveTime snaps straight to its pose, and otherwise animates from
 * wherever the camera is. In the editor MoveTime is shown only on chained nodes, and pose,
 * MoveTime and isLocal are saved in the camera protobuf message.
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
    [CreateNodeMenu("Camera/CameraNode")]
    public class CameraNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public Connection In;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public Connection Out;
        [HidePort(ShowBackingValue.Never, ConnectionType.Multiple)]
        public UnityEngine.Camera _Camera = null;

        /// <summary>
        /// Override connection type keeps at most one previous camera node connected.
        /// </summary>
        [Input(ShowBackingValue.Never, ConnectionType.Override)]

        public CameraData FromCamera;//第一个camera的from可以为空，其他的camera都是从上一个camera的TO开始

        [Output(ShowBackingValue.Always, ConnectionType.Multiple)]
        public CameraData Camera = new CameraData();

        [Serializable]
        public class CameraData
        {
            public Vector3 Position;
            public Vector3 Rotation;
            public float MoveTime;
            /// <summary>
            /// Passed to CameraMgr for this node's target pose.
            /// </summary>
            public bool isLocal = true;

        }

        protected override void Init()
        {
            name = "CameraNode";
            base.Init();
        }

        private CameraNode GetPrevCameraNode()
        {
            // Returns null when the port is unconnected or the connected node is not a CameraNode.
            var inputPort = GetInputPort("FromCamera");
            if (inputPort.IsConnected)
                return inputPort.Connection.node as CameraNode;
            return null;
        }

        private bool HasCameraAnim()
        {
            return GetPrevCameraNode() != null;
        }

        /// <summary>
        /// MoveTime is hidden in the editor on unchained nodes.
        /// </summary>
        public override bool CanShowPropertyField(string name)
        {
            if (name == "MoveTime")
            {
                return HasCameraAnim();
            }
            else
            {
                return base.CanShowPropertyField(name);
            }
        }
        public override void Exec()
        {
            CameraMgr.GetInstance().DisableCameraMovement();

            float moveTime = Camera.MoveTime;
            var prevCameraNode = GetPrevCameraNode();
            // For example, chained with MoveTime 1.5: snap to the previous pose, then animate for
            // 1.5; unchained with -1: snap; unchained with 0 or more: animate from the current
            // pose.
            if (prevCameraNode != null)
            {
                // The snap uses the previous node's pose and always passes true for isLocal,
                // whatever either node's isLocal holds.
                CameraMgr.GetInstance().SetCamera(prevCameraNode.Camera.Position, prevCameraNode.Camera.Rotation, true);
                CameraMgr.GetInstance().RunCameraAnim(Camera.Position, Camera.Rotation, moveTime, Camera.isLocal);
            }
            else if (moveTime < 0.0f)
            {
                CameraMgr.GetInstance().SetCamera(Camera.Position, Camera.Rotation, Camera.isLocal);
            }
            else
            {
                CameraMgr.GetInstance().RunCameraAnim(Camera.Position, Camera.Rotation, moveTime, Camera.isLocal);
            }
        }

        public override UInt16 GetNodeType()
        {
            return (UInt16)AurorNodeFactory.NodeType.CameraNode;
        }

        public override void SetPBData(byte[] data)
        {
            base.SetPBData(data);

            PBAurorNodeCamera pb;
            if (Deserialize(data, out pb))
            {
                // A null message resets Camera to a new CameraData (zero pose, isLocal true); null
                // data leaves Camera unchanged.
                if (null == pb)
                {
                    Camera = new CameraData();
                }
                else
                {
                    Camera.Position = Utility.PBVector3ToVector3(pb.camera_position);
                    Camera.Rotation = Utility.PBVector3ToVector3(pb.camera_rotation);
                    Camera.MoveTime = pb.move_time;
                    Camera.isLocal = pb.isLocal;
                }
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pb = new PBAurorNodeCamera();
            pb.camera_position = Utility.Vector3ToPBVector3(Camera.Position);
            pb.camera_rotation = Utility.Vector3ToPBVector3(Camera.Rotation);
            pb.move_time = Camera.MoveTime;
            pb.isLocal = Camera.isLocal;
            return SerializeNodeData(pb);
        }
    }
}
