/*
 * Editor localization singleton; its lifecycle methods have empty bodies, and Str returns an empty
 * string for any key.
 */
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorLocalizationManager : SingletonBase<EditorLocalizationManager>, IEditorManagerBase
    {
        public void Clear()
        {
        }

        public void Initialize() 
        {
        }

        public string Str(string key) 
        {
            return string.Empty;
        }

        public void Update() 
        {
        }

        public void LoadDefault() 
        {
        }
    }
}
