/*
 * The node type ids of the graph data (PBAurorNodeTemplate.type) and the node each one makes. Every member of
 * NodeType is named after its node class; ids are grouped by kind: 1xx flow, 2xx dialogue, 3xx camera and
 * screen, 4xx actors and items, 5xx audio, 6xx UI, 7xx scene objects, 8xx timelines, 9xx furniture preview.
 */
using System;
using UnityEngine;

namespace IxneLix.AurorNode
{
    public static class AurorNodeFactory
    {
        public enum NodeType
        {
            StartNode = 101,
            EndNode = 102,
            TimerNode = 103,
            RandomNode = 104,
            PrintNode = 105,
            LoopNode = 106,
            OnSkipNode = 107,

            DialogNode = 201,
            DialogSwitchNode = 202,
            ConversationNode = 203,
            AsideNode = 204,
            BubbleNode = 205,
            EnterNameNode = 206,
            ItemDialogEventNode = 207,
            ClickReactionNode = 208,

            CameraNode = 301,
            CameraCtrlNode = 302,
            CameraReparentNode = 303,
            ScreenMaskNode = 304,

            ActorActiveNode = 401,
            CharacterCreateNode = 402,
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

            UINode = 601,
            MagicTimeNode = 602,

            GetGameObjectNode = 701,
            SetGameObjectNode = 702,

            TimelineCreateNode = 801,
            TimelinePlayNode = 802,
            TimelineHideNode = 803,

            FurnituresPreviewNode = 901,
            FurnituresVanishNode = 902,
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
