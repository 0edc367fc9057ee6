/*
 * Builds a graph from its PBAurorNodeInfo row: one node per template (made by AurorNodeFactory, given its id,
 * roadmap and data, then initialised), then every recorded output port joined to the input ports it lists.
 * A dynamic port that the node did not make itself is added with the value type AurorNodeTypes names.
 * Reset destroys the nodes of the last graph it built.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using XNode;

namespace IxneLix.AurorNode
{
    public class AurorNodeDataParser
    {
        /// <summary>
        /// Holds every node built since the last Reset, across all Parse calls, so Reset can
        /// destroy them. The caller's dictionary is not cleared by Reset.
        /// </summary>
        private readonly List<AurorNodeBase> _nodes = new List<AurorNodeBase>();

        public void Parse(PBAurorNodeInfo info, Dictionary<int, AurorNodeBase> nodes, AurorNodeRoadmap roadmap)
        {
            if (info == null)
            {
                return;
            }
            // Runs before any port lookup, so FindPort can turn a type_index into a value type.
            AurorNodeTypes.Init();

            for (int i = 0; i < info.datas.Count; i++)
            {
                PBAurorNodeTemplate template = info.datas[i];
                AurorNodeBase node = AurorNodeFactory.CreateNode(template.type);
                if (node == null)
                {
                    // An unknown type id yields no node, and the factory logs it. Ports naming
                    // that node then fail in FindPort and their links are skipped.
                    continue;
                }
                node.NodeId = template.id;
                node.IsEditorMode = roadmap.IsEditorMode;
                node.SetRoadmap(roadmap);
                node.SetPBData(template.data);
                // Id, editor mode, roadmap and data are all set before Initialize, so Initialize
                // sees them.
                node.Initialize();
                // This uses the indexer, not Add, so a duplicate template id replaces the earlier
                // node in the map. Both nodes stay in _nodes, and Reset destroys both.
                nodes[template.id] = node;
                _nodes.Add(node);
            }

            // Links are made only after every node exists, so a port may point to a node that
            // appears later in the list.
            for (int i = 0; i < info.output_ports.Count; i++)
            {
                PBAurorNodePort portData = info.output_ports[i];
                NodePort output = FindPort(nodes, portData.port_info, NodePort.IO.Output);
                if (output == null)
                {
                    continue;
                }
                for (int j = 0; j < portData.connections.Count; j++)
                {
                    NodePort input = FindPort(nodes, portData.connections[j], NodePort.IO.Input);
                    if (input != null)
                    {
                        output.Connect(input);
                    }
                }
            }
        }

        public void Reset()
        {
            for (int i = 0; i < _nodes.Count; i++)
            {
                UnityEngine.Object.Destroy(_nodes[i]);
            }
            _nodes.Clear();
        }

        private static NodePort FindPort(Dictionary<int, AurorNodeBase> nodes, PBAurorNodePortInfo info, NodePort.IO direction)
        {
            AurorNodeBase node;
            if (info == null || !nodes.TryGetValue(info.id, out node))
            {
                Debug.LogError("AurorNode port on a missing node: " + info);
                return null;
            }
            NodePort port = node.GetPort(info.field_name);
            // A missing dynamic port is created with the recorded value type and connection type,
            // on whichever side this lookup asks for. A missing static port is never created.
            if (port == null && info.dynamic)
            {
                Type valueType = AurorNodeTypes.GetType(info.type_index);
                Node.ConnectionType connectionType = (Node.ConnectionType)info.connection_type;
                port = direction == NodePort.IO.Output
                    ? node.AddDynamicOutput(valueType, connectionType, info.field_name)
                    : node.AddDynamicInput(valueType, connectionType, info.field_name);
            }
            // Still null means a static field the node lacks, or a dynamic port that could not be
            // added; Parse then skips that link.
            if (port == null)
            {
                Debug.LogError("AurorNode " + node.NodeId + " has no port " + info.field_name);
            }
            return port;
        }
    }
}
