/*
 * Loads the editor's own assets (panels under "EditorUI/Panel/", item templates under "Extension/",
 * chip icons under "icon/") by path, at once, through the engine's resource loading.
 */
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public static class EditorLoader
    {
        public static Object Load(string path)
        {
            return Report(Resources.Load(path), path);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Report(Resources.Load<T>(path), path);
        }

        private static T Report<T>(T res, string path) where T : Object
        {
            if (res == null)
            {
                Debug.LogError("EditorLoader: no asset at " + path);
            }
            return res;
        }
    }
}
