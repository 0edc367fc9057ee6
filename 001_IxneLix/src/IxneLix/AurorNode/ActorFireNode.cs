/*
 * Stores an actor type and a list of actor ids for a node that reuses the active node's message
 * layout for loading and saving. SetPBData maps every incoming id through the roadmap, whatever
 * the type, and GetNodeDataInEditor writes the type and a copy of the list back. The message's
 * active flag is neither read nor written here.
 */
using System.Collections.Generic;
using XNode;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;


namespace IxneLix.AurorNode
{
	[Node.CreateNodeMenu("Actor/ActorFireNode")]
    public class ActorFireNode : AurorNodeBase
    {

        [Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple)] public Connection In;
        [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection Out;
        
        [NodeEnum]
        public DynamicResType ActorType;
        public List<int> ActorIds;

        protected override void Init()
        {
	        name = "ActorFireNode";
	        base.Init();
        }

        public override void Exec()
        {
	        // With a null list, Exec returns without touching any actor.
	        if (ActorIds != null)
	        {
		        for (var i = 0; i < ActorIds.Count; i++)
		        {
		        }
	        }
        }

        public override ushort GetNodeType()
        {
	        return 406;
        }

        public override void SetPBData(byte[] data)
        {
	        base.SetPBData(data);
	        PBAurorNodeActorActive pbData;
	        if (Deserialize(data, out pbData))
	        {
		        ActorType = (DynamicResType)pbData.actor_type;
		        // An empty id list in the message leaves the current ActorIds unchanged.
		        if (pbData.actor_ids.Count > 0)
		        {
			        ActorIds = new List<int>();
			        foreach (var actorId in pbData.actor_ids)
			        {
				        // Unlike ActorActiveNode, every id here is converted through the roadmap,
				        // regardless of ActorType.
				        ActorIds.Add(_roadmap.GetActorId(actorId));
			        }
		        }
	        }
        }

        public override byte[] GetNodeDataInEditor()
        {
	        PBAurorNodeActorActive pbData = new PBAurorNodeActorActive();
	        pbData.actor_type = (int)ActorType;
	        if (ActorIds != null)
	        {
		        pbData.actor_ids = new List<int>(ActorIds);
	        }
	        return SerializeNodeData(pbData);
        }
    }
}
