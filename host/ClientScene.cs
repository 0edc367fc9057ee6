// The client's first scene ("Main"): the root objects the client code finds by name or by field, and the start
// component. UIManager reads UIRoot (with Canvas0-3, its layers) and UICamara from its fields, and "GuiRoot" by
// name; AudioMgr keeps its sound players under its own object; Main starts the client. Public: the client tests
// build the same scene.
using IxneLix.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxneLixHost
{
    public static class ClientScene
    {
        public const string Name = "Main";

        public static void Build()
        {
            UIManager uiManager = BuildUIRoot();
            UpdateScreen.Build(uiManager.UIRoot.Find("Canvas0"));

            new GameObject("AudioMgr").AddComponent<AudioMgr>();
            new GameObject("ShowFPS").AddComponent<ShowFPS>();
            // The log reporter overlay: ReporterGUI hands its OnGUI to the Reporter beside it.
            GameObject reporter = new GameObject("Reporter");
            reporter.AddComponent<Reporter>();
            reporter.AddComponent<ReporterGUI>();
            // The main camera (the cheat console and the game-side CameraMgr read Camera.main) and the cheat console.
            new GameObject("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
            Object.Instantiate(Resources.Load<GameObject>("Cheat/CheatEngine")).name = "CheatEngine";
            new GameObject("Main").AddComponent<Main>();
        }

        // The UI every scene of the client carries: the UI camera, UIRoot with its layers Canvas0-3, GuiRoot, the
        // EventSystem, and the scene's UIManager (inactive while its fields are set, so that Awake, which builds
        // the layers, sees them).
        internal static UIManager BuildUIRoot()
        {
            Camera uiCamera = new GameObject("UICamera").AddComponent<Camera>();
            GameObject root = new GameObject("UIRoot");
            root.layer = 5;
            root.AddComponent<Canvas>().worldCamera = uiCamera;
            root.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            for (int i = 0; i < 4; i++)
            {
                GameObject layer = new GameObject("Canvas" + i);
                layer.layer = 5;
                layer.transform.SetParent(root.transform, false);
                layer.AddComponent<Canvas>().sortingOrder = i * 100;
                layer.AddComponent<GraphicRaycaster>();
            }
            GameObject guiRoot = new GameObject("GuiRoot");
            guiRoot.AddComponent<Canvas>().sortingOrder = 500;
            guiRoot.AddComponent<GraphicRaycaster>();
            new GameObject("EventSystem").AddComponent<EventSystem>();

            GameObject uiManagerObject = new GameObject("UIManager");
            uiManagerObject.SetActive(false);
            UIManager uiManager = uiManagerObject.AddComponent<UIManager>();
            uiManager.UIRoot = root.transform;
            uiManager.UICamara = uiCamera;
            uiManagerObject.SetActive(true);
            return uiManager;
        }
    }
}
