/*
 * The characters' idle actions: node graphs (dialogue ids) that tasks add and remove (PBTask's
 * start/end add and remove dialogues). StartCharacterAction runs each as a CharAction roadmap once the
 * story graphs are done; StopCharacterAction stops the ones still running.
 */
using System.Collections.Generic;
using IxneLix.AurorNode;

namespace Auror.CharacterAction
{
    public class ActionManager : SingletonBase<ActionManager>
    {
        private readonly List<int> _actions = new List<int>();

        private readonly List<int> _running = new List<int>();

        public void UpdateCharacterAction(List<int> add, List<int> remove)
        {
            if (remove != null)
            {
                for (int i = 0; i < remove.Count; i++)
                {
                    _actions.Remove(remove[i]);
                }
            }
            if (add != null)
            {
                for (int i = 0; i < add.Count; i++)
                {
                    if (!_actions.Contains(add[i]))
                    {
                        _actions.Add(add[i]);
                    }
                }
            }
        }

        public void StartCharacterAction()
        {
            StopCharacterAction();
            for (int i = 0; i < _actions.Count; i++)
            {
                new AurorNodeRoadmap().Play(_actions[i]);
                _running.Add(_actions[i]);
            }
        }

        public void StopCharacterAction()
        {
            for (int i = 0; i < _running.Count; i++)
            {
                AurorNodeMgr.GetInstance().RemoveAndClear(_running[i], true);
            }
            _running.Clear();
        }
    }
}
