/*
 * An editor manager that EditorMainWindow drives: Initialize and LoadDefault once at start, Update
 * every frame, Clear on request.
 */
namespace MatchGame.MatchEditor
{
    public interface IEditorManagerBase
    {
        void Initialize();

        void LoadDefault();

        void Update();

        void Clear();
    }
}
