// The host: plays Unity's part for the client and the editor. It registers the scene builders, loads the first
// scene of the mode, and runs the input file, one step a line ('#' starts a comment):
//   run N                        run N frames (1/30 s each)
//   wait SECONDS                 run frames for that long
//   sleep SECONDS                run frames for that long at the real pace (answers from a server come meanwhile)
//   touch down|move|up X Y [F]   finger F (default 0) at screen point X Y (origin bottom left), then one frame
//   mouse down|move|up X Y [B]   mouse button B (default 0), then one frame
//   key down|up|press NAME       a key (Unity KeyCode name); press is down, a frame, up; then one frame
//   type [@OBJECT] TEXT          types TEXT into the focused input field, or the one on OBJECT, and ends the edit
//   click OBJECT                 pointer down, up and click at OBJECT's centre (OBJECT: name or path of an active
//                                object; if none has it, the OnGUI button with that label), then one frame
//   choose OBJECT N              picks option N of the dropdown on OBJECT, then one frame
//   dump [OBJECT]                prints the active objects (under OBJECT) with their texts, and the OnGUI texts
//   pose OBJECT                  prints the position and rotation (euler angles) of an active object
//   screen W H                   sets the screen size
// Usage: dotnet run --project host -- game|editor [input file]. With no file it runs 300 frames (or until
// Application.Quit) and dumps. The log (Debug.Log) is printed as it comes; each step is echoed with "> ".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxneLixHost
{
    internal static class Program
    {
        const float FrameTime = 1f / 30f;

        static int Main(string[] args)
        {
            if (args.Length < 1 || (args[0] != "game" && args[0] != "editor"))
            {
                Console.Error.WriteLine("usage: host game|editor [input file]");
                return 2;
            }
            Console.OutputEncoding = Encoding.UTF8;
            Scenes.Register();
            string first;
            if (Scenes.FirstScene.TryGetValue(args[0], out first) && PlayerLoop.HasScene(first))
            {
                PlayerLoop.LoadScene(first);
            }
            if (args.Length < 2)
            {
                Run(300);
                Dump(null);
                PlayerLoop.Quit();
                return 0;
            }
            foreach (string raw in File.ReadAllLines(args[1], Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    Step(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("host: step failed: " + e.Message);
                }
                if (PlayerLoop.QuitRequested)
                {
                    break;
                }
            }
            PlayerLoop.Quit();
            return 0;
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static void Run(int frames)
        {
            for (int i = 0; i < frames && !PlayerLoop.QuitRequested; i++)
            {
                PlayerLoop.Step(FrameTime);
            }
        }

        static void Step(string line)
        {
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string rest = w.Length > 1 ? line.Substring(line.IndexOf(w[1], w[0].Length, StringComparison.Ordinal)) : "";
            switch (w[0])
            {
                case "run":
                    Run(int.Parse(w[1], CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    Run(Mathf.CeilToInt(Number(w[1]) / FrameTime));
                    break;
                case "sleep":
                    for (int i = Mathf.CeilToInt(Number(w[1]) / FrameTime); i > 0 && !PlayerLoop.QuitRequested; i--)
                    {
                        System.Threading.Thread.Sleep((int)(FrameTime * 1000));
                        PlayerLoop.Step(FrameTime);
                    }
                    break;
                case "touch":
                    PlayerLoop.Touch(w.Length > 4 ? int.Parse(w[4], CultureInfo.InvariantCulture) : 0, Phase(w[1]), Number(w[2]), Number(w[3]));
                    Run(1);
                    break;
                case "mouse":
                    PlayerLoop.Mouse(w.Length > 4 ? int.Parse(w[4], CultureInfo.InvariantCulture) : 0, w[1] == "down" ? true : w[1] == "up" ? false : (bool?)null, Number(w[2]), Number(w[3]));
                    Run(1);
                    break;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[2], true);
                    if (w[1] != "up")
                    {
                        PlayerLoop.Key(key, true);
                    }
                    if (w[1] == "press")
                    {
                        Run(1);
                    }
                    if (w[1] != "down")
                    {
                        PlayerLoop.Key(key, false);
                    }
                    Run(1);
                    break;
                case "type":
                    Type(rest);
                    Run(1);
                    break;
                case "click":
                    Click(rest);
                    Run(1);
                    break;
                case "choose":
                    GameObject.Find(w[1]).GetComponent<Dropdown>().value = int.Parse(w[2], CultureInfo.InvariantCulture);
                    Run(1);
                    break;
                case "dump":
                    Dump(rest.Length > 0 ? rest : null);
                    break;
                case "pose":
                    Transform posed = GameObject.Find(rest).transform;
                    Console.WriteLine("pose " + rest + ": position " + posed.position + " rotation " + posed.eulerAngles);
                    break;
                case "screen":
                    PlayerLoop.SetScreen(int.Parse(w[1], CultureInfo.InvariantCulture), int.Parse(w[2], CultureInfo.InvariantCulture));
                    break;
                default:
                    Console.WriteLine("host: unknown step " + w[0]);
                    break;
            }
        }

        static TouchPhase Phase(string word)
        {
            return word == "down" ? TouchPhase.Began : word == "up" ? TouchPhase.Ended : TouchPhase.Moved;
        }

        static void Type(string rest)
        {
            InputField field;
            string text = rest;
            if (rest.StartsWith("@"))
            {
                int space = rest.IndexOf(' ');
                string name = space < 0 ? rest.Substring(1) : rest.Substring(1, space - 1);
                text = space < 0 ? "" : rest.Substring(space + 1);
                GameObject go = GameObject.Find(name);
                field = go == null ? null : go.GetComponent<InputField>();
            }
            else
            {
                GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
                field = selected == null ? null : selected.GetComponent<InputField>();
            }
            if (field == null)
            {
                Console.WriteLine("host: no input field to type into");
                return;
            }
            field.ActivateInputField();
            field.text = text;
            field.DeactivateInputField();
        }

        // The screen point of an object's centre: a UI rectangle's centre (UI space is screen space), else the
        // main camera's view of its position.
        static Vector2 Centre(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            if (rt != null)
            {
                Vector3[] corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                return (corners[0] + corners[2]) * 0.5f;
            }
            Camera cam = Camera.main;
            return cam == null ? (Vector2)go.transform.position : (Vector2)cam.WorldToScreenPoint(go.transform.position);
        }

        static void Click(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                PlayerLoop.ClickGuiButton(name);
                return;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = Centre(go);
            data.pressPosition = data.position;
            data.button = PointerEventData.InputButton.Left;
            data.eligibleForClick = true;
            data.rawPointerPress = go;
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerPress = pressed ?? clickHandler;
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            if (clickHandler != null)
            {
                ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
            }
            else
            {
                Console.WriteLine("host: nothing on " + name + " takes a click");
            }
        }

        static void Dump(string under)
        {
            Console.WriteLine("== dump: frame " + Time.frameCount + ", scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            List<GameObject> roots = new List<GameObject>();
            if (under != null)
            {
                GameObject start = GameObject.Find(under);
                if (start == null)
                {
                    Console.WriteLine("host: no active object " + under);
                    return;
                }
                roots.Add(start);
            }
            else
            {
                roots.AddRange(PlayerLoop.RootObjects);
            }
            foreach (GameObject root in roots)
            {
                DumpObject(root);
            }
            foreach (string text in PlayerLoop.GuiTexts)
            {
                Console.WriteLine("  gui: " + text);
            }
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
        }

        static void DumpObject(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            // The texts: every enabled component with a string "text" property (Text, InputField, TextMesh, TMPro...).
            StringBuilder line = new StringBuilder("  " + PathOf(go.transform));
            foreach (Component c in go.GetComponents<Component>())
            {
                PropertyInfo p = null;
                for (System.Type t = c.GetType(); t != null && p == null; t = t.BaseType)
                {
                    p = t.GetProperty("text", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                Behaviour b = c as Behaviour;
                if (p != null && p.PropertyType == typeof(string) && (b == null || b.enabled))
                {
                    line.Append("  " + (c is InputField ? "input" : "text") + "=\"" + p.GetValue(c, null) + "\"");
                }
            }
            Console.WriteLine(line.ToString().Replace("\n", "\\n"));
            foreach (Transform child in go.transform)
            {
                DumpObject(child.gameObject);
            }
        }
    }
}
