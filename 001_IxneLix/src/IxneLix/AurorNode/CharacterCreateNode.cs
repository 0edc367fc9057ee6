/*
 * Prepares a character that already exists in the scene: activates it, optionally resets it,
 * places it, and starts any configured animations. SetPBData maps the message id through the
 * roadmap, loads the prefab named in the message from the character folder, and fills the pose and
 * animation list. Clear runs when the node is torn down. It removes or hides the character,
 * depending on whether the current graph is in the random-dialogue pool.
 */
using System.Collections.Generic;
using XNode;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;


namespace IxneLix.AurorNode
{
	[Node.CreateNodeMenu("Actor/CharacterCreateNode")]
    public class CharacterCreateNode : AurorNodeBase
    {
        [Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple)] public Connection In;
        [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection Out;
        public int ID;
        /// <summary>
        /// Marks the local player; Clear never removes a character with this flag set.
        /// </summary>
        public bool IsLocal;
        /// <summary>
        /// Loaded by name in SetPBData; only its name is written back when saving.
        /// </summary>
        public GameObject Prefab;
        /// <summary>
        /// A zero vector means the position is left unchanged, so a character cannot be moved to
        /// the exact origin through this node.
        /// </summary>
        public Vector3 Pos;
        public Vector3 Rotation;
        private string _prefabName;
        /// <summary>
        /// When true, Exec calls Reset on the character after Init.
        /// </summary>
        public bool ResetPlayer;
        [HidePort]
        public GameObject characterObject;
        public List<ListStringItem> AnimationNames;
        
        protected override void Init()
        {
	        name = "CharacterCreateNode";
	        base.Init();
        }

        public override void Exec()
        {
	        var character = GetCharacter();
	        if (character != null)
	        {
		        if (!character.gameObject.activeSelf)
		        {
			        character.gameObject.SetActive(true);
		        }
		        // Init runs after the object is activated and before the optional reset and
		        // repositioning.
		        character.Init();
		        
		        if(ResetPlayer)
		        {
			        character.Reset();
		        }
		        // Position and rotation are checked separately, so a node can set one and keep the
		        // other. For example, Pos (0,0,0) with Rotation (0,90,0) only turns the character.
		        if(NeedUpdate(Pos))
		        {
			        character.transform.position = Pos;
		        }
		        if (NeedUpdate(Rotation))
		        {
			        character.transform.eulerAngles = Rotation;
		        }
		     
		        var player = character.animatorPlayer;
		        if (AnimationNames != null && AnimationNames.Count > 0)
		        {
			        // Playback starts without a completion callback, so nothing waits for the
			        // animations to end.
			        player.Play(AnimationNames);
		        }
		        
	        }
	        else
	        {
		        Debug.LogError("Can`t find character in ActorBaseMgr: " + ID);
	        }
        }

        /// <summary>
        /// Treats Vector3.zero as "not configured".
        /// </summary>
        private bool NeedUpdate(Vector3 config)
        {
	        return config != Vector3.zero;
        }

        Character GetCharacter()
        {
	        CharacterMgr.GetInstance().TryGetValue(ID, out var charactor);
	        return charactor;
        }

        public override ushort GetNodeType()
        {
	        return 402;
        }

        public override void SetPBData(byte[] data)
        {
	        base.SetPBData(data);
	        PBAurorNodeActorData pbData;
	        if (Deserialize(data, out pbData))
	        {
		        // ID is stored already converted through the roadmap, which is why Exec and Clear
		        // use it directly.
		        ID = _roadmap.GetActorId(pbData.id);
		        Pos = IxneLix.Common.Match3.Utility.PBVector3ToVector3(pbData.pos);
		        Rotation = IxneLix.Common.Match3.Utility.PBVector3ToVector3(pbData.rotation);
		        _prefabName = pbData.prefab;
		        IsLocal = pbData.isLocalPlayer;
		        ResetPlayer = pbData.isReset;

		        // The prefab is looked up from the name just read, so a missing or empty name
		        // affects only Prefab.
		        Prefab = LoadAssetAtPath(ResourcesSetting.CharacterFolder, _prefabName);
		        // An empty animation list in the message keeps the existing list.
		        if (pbData.animation_names.Count > 0)
		        {
			        if (AnimationNames == null)
			        {
				        AnimationNames = new List<ListStringItem>();
			        }
			        else
			        {
				        AnimationNames.Clear();
			        }

			        foreach (var animationName in pbData.animation_names)
			        {
				        AnimationNames.Add(new ListStringItem(animationName));
			        }
		        }
	        }
        }

        public override byte[] GetNodeDataInEditor()
        {
	        PBAurorNodeActorData pbData = new PBAurorNodeActorData();
	        pbData.id = ID;
	        pbData.pos = IxneLix.Common.Match3.Utility.Vector3ToPBVector3(Pos);
	        pbData.rotation = IxneLix.Common.Match3.Utility.Vector3ToPBVector3(Rotation);
	        pbData.isLocalPlayer = IsLocal;
	        pbData.isReset = ResetPlayer;
	        
	        if(Prefab != null)
	        {
		        pbData.prefab = Prefab.name;
	        }

	        if (AnimationNames != null && AnimationNames.Count > 0)
	        {
		        foreach (var animationName in AnimationNames)
		        {
			        pbData.animation_names.Add(animationName);
		        }
	        }
	        
	        return SerializeNodeData(pbData);
        }

        /// <summary>
        /// For graphs outside the random-dialogue pool, non-local characters are removed; local
        /// players are kept. For pooled graphs the character is only hidden, so it can be shown
        /// again.
        /// </summary>
        public override void Clear()
        {
	        base.Clear();
	        if (!DynamicResMgr.GetInstance().RandomDialoguePool.Has(_roadmap.GetGraphId()))
	        {
		        if (!IsLocal)
		        {
			        CharacterMgr.GetInstance().Remove(ID, true);
		        }
	        }
	        else
	        {
		        CharacterMgr.GetInstance().HideActor(ID);
	        }
        }
    }
}
