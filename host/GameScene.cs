// The level scene ("Portrait_Game"): the board camera (Camera.main, which the game-side CameraMgr and the cheat
// engine take), the UI root with its layers and its own UIManager (the client scene's one goes with that scene;
// SceneMgr has it read its panel table), the board root that Game hands to the Spawner, GeneralInput (touches to
// cells, through the board camera),
// GameConfig, and Game, the scene's start component. Public: the level tests build the same scene.
using System.Collections.Generic;
using IxneLix.Common.Game.Display;
using IxneLix.UI;
using UnityEngine;

namespace IxneLixHost
{
    public static class GameScene
    {
        public const string Name = "Portrait_Game";

        public static void Build()
        {
            GameObject boardCameraObject = new GameObject("Main Camera");
            boardCameraObject.tag = "MainCamera";
            boardCameraObject.transform.position = new Vector3(0, 0, -10);
            Camera boardCamera = boardCameraObject.AddComponent<Camera>();
            boardCamera.orthographic = true;
            boardCamera.orthographicSize = 6;

            ClientScene.BuildUIRoot();

            GameObject inputObject = new GameObject("GeneralInput");
            GeneralInput input = inputObject.AddComponent<GeneralInput>();
            input.Camera = boardCamera;
            input.FingerWipeDistance = 40;
            input.CellSelectTime = 3;

            // Its animation lists are serialized empty (no clips: the art is not part of the project); the shake
            // of a bonus's hit is the board camera's (a clipless Animation).
            GameObject configObject = new GameObject("GameConfig");
            configObject.SetActive(false);
            GameConfig config = configObject.AddComponent<GameConfig>();
            config.DropEndAnimations = new List<AnimationClip>();
            config.ReshuffleAnimations = new List<ReshuffleAnimation>();
            config.GravityAnimations = new List<GravityAnimation>();
            config.ShakeAnimation = boardCameraObject.AddComponent<Animation>();
            configObject.SetActive(true);

            GameObject boardRoot = new GameObject("ChessBoard");
            GameObject gameObject = new GameObject("Game");
            gameObject.SetActive(false);
            gameObject.AddComponent<Game>().Root = boardRoot.transform;
            gameObject.SetActive(true);
        }
    }
}
