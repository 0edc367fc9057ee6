/*
 * Activates a static scene item by id and can trigger its fire behaviour. Unlike ItemCreateNode,
 * it never changes the item's position or rotation. SetPBData maps the message id through the
 * roadmap and resolves Prefab by searching the scene for an object with the stored name.
 * GetNodeDataInEditor writes that reference back through SearchPrefabInScene. When no object is
 * set, it writes the stored name again, so a name survives a save even if the scene lookup failed.
 */
using XNode;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;


namespace IxneLix.AurorNode
{
	[Node.CreateNodeMenu("Actor/StaticItemNode")]
    public class StaticItemNode : AurorNodeBase
    {

        [Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple)] public Connection In;
        [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection Out;
        public int ID;
        /// <summary>
        /// An object in the scene, not an asset, found by name when loading.
        /// </summary>
        public GameObject Prefab;
        [NodeEnum]
        public ETaskItemType ItemType;
        /// <summary>
        /// Loaded and saved only; Exec does not read it.
        /// </summary>
        public bool Indicator;
        public bool Fire;

        /// <summary>
        /// The name last read from the message; GetNodeDataInEditor falls back to it when Prefab is
        /// null.
        /// </summary>
        private string _prefabName;
        protected override void Init()
        {
	        name = "StaticItemNode";
	        base.Init();
        }

        public override void Exec()
        {
	        // Only activation and fire are applied; the item keeps its position and rotation in
	        // the scene.
	        if(FurnitureMgr.GetInstance().TryGetValue(ID, out var furniture))
	        {
		        furniture.gameObject.SetActive(true);
		        if(Fire)
		        {
			        furniture.OnFire();
		        }
	        }
	        else
	        {
		        Debug.LogError("Can`t find static item in ActorBaseMgr: " + ID);
	        }
        }

        public override ushort GetNodeType()
        {
	        return 405;
        }
        
        public override void SetPBData(byte[] data)
        {
	        base.SetPBData(data);
	        PBAurorNodeStaticItemData pbData;
	        if (Deserialize(data, out pbData))
	        {
		        ID = _roadmap.GetActorId(pbData.id);
		        _prefabName = pbData.prefab;
		        Indicator = pbData.indicator;
		        Fire = pbData.fire;
		        ItemType = pbData.item_type;
		        // GameObject.Find returns null when no active object has that name, which leaves
		        // Prefab null and makes saving reuse _prefabName.
		        Prefab = GameObject.Find(_prefabName);
	             
	        }
        }

        public override byte[] GetNodeDataInEditor()
        {
	        PBAurorNodeStaticItemData pbData = new PBAurorNodeStaticItemData();
	        pbData.id = ID;
	        pbData.indicator = Indicator;
	        pbData.fire = Fire;
	        pbData.item_type = ItemType;
	        if(Prefab != null)
	        {
		        pbData.prefab = SearchPrefabInScene(Prefab);
	        }
	        else
	        {
		        // Keeps the loaded name when the scene object could not be found.
		        pbData.prefab = _prefabName;
	        }
	        
	        return SerializeNodeData(pbData);
        }

    }
}
