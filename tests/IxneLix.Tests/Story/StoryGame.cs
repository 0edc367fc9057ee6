using IxneLix.AurorNode;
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

        // A graph started as the game starts it, and whether it has called back complete.
        internal sealed class Run
        {
            internal AurorNodeRoadmap Roadmap;
            internal bool Completed;
        }

        internal static Run Play(int graphId, RoadmapType type)
        {
            AurorNodeRoadmap.Start(graphId, type);
            Run run = new Run();
            run.Roadmap = AurorNodeMgr.GetInstance().FindRoadMap(graphId);
            run.Roadmap.OnComplete = () => run.Completed = true;
            return run;
        }
    }
}
