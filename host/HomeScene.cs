// The home: the client enters it as its start flow does (no C# caller does it, so the host plays that part when
// an input file loads scene "Home"): the task profile is read (MilestoneManager.Init), the milestone of the born
// scene becomes current (TaskHelper.ChangeCurMilestone) and SceneMgr loads that home scene by id, which builds
// the furniture and makes the tasks active. Each home scene of config "scenes" is built here: the UI root and
// UIManager (the client scene's are not kept across a load), the main camera (its CameraMovement slides it on
// swipes: range and tuning in Resources/Home), "AnimationNode" (its Animator drives the furniture and decoration
// animations), "FurnitureDottedBoxs" and "Timelines".
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Task;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IxneLixHost
{
    public static class HomeScene
    {
        public const string EntryName = "Home";

        public static void Register()
        {
            PlayerLoop.RegisterScene(EntryName, Enter);
        }

        // Runs in the started client (the config is up): registers the home scenes, then enters the born one.
        public static void Enter()
        {
            List<PBScene> scenes = AppFacade.Instance.gameConfigManager.GetXmlByName<PBScenes>("scenes").scenes;
            foreach (PBScene scene in scenes)
            {
                PlayerLoop.RegisterScene(scene.name, Build);
            }
            MilestoneManager.GetInstance().Init();
            int sceneId = SceneMgr.Instance.GetBornSceneId();
            TaskHelper.ChangeCurMilestone(sceneId);
            SceneMgr.Instance.LoadScene(sceneId, () => UIMainCtrl.RequestShow());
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
            new GameObject("AudioMgr").AddComponent<AudioMgr>().Init();
            UIManager.Instance.Init();
        }
    }
}
