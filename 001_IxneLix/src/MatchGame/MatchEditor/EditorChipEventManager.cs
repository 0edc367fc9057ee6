/*
 * Implements the editor manager lifecycle as empty methods, so this singleton holds no state and
 * does nothing when called.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorChipEventManager : SingletonBase<EditorChipEventManager>, IEditorManagerBase
    {


        public EditorChipEventManager()
        {
        }

        public void Clear()
        {
        }

        public void Initialize()
        {

        }

        public void LoadDefault()
        {
        }

        public void Update()
        {
            
        }
    }
}
