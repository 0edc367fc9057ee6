using System;
using System.IO;
using IxneLixHost;
using MatchGame.MatchEditor;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IxneLix.Tests.Editor
{
    // Starts the level editor as the host does ("Editor_Landscape", loaded afresh for each test), with the last
    // level set to a copy of the blank landscape level, and plays the device: clicks on named objects and mouse
    // presses on the board.
    internal static class EditorSession
    {
        internal const float Frame = 1f / 30f;

        // Screen point of board cell (0,0) on the default 1080 x 1920 screen: the centre of the board panel.
        internal static readonly Vector2 Cell00 = new Vector2(540f, 960f);

        internal static string LevelFolder;

        internal static void Start()
        {
            TestEnvironment.Ensure();
            Environment.SetEnvironmentVariable("IXNELIX_STREAMING_PATH", Application.dataPath + "/StreamingAssets");
            if (!PlayerLoop.HasScene(EditorScene.Name))
            {
                PlayerLoop.RegisterScene(EditorScene.Name, EditorScene.Build);
            }
            LevelFolder = Path.Combine(Application.persistentDataPath, "EditorTest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(LevelFolder);
            string level = Path.Combine(LevelFolder, "test_1.xml").Replace('\\', '/');
            File.Copy(Application.streamingAssetsPath + "/default_landscape.xml", level);
            PlayerPrefs.SetString("EditorLastLevelPath", level);
            // A fresh scene each time: running a level, for one, leaves the editor to the game (whose loading
            // screen is waited out first, as a player does).
            if (UIManager.Instance != null && UIManager.Instance.IsUIOpen("LoadingUI"))
            {
                IxneLix.Tests.Client.ClientGame.UntilLoaded();
            }
            PlayerLoop.LoadScene(EditorScene.Name);
            // The chip art loads, the last level reopens and its cells are drawn over the next frames.
            Frames(200);
        }

        internal static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                PlayerLoop.Step(Frame);
            }
        }

        internal static GameObject Find(string name)
        {
            GameObject go = GameObject.Find(name);
            Assert(go != null, "no active object " + name);
            return go;
        }

        // Pointer down, up and click on a named object, as the host's "click".
        internal static void Click(string name)
        {
            Click(Find(name));
        }

        internal static void Click(GameObject go)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = PointerEventData.InputButton.Left;
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            ExecuteEvents.Execute(pressed ?? clickHandler, data, ExecuteEvents.pointerUpHandler);
            if (clickHandler != null)
            {
                ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
            }
            Frames(1);
        }

        // A left press and release on the board at a screen point.
        internal static void Press(Vector2 at)
        {
            PlayerLoop.Mouse(0, true, at.x, at.y);
            Frames(1);
            PlayerLoop.Mouse(0, false, at.x, at.y);
            Frames(2);
        }

        internal static Cell CellAt(int x, int y)
        {
            foreach (Cell cell in SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.level_cells)
            {
                if (cell.cell_pos.x == x && cell.cell_pos.y == y)
                {
                    return cell;
                }
            }
            return null;
        }

        static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
