/*
 * Start component of the client's first scene: starts the framework once (AppFacade), then the
 * client services of this scene that read config: quality (before the UI, whose panel cache depends
 * on it), the UI manager's panel table, localization and the scene's audio manager.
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
        AudioMgr.Instance.Init();
    }
}
