// Stand-in for xNode's NodePort: one input or output of a node, its connections, and the value passed along
// them (an input reads the value its connected output's node gives through Node.GetValue).
using System;
using System.Collections.Generic;

namespace XNode
{
    public class NodePort
    {
        public enum IO
        {
            Input,
            Output,
        }

        private readonly List<NodePort> _connections = new List<NodePort>();

        public NodePort(string fieldName, Type type, IO direction, Node.ConnectionType connectionType, Node node, bool isDynamic)
        {
            this.fieldName = fieldName;
            ValueType = type;
            this.direction = direction;
            this.connectionType = connectionType;
            this.node = node;
            IsDynamic = isDynamic;
        }

        public string fieldName { get; private set; }

        public Type ValueType { get; private set; }

        public IO direction { get; private set; }

        public Node.ConnectionType connectionType { get; private set; }

        public Node node { get; private set; }

        public bool IsDynamic { get; private set; }

        public int ConnectionCount
        {
            get { return _connections.Count; }
        }

        public bool IsConnected
        {
            get { return _connections.Count != 0; }
        }

        // The first connected port.
        public NodePort Connection
        {
            get { return _connections.Count != 0 ? _connections[0] : null; }
        }

        public NodePort GetConnection(int i)
        {
            return _connections[i];
        }

        public void Connect(NodePort port)
        {
            // A null port, the port itself or one already connected returns silently here, where
            // xNode logs a warning for each.
            if (port == null || port == this || _connections.Contains(port))
            {
                return;
            }
            // Two ports of the same direction throw ArgumentException here; xNode logs a warning
            // and returns without connecting them.
            if (port.direction == direction)
            {
                throw new ArgumentException("Cannot connect two " + direction + " ports: " + fieldName + " and " + port.fieldName);
            }
            if (port.connectionType == Node.ConnectionType.Override)
            {
                port.ClearConnections();
            }
            if (connectionType == Node.ConnectionType.Override)
            {
                ClearConnections();
            }
            _connections.Add(port);
            port._connections.Add(this);
        }

        private void ClearConnections()
        {
            for (int i = 0; i < _connections.Count; i++)
            {
                _connections[i]._connections.Remove(this);
            }
            _connections.Clear();
        }

        public object GetInputValue()
        {
            NodePort from = Connection;
            return from == null ? null : from.GetOutputValue();
        }

        public T GetInputValue<T>()
        {
            object value = GetInputValue();
            return value is T ? (T)value : default(T);
        }

        public object GetOutputValue()
        {
            return direction == IO.Output ? node.GetValue(this) : null;
        }
    }
}
