using System.IO;
using System.Reflection;
using IxneLix.Common.Task;
using IxneLix.Tests.Client;
using IxneLix.UI;
using IxneLixHost;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IxneLix.Tests.Home
{
    // Enters the home as the client does at its start (Lua Login.Start: sign-in, then Home.Start: task profile read,
    // born milestone current, home scene loaded, main panel open), from the started client.
    internal static class HomeGame
    {
        internal static void Enter()
        {
            ClientGame.Start();
            AppFacade.Instance.LuaManager.GetFunction("Login.Start").Call();
            ClientGame.UntilLoaded();
        }

        internal static string ProfileFile
        {
            get { return Application.persistentDataPath + "/PlayerSave/TaskProfile"; }
        }

        // As at the next client start: the task profile put back as it was and read again by a new MilestoneManager
        // at the next Enter (the tests share one process, where the manager would keep the tasks a test finished).
        internal static void Restart(string profile)
        {
            File.WriteAllText(ProfileFile, profile);
            typeof(SingletonBase<MilestoneManager>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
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
