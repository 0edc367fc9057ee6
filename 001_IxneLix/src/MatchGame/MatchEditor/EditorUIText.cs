/*
 * At start, replaces the attached Text component's content with the editor localization string for
 * StrKey; a null or empty key leaves the authored text.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Resource;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class EditorUIText : MonoBehaviour
    {
        public string StrKey;

        void Start()
        {
            if (!string.IsNullOrEmpty(StrKey))
            {
                GetComponent<Text>().text = SingletonBase<EditorLocalizationManager>.GetInstance().Str(StrKey);
            }
        }
    }
}
