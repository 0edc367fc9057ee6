// The home scenes: the client enters one after sign-in (Lua Home.Start) and when a level ends; SceneMgr loads it by
// id, which builds the furniture and makes the tasks active. Each home scene named in config "scenes" (read here
// from conf/data_xml/scenes.xml, beside Application.dataPath) is built here: the UI root and UIManager (the client
// scene's are not kept across a load), the main camera (its CameraMovement slides it on swipes: range and tuning
// in Resources/Home), "AnimationNode" (its Animator drives the furniture and decoration animations),
// "FurnitureDottedBoxs", "Timelines", the scene's AudioMgr, the cheat console and the FPS overlay.
using System.Xml;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IxneLixHost
{
    public static class HomeScene
    {
        public static void Register()
        {
            XmlDocument scenes = new XmlDocument();
            scenes.Load(Application.dataPath + "/../conf/data_xml/scenes.xml");
            foreach (XmlElement scene in scenes.DocumentElement.SelectNodes("scenes"))
            {
                PlayerLoop.RegisterScene(scene.GetAttribute("name"), Build);
            }
        }

        public static void Build()
        {
            ClientScene.BuildUIRoot();
            GameObject cameraObject = new GameObject("Main Camera");
            cameraObject.SetActive(false);
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0f, 3f, -10f);
            cameraObject.AddComponent<Camera>();
            cameraObject.AddComponent<PhysicsRaycaster>();
            CameraMovement movement = cameraObject.AddComponent<CameraMovement>();
            movement.RangeData = Resources.Load<CameraRangeData>("Home/CameraRange");
            movement.movementConfigure = Resources.Load<CameraMovementConfigureData>("Home/CameraMovement");
            cameraObject.SetActive(true);
            new GameObject("AnimationNode").AddComponent<Animator>();
            new GameObject("FurnitureDottedBoxs");
            new GameObject("Timelines");
            new GameObject("AudioMgr").AddComponent<AudioMgr>();
            Object.Instantiate(Resources.Load<GameObject>("Cheat/CheatEngine")).name = "CheatEngine";
            new GameObject("ShowFPS").AddComponent<ShowFPS>();
        }
    }
}
