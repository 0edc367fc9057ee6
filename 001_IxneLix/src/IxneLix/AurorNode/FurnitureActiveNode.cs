/*
 * Shows or hides a list of furniture objects. It reuses the actor-active message, carrying the ids
 * and the active flag. Exec applies Active to each furniture object found in FurnitureMgr. OnSkip
 * also calls Exec, so the visibility change is applied even when the node is skipped.
 */
using System.Collections.Generic;
using XNode;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;


namespace IxneLix.AurorNode
{
    [Node.CreateNodeMenu("Actor/FurnitureActiveNode")]
	public class FurnitureActiveNode : AurorNodeBase
    {
	    [Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple)] public Connection In;
	    [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection Out;
	    public bool Active;
	    /// <summary>
	    /// Raw furniture ids, stored without roadmap conversion.
	    /// </summary>
	    public List<int> FurnitureIds;

	    protected override void Init()
	    {
		    name = "FurnitureActiveNode";
		    base.Init();
	    }

	    protected override void OnSkip()
	    {
		    // Skipping still applies the change, so later nodes see the same scene state either
		    // way.
		    Exec();
	    }

	    public override void Exec()
	    {
		    if (FurnitureIds == null)
		    {
			    return;
		    }
		    FurnitureMgr furnitureMgr = FurnitureMgr.GetInstance();
		    Furniture furniture = null;
		    for (var i = 0; i < FurnitureIds.Count; i++)
		    {
			    // Ids that are unknown or map to null are skipped, and the remaining ids are still
			    // processed.
			    if (furnitureMgr.TryGetValue(FurnitureIds[i], out furniture) && furniture != null)
			    {
				    furniture.gameObject.SetActive(Active);
			    }
		    }
	    }

	    public override ushort GetNodeType()
	    {
		    return 410;
	    }

	    public override void SetPBData(byte[] data)
	    {
		    base.SetPBData(data);
		    PBAurorNodeActorActive pbData;
		    if (Deserialize(data, out pbData))
		    {
			    // An empty id list in the message leaves FurnitureIds as it was.
			    if(pbData.actor_ids.Count > 0)
			    {
				    FurnitureIds = new List<int>();
				    foreach (var actorId in pbData.actor_ids)
				    {
					    FurnitureIds.Add(actorId);
				    }
			    }
			    Active = pbData.active;
		    }
	    }

	    public override byte[] GetNodeDataInEditor()
	    {
		    PBAurorNodeActorActive pbData = new PBAurorNodeActorActive();
		    // The type field is always written as 0 here, because this node has no actor type of
		    // its own.
		    pbData.actor_type = 0;
		    if(FurnitureIds != null)
		    {
			    pbData.actor_ids = new List<int>(FurnitureIds);
		    }
		    pbData.active = Active;

		    return SerializeNodeData(pbData);
	    }
    }
}
