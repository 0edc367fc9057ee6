/*
 * Keeps the set of dialogue ids already queued for loading and reads the random dialogue pool from
 * DynamicResMgr. Init must run before Remove, which consults that pool.
 */
using System.Collections.Generic;

namespace IxneLix.SceneResLoad
{
    public class DialogueLoadRecord
    {
        List<int> _dialogueList = new List<int>();
        RandomDialoguePool _randomDialoguePool;

        public void Init()
        {
            _randomDialoguePool = SingletonBase<DynamicResMgr>.GetInstance().RandomDialoguePool;
        }

        public void Add(int dialogue)
        {
            // The Contains check keeps ids unique, so repeated Add calls leave a single entry.
            if (!_dialogueList.Contains(dialogue))
            {
                _dialogueList.Add(dialogue);
            }
        }

        public void Remove(int dialogue)
        {
            // Ids held by the random dialogue pool stay recorded, so Remove leaves them marked as
            // loaded.
            if (!_randomDialoguePool.Has(dialogue))
            {
                _dialogueList.Remove(dialogue);
            }
        }
        
        public bool Has(int dialogue)
        {
            return _dialogueList.Contains(dialogue);
        }

        public void Clear()
        {
            _dialogueList.Clear();
        }
    }
}
