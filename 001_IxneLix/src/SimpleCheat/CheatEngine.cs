/*
 * Runs a text command console. Init gathers the level names in key order and registers every
 * command from the database asset, then the engine's own handlers; a name already taken is
 * refused, so the first registration wins. TwoFingerWork opens and closes the console window;
 * while it is open, releasing Return passes the window's input text to RunCommandString, which
 * splits it into quote-aware arguments and dispatches the lowercased first word through the
 * commands dictionary. AppendLog keeps the last 100 lines and reports them to logChanged
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneLix;
using IxneLix.Common.Game;
using IxneLix.SceneResLoad;
using UnityEngine;
using System.Text;
using IxneLix.Common.Config;
using LuaFramework;
using UnityEngine.Android;
using System.IO;
using UnityEngine.SceneManagement;


namespace SimpleCheat
{
    //需要CheatTrigger
    [RequireComponent(typeof(CheatTrigger))]
    public class CheatEngine : MonoBehaviour
    {
        public CheatCodeDatabase database;
        /// <summary>
        /// Capacity of the scrollback queue; AppendLog drops the oldest line once this many are
        /// held.
        /// </summary>
        const int scrollbackSize = 100;

        /// <summary>
        /// Snapshot of scrollback, oldest first, rebuilt on each AppendLog.
        /// </summary>
        public string[] log;

        //Queue for scrollback log
        Queue<string> scrollback = new Queue<string>(scrollbackSize);
        List<string> commandHistory = new List<string>();	//Command history
        /// <summary>
        /// Keys are matched exactly, and RunCommandString lowercases the typed name, so only
        /// lowercase names can be reached from typed input.
        /// </summary>
        Dictionary<string, CommandRegistration> commands = new Dictionary<string, CommandRegistration>();

        private string[] levelCollection;
        private bool ShowCheat = false;

        public int levelSelection = 0;
        public string cmdColor;
        public Transform cameraTransform;
        public GameObject consoleWindowPrefab;
        GameObject consoleWindow;
        private float cameraDepth;


        /// <summary>
        /// Command names in registration order, added alongside each accepted entry in commands.
        /// </summary>
        public List<string> registeredCommand = new List<string>();
        readonly string input = "text here";
        readonly List<string> inputs = new List<string>();
        Vector3 cameraPos = Vector3.zero;
        private bool _allowShowGui = false;

        private CameraMovement _cameraMovement;

        CameraMovement cameraMovement
        {
            get
            {
                if (_cameraMovement == null)
                {
                    // Searched for while no instance is cached, then reused.
                    _cameraMovement = FindObjectOfType<CameraMovement>();
                }

                return _cameraMovement;
            }
        }


        private bool ShowCameraDebug = false;
        public float CameraDepth
        {
            get { return cameraDepth; }
        }

        public Transform CameraTransform
        {
            get
            {
                if (cameraTransform == null)
                {
                    // Falls back to the main camera and records its position at the moment of the
                    // fallback.
                    cameraTransform = Camera.main.transform;
                    cameraPos = cameraTransform.position;
                }
                return cameraTransform;
            }
        }

        public delegate void LogChangedHandler(string[] log);
        public event LogChangedHandler logChanged;

        public void Init()
        {
            // Expects database, Camera.main and a LevelManager instance to exist when called.
            cameraTransform = Camera.main.transform;
            var list = SingletonBase<LevelManager>.GetInstance().Levels.ToList();
            // Ascending by key; the comparer never returns 0, which the distinct dictionary keys
            // never need. Keys 3, 1 and 2 give the names in key order 1, 2, 3.
            list.Sort((a, b) => a.Key < b.Key ? -1 : 1);
            levelCollection = list.Select(c => c.Value.name).ToArray();

            // Database entries register before the built-in handlers, so an asset entry named help
            // keeps its place and the built-in help is refused with a warning.
            for (int i = 0; i < database.cheatCodesConfiguration.Length; i++)
            {
                CommandRegistration data = database.cheatCodesConfiguration[i];

                RegisterCommand(data.command, data.cheatEvent, data.help);
            }

            // The engine's own handlers below: a database asset cannot point at the engine in the scene.
            RegisterHandler("babble", Babble, "babble <text> <count>: logs the text count times");
            RegisterHandler("echo", Echo, "echo <args...>: logs the arguments");
            RegisterHandler("help", Help, "help: lists the commands");
            RegisterHandler("hotkeys", HotKeys, "hotkeys: lists the console's keys");
            RegisterHandler("fps", ToggleFPS, "fps: hides or shows the FPS overlay");
            RegisterHandler("clear", Clear, "clear: clears the log");
            RegisterHandler("resetprefs", ResetPrefs, "resetprefs: clears the player prefs");
            RegisterHandler("reload", Reload, "reload: reloads the current scene");
            RegisterHandler("quit", Quit, "quit: quits the application");
            RegisterHandler("about", About, "about: the product and its version");
            RegisterHandler("sysinfo", SysInfo, "sysinfo: logs the system information");
            RegisterHandler("logtypesample", LogTypeSample, "logtypesample: logs an error, a log and a warning");
        }

        private void RegisterHandler(string command, UnityEngine.Events.UnityAction<string[]> handler, string help)
        {
            CheatCommand cheatEvent = new CheatCommand();
            // Wraps the method as a runtime listener on a fresh CheatCommand, so built-in handlers
            // share the dispatch path of the database entries.
            cheatEvent.AddListener(handler);
            RegisterCommand(command, cheatEvent, help);
        }

        private static void ClearPlayerData()
        {
            // Recursively deletes the player's save folder; a missing folder leaves nothing to do.
            var playerPath = LuaHelper.PlayerSavePath;

            if (Directory.Exists(playerPath))
            {
                Directory.Delete(playerPath, true);
            }
        }

        public void TwoFingerWork()
        {
            // Each call flips the state: opening instantiates the window under this object if none
            // exists and turns CheatsLoader on; closing destroys the window, so the next opening
            // builds a fresh one.
            _allowShowGui = !_allowShowGui;
            if (_allowShowGui)
            {
                if (consoleWindow == null)
                {
                    consoleWindow = Instantiate(consoleWindowPrefab, transform);
                }
                consoleWindow.SetActive(true);
                CheatsLoader.Inst.SetActive(true);
            }
            else
            {
                if (consoleWindow != null)
                    Destroy(consoleWindow);
            }

            if (!_allowShowGui)
            {
                // Setting it to the negation of an active state turns CheatsLoader off.
                if (CheatsLoader.Inst.IsActive)
                    CheatsLoader.Inst.SetActive(!CheatsLoader.Inst.IsActive);
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Polled every frame; the key release, not the press, submits the line.
            if (Input.GetKeyUp(KeyCode.Return))
            {
                ProcessCheatCode();
            }
        }

        void ProcessCheatCode()
        {
            // The console window's input line: the typed command runs, then the line is cleared for the next.
            if (consoleWindow == null)
            {
                return;
            }
            UnityEngine.UI.InputField field = consoleWindow.GetComponentInChildren<UnityEngine.UI.InputField>();
            // A missing field or whitespace-only input is ignored and the field is left as it was.
            if (field == null || string.IsNullOrEmpty(field.text.Trim()))
            {
                return;
            }
            RunCommandString(field.text.Trim());
            field.text = string.Empty;
        }

        public void RegisterCommand(string command, CheatCommand handler, string help)
        {
            // The first registration wins; a later one with the same name is refused with a
            // warning and not added to registeredCommand.
            if (commands.ContainsKey(command))
            {
                Debug.LogWarning("'" + command + "' not valid, name is already registered, use another name or delete an entry.");
                return;
            }

            commands.Add(command, new CommandRegistration(command, handler, help));
            registeredCommand.Add(command);
        }

        public void AppendLog(string line)
        {
            //Remove the first item when Queue is full
            if (scrollback.Count >= scrollbackSize)
            {
                // At 100 lines the oldest is dropped, so the count stays at 100 after the new line
                // is queued.
                scrollback.Dequeue();
            }

            //Enqueue (Push) element to Queue and update log
            scrollback.Enqueue(line);
            log = scrollback.ToArray();

            // Listeners receive the fresh snapshot each time a line is added.
            if (logChanged != null)
            {
                logChanged(log);
            }
        }

        public void RunCommandString(string commandString)
        {
            // Echoes the raw input in cmdColor through Unity rich-text tags before it is parsed.
            Debug.Log("<color=#" + cmdColor + ">" + ">" + commandString + "</color>");
            string[] commandSplit = ParseArguments(commandString);
            // Stays empty when only the command word is given.
            string[] args = new string[0];

            //Is the input valid?
            if (commandSplit.Length < 1)
            {
                // Reached when the input splits into nothing, for example a string of only spaces
                // and quote marks.
                Debug.Log(String.Format("Unable to process command '{0}'", commandString));
                return;
            }

            //if command has parameters
            if (commandSplit.Length >= 2)
            {
                // For babble "hi there" 3 the split is babble, hi there and 3, so args become hi
                // there and 3.
                int numArgs = commandSplit.Length - 1;
                args = new string[numArgs];
                Array.Copy(commandSplit, 1, args, 0, numArgs);
            }

            RunCommand(commandSplit[0].ToLower(), args);
            // History records the raw string even when the command is unknown or fails.
            commandHistory.Add(commandString);
        }

        /// <summary>
        /// Looks the name up exactly as given; RunCommandString lowercases it first, while direct
        /// callers pass it unchanged.
        /// </summary>
        public void RunCommand(string command, string[] args)
        {
            CommandRegistration cmd = null;

            if (!commands.TryGetValue(command, out cmd))
            {
                // An unknown name logs a hint pointing to help.
                Debug.Log(String.Format("Unknown command '{0}' type'<color=#" + cmdColor + ">help</color>' to print a list of registered commands.", command));
            }
            else
            {
                // An entry from the asset may carry no event; it is reported instead of executed.
                if (cmd.cheatEvent == null)
                {
                    Debug.Log(String.Format("Unable to process command '{0}',event was null.", command));
                }
                else
                {
                    cmd.Execute(args);
                }
            }
        }

        static string[] ParseArguments(string commandString)
        {
            // Walks a linked list of the characters so quote marks can be removed in place while
            // spaces outside quotes become newline delimiters.
            LinkedList<char> paramChars = new LinkedList<char>(commandString.ToCharArray());

            bool inQuote = false;

            //Loop through each char in the input string
            var node = paramChars.First;

            while (node != null)
            {
                // Next is taken first because Remove unlinks the node; the removed node's value is
                // still a quote mark, so the space test below skips it.
                var next = node.Next;
                if (node.Value == '"')
                {
                    inQuote = !inQuote;
                    paramChars.Remove(node);
                }

                //if not in quote and char is the param delimiter ' '
                if (!inQuote && node.Value == ' ')
                {
                    //Do a find and replace
                    node.Value = '\n';
                }

                node = next;
            }

            // Only the space is a delimiter, so tabs stay inside arguments and an unclosed quote
            // keeps the rest of the line as one argument; empty pieces from repeated spaces are
            // dropped in the split.
            char[] paramCharsArray = new char[paramChars.Count];

            //Copy param list to char array
            paramChars.CopyTo(paramCharsArray, 0);

            //Split the array at delimiter
            return new string(paramCharsArray).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        #region Command Event Handlers

        //Test command handler
        void Babble(string[] args)
        {
            // babble hi 3 logs hi 0, hi 1 and hi 2; a count of zero or less logs nothing.
            if (args.Length < 2)
            {
                Debug.Log("Expected 2 arguments.");
                return;
            }

            string arg1 = args[0];

            if (string.IsNullOrEmpty(arg1))
            {
                Debug.Log("Expected arg1 to be text.");
                return;
            }

            int arg2 = 0;

            // A non-numeric count, as in babble hi x, stops with a message.
            if (!int.TryParse(args[1], out arg2))
            {
                Debug.Log("Expected an integer for arg2.");
                return;
            }

            for (int i = 0; i < arg2; i++)
            {
                Debug.Log(String.Format("{0} {1}", arg1, i));
            }
        }


        private void Echo(string[] args)
        {
            StringBuilder sb = new StringBuilder();

            // echo with no arguments logs a message instead of an empty line.
            if (args.Length == 0)
            {
                Debug.Log("Expected 1 arguments.");
                return;
            }

            foreach (string arg in args)
            {
                sb.AppendFormat("{0},", arg);
            }

            // Drops the trailing comma, so echo a b logs a,b.
            sb.Remove(sb.Length - 1, 1);

            Debug.Log(sb.ToString());
        }

        //Registered to the help command, print all registered commands and their settings to the log.
        void Help(string[] args)
        {
            // Lists every entry, built-in and asset alike, in the dictionary's enumeration order.
            foreach (CommandRegistration reg in commands.Values)
            {
                Debug.Log(String.Format(@"{0}: {1}", "<color=#" + cmdColor + ">" + reg.command + "</color> ", reg.help));
            }
        }

        void HotKeys(string[] args)
        {
            Debug.Log("<color=#" + cmdColor + ">Previous Command:</color> Up Arrow");
            Debug.Log("<color=#" + cmdColor + ">Autocomplete Command:</color> Down Arrow");
            Debug.Log("<color=#" + cmdColor + ">Filter Log:</color> Crtl + Up/Down Arrow");
            Debug.Log("<color=#" + cmdColor + ">Log Scroll:</color> PageUp/PageDown");
            Debug.Log("<color=#" + cmdColor + ">Log Zoom:</color> Crtl + Keypad Minus/Plus");
            Debug.Log("<color=#" + cmdColor + ">Toogle Sidebar:</color> Crtl + Left/Right Arrow");
        }

        //Registered to the fps command, hides or shows the FPS overlay.
        void ToggleFPS(string[] args)
        {
            // Found once and cached; disabling the ShowFPS component stops its Update and OnGUI,
            // which hides the overlay. With none in the scene the command does nothing.
            if (fpsOverlay == null)
            {
                fpsOverlay = FindObjectOfType<ShowFPS>();
            }
            if (fpsOverlay != null)
            {
                fpsOverlay.enabled = !fpsOverlay.enabled;
            }
        }

        private ShowFPS fpsOverlay;

        //Registered to the clear command, clears the log.
        private void Clear(string[] args)
        {
            // Empties the log and scrollback without raising logChanged, so listeners keep their
            // last snapshot.
            log = new string[0];
            scrollback.Clear();
        }

        //Registered to the reset prefs command, clears the player prefs.
        private void ResetPrefs(string[] args)
        {
            PlayerPrefs.DeleteAll();
            // Save writes the emptied prefs out at once rather than at quit.
            PlayerPrefs.Save();
            Debug.Log("PlayerPrefs Reset.");
        }

        //Registered to the reload level command, reloads the current scene.
        private void Reload(string[] args)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        //Registered to the quit command, Quits the application.
        private void Quit(string[] args)
        {
            // Has no effect when running in the editor.
            Application.Quit();
        }

        private void About(string[] args)
        {
            Debug.Log("<color=#" + cmdColor + "><size=24>" + Application.productName + "</size></color>");
            Debug.Log("Ver " + Application.version + " " + Application.platform);
            Debug.Log("Unity Version: " + Application.unityVersion);
            Debug.Log("\nuConsole Created by @SampleDev, Follow me on Twitter\nPlease write a review in the AssetStore.\n");
            Debug.Log("see the documentation for more information.");
        }

        //Registered to the sysinfo command, prints system information.
        private void SysInfo(string[] args)
        {
            Debug.Log("Device Model: " + SystemInfo.deviceModel);
            Debug.Log("Device Name: " + SystemInfo.deviceName);
            Debug.Log(string.Empty);

            Debug.Log("Operating System: " + SystemInfo.operatingSystem);
            Debug.Log("Processor: " + SystemInfo.processorType + " | " + SystemInfo.processorCount + " Cores " + SystemInfo.processorFrequency + " Mhz");
            Debug.Log("Memory Size: " + SystemInfo.systemMemorySize + " MB");
            Debug.Log(string.Empty);

            Debug.Log("Vendor: " + SystemInfo.graphicsDeviceVendor);
            Debug.Log("Graphic Device: " + SystemInfo.graphicsDeviceID);
            Debug.Log("Graphic Name: " + SystemInfo.graphicsDeviceName);
            Debug.Log("Graphic Memory: " + SystemInfo.graphicsMemorySize + " MB");
            Debug.Log("Graphic Shader Level: " + SystemInfo.graphicsShaderLevel);
            Debug.Log(string.Empty);

            Debug.Log("Supported Render Target Count: " + SystemInfo.supportedRenderTargetCount);
            Debug.Log("Supports 2D Array Textures: " + SystemInfo.supports2DArrayTextures);
            Debug.Log("Supports 3D Render Textures: " + SystemInfo.supports3DRenderTextures);
            Debug.Log("Supports 3D Textures: " + SystemInfo.supports3DTextures);
            Debug.Log("Supports Compute Shaders: " + SystemInfo.supportsComputeShaders);
            Debug.Log("Supports Image Effects: " + SystemInfo.supportsImageEffects);
            Debug.Log("Supports Render To Cubemap: " + SystemInfo.supportsRenderToCubemap);
            Debug.Log("Supports: " + SystemInfo.supportsRenderToCubemap);
            Debug.Log("Supports Shadows: " + SystemInfo.supportsShadows);
            Debug.Log("Supports Raw Shadow Depth Sampling: " + SystemInfo.supportsRawShadowDepthSampling);
            Debug.Log("Supports Sparse Textures: " + SystemInfo.supportsSparseTextures);
        }

        private void LogTypeSample(string[] args)
        {
            Debug.LogError("Error message test");
            Debug.Log("Log message test");
            Debug.LogWarning("Warning message test");
        }

        #endregion Command Event Handlers
    }
}
