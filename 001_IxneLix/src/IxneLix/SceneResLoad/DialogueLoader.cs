/*
 * Gathers the characters and timelines that dialogue graphs need and asks DynamicResMgr to load
 * them. For each dialogue id not yet in the shared DialogueLoadRecord, AurorGraphResRelation reads
 * the graph's node config and collects character entries and timeline names. DialogueLoader then
 * issues at most one character load and one timeline load, and calls onComplete after each issued
 * load has called back. Ids are recorded before loading, so a repeated request completes at once.
 * Init must run before Load.
 */
using System.Collections.Generic;
using UnityEngine;
using IxneLix;
using System;
using IxneLix.Common.Config;

namespace IxneLix.SceneResLoad
{
    /// <summary>
    /// One character to load; id is the graph-scoped actor id from AurorNodeRoadmap.GetActorId, and
    /// type tells the local player apart from other characters.
    /// </summary>
    public class CharacterLoadData
    {
        public int id;
        public string prefab;
        public DynamicResType type;
    }

    public class AurorGraphResRelation
    {
        public List<CharacterLoadData> characterDatas = new List<CharacterLoadData>();
        public List<string> timelineDatas = new List<string>();

        /// <summary>
        /// Node types other than the two handled below are ignored. A missing config logs an error
        /// and leaves both lists empty, so the loader completes without loading anything.
        /// </summary>
        public AurorGraphResRelation(int graphId)
        {
            PBAurorNodeInfo nodeInfo = AppFacade.Instance.gameConfigManager.GetISheetById<PBAurorNodeInfo>(graphId);
            if (nodeInfo == null)
            {
                Debug.LogError("Can`t find graph with: " + graphId);
                return;
            }

            foreach (PBAurorNodeTemplate node in nodeInfo.datas)
            {
                switch ((IxneLix.AurorNode.AurorNodeFactory.NodeType)node.type)
                {
                    case IxneLix.AurorNode.AurorNodeFactory.NodeType.CharacterCreateNode:
                        AddNpcRelation(graphId, node);
                        break;
                    case IxneLix.AurorNode.AurorNodeFactory.NodeType.TimelineCreateNode:
                        AddTimelineRelation(node);
                        break;
                }
            }
        }

        private void AddNpcRelation(int graphId, PBAurorNodeTemplate characterNode)
        {
            // A node whose data fails to deserialize is skipped without logging.
            if (Common.Match3.Utility.Deserialize(characterNode.data, out PBAurorNodeActorData characterData))
            {
                if (characterData.isLocalPlayer)
                {
                    // A local-player node is dropped when CharacterMgr reports that this player
                    // needs no load.
                    if (!CharacterMgr.GetInstance().NeedLoadLocalPlayer(characterData.id))
                        return;
                }

                if (string.IsNullOrEmpty(characterData.prefab))
                {
                    Debug.LogError(string.Format("Character prefab is null: graph {0} character {1}", graphId, characterData.id));
                    return;
                }

                int characterId = IxneLix.AurorNode.AurorNodeRoadmap.GetActorId(graphId, characterData.id);
                //避免相同配置表出现相同角色，这些相同角色是重复角色
                foreach (var data in this.characterDatas)
                {
                    if (data.id == characterId)
                    {
                        return;
                    }
                }

                CharacterLoadData loadData = new CharacterLoadData();
                loadData.id = characterId;
                loadData.prefab = characterData.prefab;
                // This type decides whether DynamicResMgr treats the entry as the local player or
                // as an ordinary character.
                loadData.type = characterData.isLocalPlayer ? DynamicResType.LocalPlayer : DynamicResType.Character;
                this.characterDatas.Add(loadData);
            }
        }

        private void AddTimelineRelation(PBAurorNodeTemplate timelineNode)
        {
            if (Common.Match3.Utility.Deserialize(timelineNode.data, out PBAurorNodeCommonData2 timelineData))
            {
                // Unlike characters, timeline names are added without a duplicate check.
                timelineDatas.Add(timelineData.str);
            }
        }
    }

    public class DialogueLoader
    {
        DialogueLoadRecord _dialogueLoadRecord;

        public void Init()
        {
            _dialogueLoadRecord = SingletonBase<DynamicResMgr>.GetInstance().DialogueLoadRecord;
        }

        /// <summary>
        /// Ids of zero or below and ids already recorded complete at once. The id is recorded
        /// before its graph is read, so a graph whose config is missing is not tried again.
        /// </summary>
        public void Load(int dilogueId, Action onComplete)
        {
            if (dilogueId > 0 && !_dialogueLoadRecord.Has(dilogueId))
            {
                _dialogueLoadRecord.Add(dilogueId);
                AurorGraphResRelation data = new AurorGraphResRelation(dilogueId);
                Load(data.characterDatas, data.timelineDatas, onComplete);
            }
            else
            {
                onComplete?.Invoke();
            }
        }

        /// <summary>
        /// A null or empty list completes at once. Otherwise the resources of every unrecorded id
        /// are merged into one load, so onComplete fires once for the whole batch, and an id
        /// repeated in the list is read only once because it is recorded on first sight.
        /// </summary>
        public void Load(List<int> dialogues, Action onComplete)
        {
            if (dialogues == null || dialogues.Count == 0)
            {
                onComplete?.Invoke();
            }
            else
            {
                List<CharacterLoadData> characterDatas = new List<CharacterLoadData>();
                List<string> timelineDatas = new List<string>();
                foreach (int dilogueId in dialogues)
                {
                    if (!_dialogueLoadRecord.Has(dilogueId))
                    {
                        _dialogueLoadRecord.Add(dilogueId);
                        AurorGraphResRelation data = new AurorGraphResRelation(dilogueId);
                        characterDatas.AddRange(data.characterDatas);
                        timelineDatas.AddRange(data.timelineDatas);
                    }
                }
                Load(characterDatas, timelineDatas, onComplete);
            }
        }

        void Load(List<CharacterLoadData> characterDatas, List<string> timelines, Action onComplete)
        {
            int loadRef = 0;
            // Each load callback decrements the shared counter, and only the call that brings it
            // to zero invokes onComplete.
            Action loadCallback = () =>
            {
                loadRef -= 1;
                if (loadRef == 0)
                {
                    onComplete?.Invoke();
                }
            };

            // This extra count, held during setup, stops a callback that runs synchronously inside
            // LoadCharacter from reaching zero before the timeline load starts. With both lists
            // non-empty, loadRef reaches 3; if both callbacks run synchronously it drops to 1.
            loadRef += 1;
            if (characterDatas.Count > 0)
            {
                loadRef += 1;
                DynamicResMgr.GetInstance().LoadCharacter(characterDatas, loadCallback);
            }

            if (timelines.Count > 0)
            {
                loadRef += 1;
                DynamicResMgr.GetInstance().LoadTimelines(timelines, loadCallback);
            }

            // Releases the setup count. With both lists empty, loadRef goes from 1 to 0 here and
            // onComplete runs directly. With asynchronous callbacks it is left at 2, and the later
            // callbacks finish the count.
            loadRef -= 1;
            if (loadRef == 0)
            {
                onComplete?.Invoke();
            }
        }
    }
}
