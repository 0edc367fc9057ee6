/*
 * Start component of the client's first scene: starts the framework once the scene is up, then the
 * client services that read config: quality (before the UI, whose panel cache depends on it), the
 * UI manager's panel table and localization. Audio is started from Lua (Main.lua), which runs when
 * the GameManager starts the Lua layer.
 */
using IxneLix.Localization;
using IxneLix.UI;
using UnityEngine;

public class Main : MonoBehaviour
{
    void Start()
    {
        AppFacade.Instance.StartUp();
        GameQuality.Init();
        UIManager.Instance.Init();
        LocalizationMgr.GetInstance();
    }
}
