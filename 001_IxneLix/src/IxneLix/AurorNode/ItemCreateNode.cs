/*
 * Places a furniture item at a stored position and rotation, activates it, and can trigger its
 * fire behaviour. SetPBData maps the message id through the roadmap and copies the pose and flags.
 * GetNodeDataInEditor writes them back, with the prefab stored by name. Clear removes the item
 * from FurnitureMgr when Record is false, so items with Record set stay in the scene after the
 * graph ends.
 */
using System.Collections.Generic;
using XNode;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;


namespace IxneLix.AurorNode
{
	[Node.CreateNodeMenu("Actor/ItemCreateNode")]
    public class ItemCreateNode : AurorNodeBase
    {
        [Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple)] public Connection In;
        [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection Out;
        public int ID;
        public GameObject Prefab;
        public Vector3 Pos;
        public Vector3 Rotation;
        [NodeEnum]
        public ETaskItemType ItemType;
        public bool Indicator;
        public bool Fire;
        /// <summary>
        /// Defaults to true, so a node with no loaded message keeps its item in Clear. SetPBData
        /// overwrites it from the message.
        /// </summary>
        public bool Record = true;

        private string _prefabName;
        protected override void Init()
        {
	        name = "ItemCreateNode";
	        base.Init();
        }

        public override void Exec()
        {
	        if(FurnitureMgr.GetInstance().TryGetValue(ID, out var furniture))
	        {
		        // Unlike CharacterCreateNode, the pose is applied unconditionally, so a zero Pos
		        // or Rotation does move the item to the origin or to zero rotation.
		        furniture.transform.position = Pos;
		        furniture.transform.eulerAngles = Rotation;
		        furniture.gameObject.SetActive(true);
		        // OnFire is called only after the item is active.
		        if (Fire)
		        {
			        furniture.OnFire();
		        }
	        }
	        else
	        {
		        Debug.LogError("Can`t find dynamic item in ActorBaseMgr: " + ID);
	        }
        }

        public override ushort GetNodeType()
        {
	        return 403;
        }
        
        public override void SetPBData(byte[] data)
        {
	        base.SetPBData(data);
	        PBAurorNodeItemData pbData;
	        if (Deserialize(data, out pbData))
	        {
		        ID = _roadmap.GetActorId(pbData.id);
		        Pos = IxneLix.Common.Match3.Utility.PBVector3ToVector3(pbData.pos);
		        Rotation = IxneLix.Common.Match3.Utility.PBVector3ToVector3(pbData.rotation);
		        _prefabName = pbData.prefab;
		        // Record decides whether Clear removes the item.
		        Record = pbData.record;
		        Indicator = pbData.indicator;
		        Fire = pbData.fire;
		        ItemType = pbData.item_type;
	        }
        }

        public override byte[] GetNodeDataInEditor()
        {
	        PBAurorNodeItemData pbData = new PBAurorNodeItemData();
	        pbData.id = ID;
	        pbData.pos = IxneLix.Common.Match3.Utility.Vector3ToPBVector3(Pos);
	        pbData.rotation = IxneLix.Common.Match3.Utility.Vector3ToPBVector3(Rotation);
	        pbData.record = Record; 
	        pbData.indicator = Indicator;
	        pbData.fire = Fire;
	        pbData.item_type = ItemType;
	        if(Prefab != null)
	        {
		        pbData.prefab = Prefab.name;
	        }
	        
	        return SerializeNodeData(pbData);
        }

        public override void Clear()
        {
	        base.Clear();
	        if (!this.Record)
	        {
		        FurnitureMgr.GetInstance().Remove(ID, true);
	        }
        }


    }
}
