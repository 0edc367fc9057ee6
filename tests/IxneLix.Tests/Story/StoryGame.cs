using IxneLix.Tests.Client;
using IxneLix.UI;
using IxneLixHost;
using UnityEngine;

namespace IxneLix.Tests.Story
{
    // The client as ClientGame starts it, with the client's own UIManager: a board test leaves a bare UIManager
    // of its own (no panel table, no UI camera) in the scene, and the story panels need the client's.
    internal static class StoryGame
    {
        internal static void Start()
        {
            ClientGame.Start();
            if (UIManager.Instance.UICamara == null)
            {
                PlayerLoop.LoadScene(ClientScene.Name);
                ClientGame.Frames(5);
            }
        }
    }
}
