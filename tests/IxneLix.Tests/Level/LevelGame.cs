using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using IxneLix.Common.Game.Display;
using IxneLix.Tests.Client;
using IxneLix.Tests.Home;
using IxneLixHost;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IxneLix.Tests.Level
{
    // Reaches a level as the player does: the client's start, the home, its main panel's Play (the level scene for
    // the player's chapter), the game panel's Start; touches and clicks go through the input and event systems as
    // a player's do.
    internal static class LevelGame
    {
        internal static void Open(int chapter)
        {
            Load(chapter);
            Click("Start");
            RunUntilWait();
        }

        /// <summary>The level scene with its game panel, before the panel's Start.</summary>
        internal static void Load(int chapter)
        {
            ClientGame.Start();
            ClientGame.Frames(2);
            SingletonBase<PlayerData>.GetInstance().SetChapter(chapter);
            HomeGame.Enter();
            HomeGame.Click("UIMain/Play");
            ClientGame.UntilLoaded();
        }

        /// <summary>The level scene ready to load, by this helper or by a route of the game.</summary>
        internal static void Prepare()
        {
            if (!PlayerLoop.HasScene(GameScene.Name))
            {
                PlayerLoop.RegisterScene(GameScene.Name, GameScene.Build);
            }
        }

        internal static void Click(string name)
        {
            ExecuteEvents.Execute(GameObject.Find(name), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            ClientGame.Frames(1);
        }

        /// <summary>A finger from one cell's centre to another's, a frame a step.</summary>
        internal static void Swipe(int x1, int y1, int x2, int y2)
        {
            Vector3 from = Camera.main.WorldToScreenPoint(LevelDisplayController.Inst.GetPos(x1, y1));
            Vector3 to = Camera.main.WorldToScreenPoint(LevelDisplayController.Inst.GetPos(x2, y2));
            PlayerLoop.Touch(0, TouchPhase.Began, from.x, from.y);
            ClientGame.Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Moved, to.x, to.y);
            ClientGame.Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Ended, to.x, to.y);
            ClientGame.Frames(Match3Config.FailSwapFrame + 2);
            RunUntilWait();
        }

        /// <summary>A finger down and up on a cell.</summary>
        internal static void Tap(int x, int y)
        {
            Vector3 at = Camera.main.WorldToScreenPoint(LevelDisplayController.Inst.GetPos(x, y));
            PlayerLoop.Touch(0, TouchPhase.Began, at.x, at.y);
            ClientGame.Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Ended, at.x, at.y);
            ClientGame.Frames(1);
        }

        internal static void RunUntilWait()
        {
            ClientGame.Frames(2);
            for (int i = 0; i < 600 && !FSMManager.Inst.IsWaitState(); i++)
            {
                ClientGame.Frames(1);
            }
        }

        internal static GameStateMachine.eStateType State
        {
            get { return FSMManager.Inst.GameStateMachine.GetCurrentStateType(); }
        }
    }
}
