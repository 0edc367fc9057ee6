/*
 * The node type ids of the graph data (PBAurorNodeTemplate.type) and the node each one makes. Every member of
 * NodeType is named after its node class; ids are grouped by kind: 1xx flow, 2xx dialogue, 3xx camera and
 * screen, 4xx actors and items, 5xx audio, 6xx UI, 7xx scene objects, 8xx timelines, 9xx furniture preview.
 * Where AurorNodeType or XmlNodeType names a node, its id is taken from there.
 */
using System;
using UnityEngine;

namespace IxneLix.AurorNode
{
    public static class AurorNodeFactory
    {
        public enum NodeType
        {
            StartNode = AurorNodeType.Start,
            EndNode = AurorNodeType.End,
            TimerNode = AurorNodeType.Timer,
            RandomNode = AurorNodeType.Random,
            PrintNode = AurorNodeType.DebugPrint,
            LoopNode = XmlNodeType.LoopNode,
            OnSkipNode = XmlNodeType.OnSkipNode,

            DialogNode = 201,
            DialogSwitchNode = AurorNodeType.DialogSwitch,
            ConversationNode = 203,
            AsideNode = 204,
            BubbleNode = 205,
            EnterNameNode = AurorNodeType.EnterName,
            ItemDialogEventNode = AurorNodeType.ItemDialogEvent,
            ClickReactionNode = AurorNodeType.ClickReaction,

            CameraNode = 301,
            CameraCtrlNode = 302,
            CameraReparentNode = 303,
            ScreenMaskNode = AurorNodeType.ScreenMask,

            ActorActiveNode = 401,
            CharacterCreateNode = AurorNodeType.CreateCharacter,
            ItemCreateNode = 403,
            CharacterAnimatorNode = 404,
            StaticItemNode = 405,
            ActorFireNode = 406,
            CharacterMoveNode = 407,
            CharacterAlphaNode = 408,
            CharacterRotateNode = 409,
            FurnitureActiveNode = 410,

            AudioPlayNode = 501,
            AudioStopNode = 502,
            AudioResumeBgmNode = 503,

            UINode = AurorNodeType.UI,
            MagicTimeNode = AurorNodeType.MagicTime,

            GetGameObjectNode = 701,
            SetGameObjectNode = 702,

            TimelineCreateNode = AurorNodeType.TimelineCreate,
            TimelinePlayNode = 802,
            TimelineHideNode = AurorNodeType.TimelineHide,

            FurnituresPreviewNode = XmlNodeType.FurnituresPreviewNode,
            FurnituresVanishNode = XmlNodeType.FurnituresVanishNode,
        }

        /// <summary>
        /// A new node of the given type id, or null (logged) for an id no node has.
        /// </summary>
        public static AurorNodeBase CreateNode(int type)
        {
            Type nodeClass = null;
            if (Enum.IsDefined(typeof(NodeType), type))
            {
                nodeClass = typeof(AurorNodeFactory).Assembly.GetType("IxneLix.AurorNode." + ((NodeType)type).ToString());
            }
            if (nodeClass == null)
            {
                Debug.LogError("Unknown AurorNode type: " + type);
                return null;
            }
            return (AurorNodeBase)ScriptableObject.CreateInstance(nodeClass);
        }
    }
}
