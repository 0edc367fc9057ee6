using System.IO;
using System.Reflection;
using IxneLix.Common.Game;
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
        // at the next Enter, and the task cards' remembered last cards (UITaskData) cleared (the tests share one
        // process, where the manager would keep the tasks a test finished).
        internal static void Restart(string profile)
        {
            File.WriteAllText(ProfileFile, profile);
            typeof(SingletonBase<MilestoneManager>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            UITaskData.Clear();
        }

        // The garden milestone played to its end as the player does (story.txt): the bench's card paid (below), the
        // third bench chosen, and its story played out.
        internal static void FinishTheGarden()
        {
            const string Furnitures = "UIDecorationPanel/img_bg$/img_panel/furnitures/";
            PayTheBenchCard();
            Click(Furnitures + "furniture3$");
            Click(Furnitures + "confirm/btn_confirm$");
            ClientGame.Frames(300);
        }

        // MP given, task 104000001's card paid (its story skipped), the 30% box claimed, task 104000002's card paid:
        // its choice of the bench's material is open.
        internal static void PayTheBenchCard()
        {
            PlayerData.GetInstance().SetMp(3, PlayerData.Cheat);
            Click("UIMain/Tasks");
            ClientGame.Frames(20);
            ClickCard();
            ClientGame.Frames(90);
            Click("UIConversation/btn_skip$");
            Click("UIMain/Tasks");
            ClientGame.Frames(40);
            Click("UIGiftShowPanel/Claim");
            ClientGame.Frames(60);
            ClickCard();
            ClientGame.Frames(90);
        }

        // The pay button of the first task card shown (UITask shows each group on a copy of its card).
        internal static void ClickCard()
        {
            foreach (Transform card in Find("UITask/ScalePanel").transform)
            {
                if (card.gameObject.activeSelf)
                {
                    ExecuteEvents.Execute(card.Find("bg/btn_green/btn_task").gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                    break;
                }
            }
            ClientGame.Frames(1);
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
