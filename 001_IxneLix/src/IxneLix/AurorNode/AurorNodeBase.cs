/*
 * Base class for the graph's executable nodes. Each node holds the roadmap given by SetRoadmap;
 * Done reports the chosen output port to that roadmap through OnNodeDone and marks the node
 * Complete, while Clear sets a stop flag that suppresses further reports. Subclasses override Exec
 * and supply a node type id and a pair of protobuf routines: GetNodeDataInEditor serializes editor
 * fields with SerializeNodeData, and SetPBData restores them with Deserialize. The default
 * AfterExec continues through a port named "Out" when one exists, so nodes with other output names
 * call Done themselves.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using XNode;
using System.IO;
using ProtoBuf;
using IxneLix.Common.Config;


namespace IxneLix.AurorNode
{
    /// <summary>
    /// Pairs a port name with a port direction; OutputConditionItem fixes the direction to Output.
    /// </summary>
    public abstract class ConditionItem
    {
        public string portName;

        public abstract NodePort.IO PortType { get; }
    }

    [Serializable]
    public class OutputConditionItem : ConditionItem
    {
        public override NodePort.IO PortType
        {
            get { return NodePort.IO.Output; }
        }
    }
    /// <summary>
    /// 节点基类
    /// </summary>
    public abstract class AurorNodeBase : Node
    {
        /// <summary>
        /// Graph runner this node reports to; Done dereferences it whenever it has a port to report
        /// and the node is not stopped.
        /// </summary>
        protected AurorNodeRoadmap _roadmap;
        /// <summary>
        /// Set by Clear; once true, Done still marks the node Complete but no longer advances the
        /// graph.
        /// </summary>
        protected bool _isStop = false;

        [HidePort(ShowBackingValue.Never, ConnectionType.Multiple)]
        public NodeState state;

        /// <summary>
        /// Empty marker type used as the value type of flow ports such as In and Out; it carries no
        /// data.
        /// </summary>
        [Serializable]
        public class Connection { }

        public abstract UInt16 GetNodeType();
        public abstract byte[] GetNodeDataInEditor();

        #region 生命周期相关接口
        public void SetRoadmap(AurorNodeRoadmap map)
        {
            _roadmap = map;
        }

        public AurorNodeRoadmap GetRoadmap()
        {
            return _roadmap;
        }

        public virtual void SetPBData(byte[] data)
        {

        }

        public override void Prepare()
        {

        }
    	/// <summary>
    	/// Nodes with no port named "Out" (for example ones ending on ConversationEnd) get no
    	/// continuation from this method.
    	/// </summary>
    	public override void AfterExec()
    	{
    		NodePort outputPort = GetPort("Out");
    		if (outputPort != null)
    		{
    			Done(outputPort);
            }
    	}

        public override void Clear()
        {
            _isStop = true;
        }

        public virtual void OnPause()
        {

        }

        public virtual void OnResume()
        {

        }
        #endregion

        /// <summary>
        /// With a null port or a stopped node the graph is not advanced, but state is still set to
        /// Complete.
        /// </summary>
        protected void Done(NodePort outputPort)
        {
            if (!_isStop && outputPort != null)
                _roadmap.OnNodeDone(outputPort);
            state = NodeState.Complete;
        }
        protected void Done(string portName)
        {
            Done(GetPort(portName));
        }

        /// <summary>
        /// Only null data yields false and default(T); any non-null array, even an empty one, goes
        /// to protobuf-net, and an exception it throws propagates to the caller.
        /// </summary>
        protected bool Deserialize<T>(byte[] data, out T pb)
        {
            if (null != data)
            {
                using (var s = new MemoryStream(data))
                {
                    pb = ProtoBuf.Serializer.Deserialize<T>(s);
                    return true;
                }
            }
            else
            {
                pb = default(T);
                return false;
            }
        }

        /// <summary>
        /// ToArray copies the bytes written, so the returned buffer stays valid after the stream is
        /// disposed.
        /// </summary>
        protected byte[] SerializeNodeData<T>(T protoStruct)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, protoStruct);
                var buffer = stream.ToArray();
                stream.Close();
                return buffer;
            }
        }

        /// <summary>
        /// Editor hook; the default shows every field, and subclasses return false to hide one
        /// (CameraNode hides MoveTime this way).
        /// </summary>
        public virtual bool CanShowPropertyField(string name)
        {
            return true;
        }

        /// <summary>
        /// The default stop runs AfterExec, so a stopped node continues through Out just as on
        /// normal completion.
        /// </summary>
        public virtual void StopNode()
        {
            AfterExec();
        }

        /// <summary>
        /// Forwards to OnSkip, which subclasses override; the base version does nothing.
        /// </summary>
        public void Skip()
        {
            OnSkip();
        }

        protected virtual void OnSkip()
        {
            
        }

        /// <summary>
        /// Builds the hierarchy path from the root down, e.g. an object "Door" under "Level/House"
        /// gives "Level/House/Door"; a null object gives null.
        /// </summary>
        protected string SearchPrefabInScene(GameObject gameObject)
        {
            if(gameObject !=null)
            {
                var sb = new StringBuilder();
                sb.Append(gameObject.name);
                Transform ts = gameObject.transform;
                while(ts.transform.parent != null)
                {
                    ts = ts.transform.parent;
                    sb.Insert(0, ts.name + "/");
                }
                return sb.ToString();
            }
            
            return null;
        }

        protected GameObject LoadAssetAtPath(string folder, string fileName)
        {
            return null;
        }
        
        /// <summary>
        /// 判断下一个节点是否是指定类型的node
        /// </summary>
        public bool HasNextNode(NodePort port, AurorNodeFactory.NodeType nodeType)
        {
            if (port == null)
            {
                return false;
            }

            // Returns true at the first connected node whose GetNodeType matches; connections to
            // nodes that are not AurorNodeBase are skipped, and a port with no connections returns
            // false.
            for (var i = 0; i < port.ConnectionCount; i++)
            {
                var crtPort = port.GetConnection(i);
                var node = crtPort.node as AurorNodeBase;
                if (node != null && node.GetNodeType() == (System.UInt16)nodeType)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
