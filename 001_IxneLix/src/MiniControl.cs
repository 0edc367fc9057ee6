/*
 * Whether this client is the "mini" one: a package that lacks some of the listed resources (see
 * InstallData). The tag sets LuaHelper.isMini, which limits the game to what the package holds, and
 * is kept in PlayerPrefs when asked to.
 */
using LuaFramework;
using UnityEngine;

public class MiniControl
{
    public const string MiniClientKey = "Ixnelix.MiniClient";

    private static MiniControl _instance;

    public static MiniControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MiniControl();
            }
            return _instance;
        }
    }

    public void SetMiniClientTag(bool isMini, bool save)
    {
        LuaHelper.isMini = isMini;
        if (save)
        {
            PlayerPrefs.SetInt(MiniClientKey, isMini ? 1 : 0);
        }
    }
}
