/*
 * The dialogues that characters may play at random in the home scenes. Each task adds and removes
 * some when it starts and ends; a dialogue in the pool keeps its characters and loaded resources.
 */
using System.Collections.Generic;

namespace IxneLix.SceneResLoad
{
    public class RandomDialoguePool
    {
        private HashSet<int> _dialogues = new HashSet<int>();

        public void UpdateDialogue(List<int> add, List<int> remove)
        {
            foreach (int id in add)
            {
                _dialogues.Add(id);
            }
            foreach (int id in remove)
            {
                _dialogues.Remove(id);
            }
        }

        public bool Has(int dialogue)
        {
            return _dialogues.Contains(dialogue);
        }
    }
}
