/*
 * Editor singleton holding an unsaved-operations flag that callers set and read directly; its
 * Clear, Initialize, Update and LoadDefault bodies are empty.
 */
namespace MatchGame.MatchEditor
{
    public class EditorOperationManager : SingletonBase<EditorOperationManager>, IEditorManagerBase
    {
        public bool HasUnsavedOperations
        {
            get; 
            set;
        }

        public void Clear() 
        {
        }

        public void Initialize() 
        {
        }

        public void Update() 
        {
        }

        public void LoadDefault() 
        {
        }
    }
}
