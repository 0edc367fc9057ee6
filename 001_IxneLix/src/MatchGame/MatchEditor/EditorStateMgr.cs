/*
 * Tracks the editor's current and previous state and broadcasts a client event whenever the state
 * actually changes. Initialize sets the state to normal. After the event, listeners such as the UI
 * manager read both states back through the getters.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorStateMgr : SingletonBase<EditorStateMgr>, IEditorManagerBase
    {
        private EditorStateType cur_state_type;
        private EditorStateType pre_state_type;

        public void Initialize() 
        {
            cur_state_type = EditorStateType.normal;
        }

        public void SetEditorState(EditorStateType state_type)
        {
            // Setting the state it already has does nothing: the previous state stays and no event
            // is pushed.
            if (cur_state_type == state_type)
                return;

            pre_state_type = cur_state_type;
            cur_state_type = state_type;

            switch (cur_state_type)
            {
                case EditorStateType.normal:
                    cur_state_type = EditorStateType.normal;
                    break;

                case EditorStateType.choose_cell:
                    cur_state_type = EditorStateType.choose_cell;
                    break;
            }

            // Pushed after both fields are updated, so handlers see the new state and the previous
            // one.
            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent((int)EClientEvent.EDITOR_STATE_CHANGE, true);
        }

        public EditorStateType GetPreStateType()
        {
            return pre_state_type;
        }

        public EditorStateType GetCurrentStateType()
        {
            return cur_state_type;
        }

        public void Update() 
        {
        }

        public void LoadDefault() 
        {
        }

        public void Clear() 
        {
        }
    }
}
