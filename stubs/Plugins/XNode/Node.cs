// Stand-in for xNode's Node (with the members this project added to its copy: NodeId, IsEditorMode and the
// Prepare/Exec/AfterExec/Clear life cycle that a graph runner calls). The static ports are built by reflection
// from the [Input]/[Output] fields when the node is created; Initialize runs the node's Init once its owner has
// set it up (ids, data).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace XNode
{
    public abstract class Node : ScriptableObject
    {
        public enum ShowBackingValue
        {
            Never,
            Unconnected,
            Always,
        }

        public enum ConnectionType
        {
            Multiple,
            Override,
        }

        private readonly Dictionary<string, NodePort> _ports = new Dictionary<string, NodePort>();

        public int NodeId { get; set; }

        public bool IsEditorMode { get; set; }

        protected Node()
        {
            FieldInfo[] fields = GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < fields.Length; i++)
            {
                InputAttribute input = fields[i].GetCustomAttribute<InputAttribute>(true);
                OutputAttribute output = fields[i].GetCustomAttribute<OutputAttribute>(true);
                if (input != null)
                {
                    AddPort(new NodePort(fields[i].Name, fields[i].FieldType, NodePort.IO.Input, input.connectionType, this, false));
                }
                else if (output != null)
                {
                    AddPort(new NodePort(fields[i].Name, fields[i].FieldType, NodePort.IO.Output, output.connectionType, this, false));
                }
            }
        }

        // Runs Init: the graph's loader calls it after creating the node and giving it its data.
        public void Initialize()
        {
            Init();
        }

        protected virtual void Init()
        {
        }

        public virtual void Prepare()
        {
        }

        public virtual void Exec()
        {
        }

        public virtual void AfterExec()
        {
        }

        public virtual void Clear()
        {
        }

        // The value an output port hands to the input ports connected to it.
        public virtual object GetValue(NodePort port)
        {
            return null;
        }

        public NodePort GetPort(string fieldName)
        {
            NodePort port;
            _ports.TryGetValue(fieldName, out port);
            return port;
        }

        public NodePort GetInputPort(string fieldName)
        {
            NodePort port = GetPort(fieldName);
            return port != null && port.direction == NodePort.IO.Input ? port : null;
        }

        public T GetInputValue<T>(string fieldName, T fallback = default(T))
        {
            NodePort port = GetPort(fieldName);
            if (port != null && port.IsConnected)
            {
                return port.GetInputValue<T>();
            }
            return fallback;
        }

        public NodePort AddDynamicInput(Type type, ConnectionType connectionType, string fieldName)
        {
            return AddPort(new NodePort(fieldName, type, NodePort.IO.Input, connectionType, this, true));
        }

        public NodePort AddDynamicOutput(Type type, ConnectionType connectionType, string fieldName)
        {
            return AddPort(new NodePort(fieldName, type, NodePort.IO.Output, connectionType, this, true));
        }

        private NodePort AddPort(NodePort port)
        {
            if (_ports.ContainsKey(port.fieldName))
            {
                throw new ArgumentException("Node " + GetType().Name + " already has a port named " + port.fieldName);
            }
            _ports.Add(port.fieldName, port);
            return port;
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class InputAttribute : Attribute
        {
            public ShowBackingValue backingValue;
            public ConnectionType connectionType;
            public bool dynamicPortList;

            public InputAttribute(ShowBackingValue backingValue = ShowBackingValue.Unconnected, ConnectionType connectionType = ConnectionType.Multiple, bool dynamicPortList = false)
            {
                this.backingValue = backingValue;
                this.connectionType = connectionType;
                this.dynamicPortList = dynamicPortList;
            }
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class OutputAttribute : Attribute
        {
            public ShowBackingValue backingValue;
            public ConnectionType connectionType;
            public bool dynamicPortList;

            public OutputAttribute(ShowBackingValue backingValue = ShowBackingValue.Never, ConnectionType connectionType = ConnectionType.Multiple, bool dynamicPortList = false)
            {
                this.backingValue = backingValue;
                this.connectionType = connectionType;
                this.dynamicPortList = dynamicPortList;
            }
        }

        // A field that is kept with the node but shown as no port in the node editor.
        [AttributeUsage(AttributeTargets.Field)]
        public class HidePortAttribute : Attribute
        {
            public HidePortAttribute()
            {
            }

            public HidePortAttribute(ShowBackingValue backingValue, ConnectionType connectionType)
            {
            }
        }

        // The node editor's menu path and width: editor-only information, kept as data.
        [AttributeUsage(AttributeTargets.Class)]
        public class CreateNodeMenuAttribute : Attribute
        {
            public string menuName;

            public CreateNodeMenuAttribute(string menuName)
            {
                this.menuName = menuName;
            }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class NodeWidthAttribute : Attribute
        {
            public int width;

            public NodeWidthAttribute(int width)
            {
                this.width = width;
            }
        }
    }
}
