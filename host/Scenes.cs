// The scene builders: one per scene that a job opens, each creating only the root objects the code finds by name
// plus the scene's start component.
using System.Collections.Generic;
using UnityEngine;

namespace IxneLixHost
{
    internal static class Scenes
    {
        // The scene each mode word starts ("game": the client's first scene; "editor": "Editor_Landscape").
        internal static readonly Dictionary<string, string> FirstScene = new Dictionary<string, string>();

        internal static void Register()
        {
            PlayerLoop.RegisterScene(ClientScene.Name, ClientScene.Build);
            FirstScene["game"] = ClientScene.Name;
            PlayerLoop.RegisterScene(EditorScene.Name, EditorScene.Build);
            FirstScene["editor"] = EditorScene.Name;
            PlayerLoop.RegisterScene(GameScene.Name, GameScene.Build);
            HomeScene.Register();
        }
    }
}
