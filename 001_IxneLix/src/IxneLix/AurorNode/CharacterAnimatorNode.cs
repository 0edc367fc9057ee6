/*
 * Plays a sequence of named animations on one character and continues the graph through PlayEnd
 * when playback completes. Exec resolves ID through the roadmap, activates the character if
 * needed, registers OnPlayComplete with the character's animator player, and then starts playback.
 * SetPBData rebuilds AnimationNames from the message, and GetNodeDataInEditor writes them back.
 * The failure paths call OnPlayComplete immediately, so the graph still moves on.
 */
using System;
using System.Collections.Generic;
using XNode;
using IxneLix.Common.Config;
using IxneLix.SceneResLoad;
using UnityEngine;


namespace IxneLix.AurorNode
{
	[Node.CreateNodeMenu("Actor/CharacterAnimatorNode")]
    public class CharacterAnimatorNode : AurorNodeBase
    {
        [Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple)] public Connection In;
        [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection Out;
        /// <summary>
        /// The port that fires when playback ends or fails; Exec never fires Out.
        /// </summary>
        [Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple)] public Connection PlayEnd;

        public int ID;
        /// <summary>
        /// Names are wrapped in ListStringItem and convert implicitly to and from string when
        /// copied to and from the message.
        /// </summary>
        public List<ListStringItem> AnimationNames;

        protected override void Init()
        {
	        name = "CharacterAnimatorNode";
	        base.Init();
        }

        public override void Exec()
        {
	        if (CharacterMgr.GetInstance().TryGetValue(_roadmap.GetActorId(ID), out var character))
	        {
		        if (!character.gameObject.activeSelf)
		        {
			        character.gameObject.SetActive(true);
		        }
		        
		        if (AnimationNames != null && AnimationNames.Count > 0)
		        {
			        // The callback is registered before Play is called, so a sequence that
			        // finishes at once can still report back.
			        character.animatorPlayer.RegisterCompleteEvent(OnPlayComplete);
			        character.animatorPlayer.Play(AnimationNames);
		        }
		        else
		        {
			        Debug.LogError("Empty animation in CharacterAnimatorNode: " + NodeId);
			        OnPlayComplete();
		        }
	        }
	        else
	        {
		        Debug.LogError(string.Format("Can`t find Character {0} in CharacterAnimatorNode {1}", ID, NodeId));
		        OnPlayComplete();
	        }
        }

        public override ushort GetNodeType()
        {
	        return 404;
        }

        public override void SetPBData(byte[] data)
        {
	        base.SetPBData(data);
	        PBAurorNodeActorAnimations pbData;
	        if (Deserialize(data, out pbData))
	        {
		        ID = pbData.id;
		        // When the message has no animation names, the existing list is left untouched
		        // instead of being cleared.
		        if ((pbData.animation_names.Count > 0))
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

			        // Emoji names only have their count checked against the animation list. A
			        // mismatch is logged, and the animation names loaded above are kept.
			        if (pbData.emoji_names.Count > 0 && pbData.emoji_names.Count != AnimationNames.Count)
			        {
				        Debug.LogError("Emoji names is not equal to animation names");
				        return;
			        }
		        }
	        }
        }

        public override byte[] GetNodeDataInEditor()
        {
	        PBAurorNodeActorAnimations pbData = new PBAurorNodeActorAnimations();
	        pbData.id = ID;

	        if (AnimationNames != null && AnimationNames.Count > 0)
	        {
		        foreach (var animationName in AnimationNames)
		        {
			        // Each ListStringItem is added as a string through its implicit conversion.
			        pbData.animation_names.Add(animationName);
		        }
	        }
	        
	        return SerializeNodeData(pbData);
        }
        
        /// <summary>
        /// The shared completion path for a played sequence and for the error cases in Exec.
        /// </summary>
        void OnPlayComplete()
        {
	        Done(GetPort("PlayEnd"));
        }
    }
}
