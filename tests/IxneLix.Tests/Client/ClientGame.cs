using System;
using IxneLix.UI;
using IxneLixHost;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace IxneLix.Tests.Client
{
    // Starts the client as the host does: the scene builders, the first scene, then frames until the update has
    // ended, Main has started the managers, GameManager has run the Lua scripts and, signed in, the player is in
    // the home with its main panel. The engine is static, so the client starts once per test run, in the folders
    // TestEnvironment sets up, and the tests share it; each test puts back what it switches. The client tests
    // then have the first scene again (loaded anew as at a restart).
    internal static class ClientGame
    {
        internal static void Start()
        {
            TestEnvironment.Ensure();
            // The client plays in the game state; an editor test before may have left the editor's.
            SingletonBase<GlobalProfileData>.GetInstance().GameState = GlobalProfileData.PlayState.E_Game;
            if (!PlayerLoop.HasScene(ClientScene.Name))
            {
                PlayerLoop.RegisterScene(ClientScene.Name, ClientScene.Build);
                PlayerLoop.RegisterScene(GameScene.Name, GameScene.Build);
                HomeScene.Register();
                PlayerLoop.LoadScene(ClientScene.Name);
                for (int i = 0; i < 300 && !UIManager.Instance.IsUIOpen("UIMain"); i++)
                {
                    Frames(1);
                }
                UntilLoaded();
            }
            // Another test may have loaded another scene or made and destroyed its own AudioMgr.
            if (SceneManager.GetActiveScene().name != ClientScene.Name || UIManager.Instance == null || AudioMgr.Instance == null)
            {
                // A player waits for a loading screen to go before anything else.
                if (UIManager.Instance != null && UIManager.Instance.IsUIOpen("LoadingUI"))
                {
                    UntilLoaded();
                }
                PlayerLoop.LoadScene(ClientScene.Name);
                Frames(5);
            }
        }

        // Frames until the scene SceneMgr loads is up and its loading screen has shown and closed.
        internal static void UntilLoaded()
        {
            Frames(2);
            for (int i = 0; i < 300 && (!SceneMgr.Instance.IsEndLoading || !UIManager.Instance.IsUILoaded("LoadingUI") || UIManager.Instance.IsUIOpen("LoadingUI")); i++)
            {
                Frames(1);
            }
        }

        internal static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                PlayerLoop.Step(1f / 30f);
            }
        }

        // A finger swiped up from the screen's bottom, a frame a step: what opens the cheat console.
        internal static void SwipeUpFromTheBottom()
        {
            PlayerLoop.Touch(0, TouchPhase.Began, 500, 100);
            Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Moved, 500, 150);
            Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Moved, 500, 400);
            Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Ended, 500, 400);
            Frames(1);
        }

        internal static string PlayerPrefsFile
        {
            get { return Environment.GetEnvironmentVariable("IXNELIX_PLAYERPREFS"); }
        }
    }
}
