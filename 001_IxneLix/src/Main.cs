/*
 * Start component of the client's first scene: once the start-of-game update has ended (UpdateController,
 * on the update screen: the Lua scripts and config come with it), starts the framework once (AppFacade), then the
 * client services of this scene that read config: quality (before the UI, whose panel cache depends
 * on it), the UI manager's panel table, localization and the scene's audio manager. Once the Lua
 * layer runs (the player's chapter and test group live there), it loads the level list.
 */
using System.Collections;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using IxneLix.Game;
using IxneLix.Localization;
using IxneLix.Login;
using IxneLix.UI;
using LuaFramework;
using UnityEngine;

public class Main : MonoBehaviour
{
    IEnumerator Start()
    {
        // Log lines (Debug.Log) go to a file under persistentDataPath/LogDir, once per run; this object outlives its
        // scene (the home's load) so that it writes the file's last lines when the app stops.
        DontDestroyOnLoad(gameObject);
        if (!LogManager.GetInstance().Initialized && LogManager.GetInstance().Init())
        {
            LogManager.GetInstance().EnableLog(LogManager.LogType.Main);
            LogManager.GetInstance().EnableLogMethod(LogManager.LogMethod.File);
        }
        // Waits for E_StartLogin, which the Lua layer pushes.
        MonoBehaviourSingle<LoginManager>.GetInstance();
        while (UpdateController.instance != null && !UpdateController.instance.IsUpdateEnd)
        {
            yield return null;
        }
        AppFacade.Instance.StartUp();
        GameQuality.Init();
        UIManager.Instance.Init();
        LocalizationMgr.GetInstance();
        AudioMgr.Instance.Init();
        StartCoroutine(InitLevels());
    }

    IEnumerator InitLevels()
    {
        while (!GameManager.initialize)
        {
            yield return null;
        }
        SingletonBase<LevelManager>.GetInstance().Init();
    }

    // The log file's last lines are written when the app stops.
    void OnApplicationQuit()
    {
        LogManager.GetInstance().Dispose();
        LogManager.GetInstance().Initialized = false;
    }
}
