/*
 * Fades the alpha of every skinned mesh material on one character to a target value over a set
 * time, then continues the graph through Out. Exec finds the character by ID and caches its
 * renderers in m_renders. It then starts ColorChange as a coroutine on that character, and the
 * coroutine reads the cached renderers on every frame. If the character or its renderers are
 * missing, Out fires at once, so the graph never stalls on this node.
 */
using System.Collections.Generic;
using XNode;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;


namespace IxneLix.AurorNode
{
    [Node.CreateNodeMenu("Actor/CharacterAlphaNode")]
public class CharacterAlphaNode : AurorNodeBase
    {
        [Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple)] public Connection In;
        [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection Out;
        
        public int ID;
        public bool IsLocal;
        /// <summary>
        /// Target value for the _Color alpha channel.
        /// </summary>
        public float alpha;
        /// <summary>
        /// Length of the fade in seconds.
        /// </summary>
        public float time;
        /// <summary>
        /// Filled by Exec before the coroutine starts; ColorChange depends on it being non-empty.
        /// </summary>
        private SkinnedMeshRenderer[] m_renders;

        protected override void Init()
        {
	        name = "CharacterAlphaNode";
	        base.Init();
        }

        public override void Exec()
        {
	        var charactor = GetCharacter();
	        if (charactor != null)
	        {
		        m_renders = charactor.GetComponentsInChildren<SkinnedMeshRenderer>();
		        if (m_renders != null && m_renders.Length > 0)
		        {
			        // Because the coroutine runs on the character's MonoBehaviour, it stops if
			        // that character is disabled or destroyed.
			        charactor.StartCoroutine(ColorChange());
		        }
		        else
		        {
			        Done(GetPort("Out"));
		        }
	        }
	        else
	        {
		        Debug.LogError("Can`t find character in ActorBaseMgr: " + ID);
		        Done(GetPort("Out"));
	        }
        }

        /// <summary>
        /// Applies a linear fade frame by frame, then snaps to the exact target.
        /// </summary>
        System.Collections.IEnumerator ColorChange()
        {
	        float timer = 0f;
	        // The per-second rate is taken from the first renderer's material only. For example, a
	        // start alpha of 1, a target of 0.2 and a time of 2 give a delta of 0.4, so 0.4 is
	        // subtracted per second of frame time.
	        float delta = (m_renders[0].material.GetColor("_Color").a - alpha) / time;
	        // A time of 0 or less skips the loop, so the final pass below sets the target alpha
	        // directly.
	        while (timer < time)
	        {
		        timer += Time.deltaTime;

		        foreach (var render in m_renders)
		        {
			        foreach (var material in render.materials)
			        {
				        Color color = material.GetColor("_Color");
				        color.a -= delta * Time.deltaTime;
				        material.SetColor("_Color", color);
			        }
		        }
		        
		        yield return 0;
	        }

	        // This pass removes the drift left by summing frame deltas and forces every material
	        // to exactly alpha.
	        foreach (var render in m_renders)
	        {
		        foreach (var material in render.materials)
		        {
			        Color color = material.GetColor("_Color");
			        color.a = alpha;
			        material.SetColor("_Color", color);
		        }
	        }
	        
	        // Out fires only after the fade has finished.
	        Done(GetPort("Out"));
        }

        public override ushort GetNodeType()
        {
	        return 408;

        }

        Character GetCharacter()
        {
	        CharacterMgr.GetInstance().TryGetValue(ID, out var charactor);
	        return charactor;
        }

        public override void SetPBData(byte[] data)
        {
	        base.SetPBData(data);
	        PBCharacterAlpha pbData;
	        if (Deserialize(data, out pbData))
	        {
		        ID = pbData.id;
		        IsLocal = pbData.IsLocal;
		        time = pbData.time;
		        alpha = pbData.alpha;
	        }
        }

        public override byte[] GetNodeDataInEditor()
        {
	        PBCharacterAlpha pbData = new PBCharacterAlpha();
	        pbData.id = ID;
	        pbData.IsLocal = IsLocal;
	        pbData.time = time;
	        pbData.alpha = alpha;
	        return SerializeNodeData(pbData);
        }
    }
}
