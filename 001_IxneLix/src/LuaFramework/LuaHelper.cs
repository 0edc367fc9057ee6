/*
 * Paths and app-level calls the client shares with the Lua layer.
 */
using UnityEngine;

namespace LuaFramework
{
    public static class LuaHelper
    {
        /// <summary>
        /// True only in the trimmed "mini" build, which plays just the first milestone.
        /// </summary>
        public static bool isMini = false;

        /// <summary>
        /// Writable folder for the player's files.
        /// </summary>
        public static string WritePath
        {
            get { return Application.persistentDataPath; }
        }

        /// <summary>
        /// The player's save folder ("PlayerSave" under WritePath, where the task profile is kept);
        /// deleting it clears the saved progress.
        /// </summary>
        public static string PlayerSavePath
        {
            get { return WritePath + "/PlayerSave"; }
        }

        /// <summary>
        /// Opens this app's store page so the player can install the new version.
        /// </summary>
        public static void UpdateApp()
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
        }
    }
}
