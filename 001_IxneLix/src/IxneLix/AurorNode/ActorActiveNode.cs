/*
 * Shows or hides a list of scene actors when the node runs, with the list and flag coming from a
 * serialized node message. SetPBData fills ActorType, ActorIds and Active from the message,
 * GetNodeDataInEditor writes the same three fields back, and Exec reads them to call CharacterMgr
 * once per id. Exec does nothing until both an id list and a non-zero actor type are present.
 */
using System.Collections.Generic;
using XNode;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;


namespace IxneLix.AurorNode
{
	[Node.CreateNodeMenu("Actor/ActorActiveNode")]
    public class ActorActiveNode : AurorNodeBase
    {

        [Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple)] public Connection In;
        [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection Out;
        
        /// <summary>
        /// True makes Exec call ShowActor for every id, and false makes it call HideActor.
        /// </summary>
        public bool Active;

        [NodeEnum]
        public DynamicResType ActorType;
        public List<int> ActorIds;

        protected override void Init()
        {
	        name = "ActorActiveNode";
	        base.Init();
        }

        public override void Exec()
        {
	        // A null list or an actor type of 0 skips both branches, so nothing changes in the
	        // scene.
	        if (ActorIds != null && ActorType != 0)
	        {
		        if (Active)
		        {
			        for (var i = 0; i < ActorIds.Count; i++)
			        {
				        var id = ActorIds[i];
				        // Only Character ids are passed through the roadmap lookup here; ids of
				        // other types reach CharacterMgr unchanged.
				        if (ActorType == DynamicResType.Character)
				        {
					        id = _roadmap.GetActorId(id);
				        }
				        
				        CharacterMgr.GetInstance().ShowActor(id);
			        }
		        }
		        else
		        {
			        for (var i = 0; i < ActorIds.Count; i++)
			        {
				        var id = ActorIds[i];
				        if (ActorType == DynamicResType.Character)
				        {
					        id = _roadmap.GetActorId(id);
				        }
				        CharacterMgr.GetInstance().HideActor(id);
			        }
		        }
	        }
        }

        public override ushort GetNodeType()
        {
	        return 401;
        }

        public override void SetPBData(byte[] data)
        {
	        base.SetPBData(data);
	        
	        PBAurorNodeActorActive pbData;
	        if (Deserialize(data, out pbData))
	        {
		        ActorType = (DynamicResType)pbData.actor_type;
		        // An empty id list in the message leaves ActorIds as it was, which may be null or
		        // a list from an earlier load.
		        if (pbData.actor_ids.Count > 0)
		        {
			        ActorIds = new List<int>();
			        foreach (var actorId in pbData.actor_ids)
			        {
				        // The conversion here is the inverse of the one in Exec: Character ids are
				        // stored as read, and all other types go through _roadmap.GetActorId.
				        ActorIds.Add(ActorType == DynamicResType.Character ? actorId : _roadmap.GetActorId(actorId));
			        }
		        }
		        
		        Active = pbData.active;
	        }
        }

        public override byte[] GetNodeDataInEditor()
        {
	        PBAurorNodeActorActive pbData = new PBAurorNodeActorActive();
	        pbData.actor_type = (int)ActorType;
	        if (ActorIds != null)
	        {
		        // A copy is taken, so later edits to ActorIds do not change the message being
		        // serialized.
		        pbData.actor_ids = new List<int>(ActorIds);
	        }
	        pbData.active = Active;
	        
	        return SerializeNodeData(pbData);
        }
    }
}
