// The level editor's scene ("Editor_Landscape"): the camera, the editor canvas with its three layers (panels parent
// to Canvas0-2 by name), the "FrameWork" object, an event system, and the object with EditorUIConfig and
// EditorMainWindow (which starts the framework as it wakes). Public: the editor tests build the same scene.
using MatchGame.MatchEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxneLixHost
{
    public static class EditorScene
    {
        public const string Name = "Editor_Landscape";

        public static void Build()
        {
            GameObject cameraObject = new GameObject("Main Camera");
            cameraObject.tag = "MainCamera";
            Camera camera = cameraObject.AddComponent<Camera>();

            GameObject canvasRoot = new GameObject("Canvas_Editor");
            canvasRoot.AddComponent<Canvas>().worldCamera = camera;
            for (int i = 0; i < 3; i++)
            {
                GameObject layer = new GameObject("Canvas" + i);
                layer.transform.SetParent(canvasRoot.transform, false);
                layer.AddComponent<Canvas>().sortingOrder = i;
                RectTransform rect = (RectTransform)layer.transform;
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.one;
                rect.sizeDelta = Vector2.zero;
                layer.AddComponent<GraphicRaycaster>();
            }

            new GameObject("FrameWork");
            new GameObject("EventSystem").AddComponent<EventSystem>();

            GameObject editor = new GameObject("EditorMainWindow");
            EditorUIConfig config = editor.AddComponent<EditorUIConfig>();
            config.Camera = camera;
            config.LineColor = Color.white;
            editor.AddComponent<EditorMainWindow>();
        }
    }
}
