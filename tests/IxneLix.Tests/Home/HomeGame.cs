using IxneLix.Tests.Client;
using IxneLix.UI;
using IxneLixHost;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IxneLix.Tests.Home
{
    // Enters the home as the host's scene "Home" does (task profile read, born milestone current, home scene loaded,
    // main panel open), from the started client.
    internal static class HomeGame
    {
        internal static void Enter()
        {
            ClientGame.Start();
            PlayerLoop.RegisterScene(HomeScene.EntryName, HomeScene.Enter);
            PlayerLoop.LoadScene(HomeScene.EntryName);
            ClientGame.Frames(10);
        }

        // An object of an open panel: "Panel/child/path".
        internal static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            return UIManager.Instance.FindOpenUI(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).gameObject;
        }

        internal static void Click(string path)
        {
            GameObject go = Find(path);
            ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            ClientGame.Frames(1);
        }
    }
}
