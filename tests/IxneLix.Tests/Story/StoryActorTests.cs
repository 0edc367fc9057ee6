using IxneLix.AurorNode;
using IxneLix.SceneResLoad;
using IxneLix.Tests.Home;
using IxneLix.Tests.Client;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Story
{
    // Story graphs with actors, camera, timeline, audio and UI nodes, and the skip of a graph.
    [Collection("Engine")]
    public class StoryActorTests
    {
        const int DialogueGraph = 30000001;
        const int ActorGraph = 30000004;

        // The skip button of the dialogue panel ends the graph at once, with its completion callback.
        [Fact]
        public void SkipEndsTheGraph()
        {
            StoryGame.Start();
            StoryGame.Run run = StoryGame.Play(DialogueGraph, RoadmapType.Decorate);
            ClientGame.Frames(60);
            UIBase panel = UIManager.Instance.FindOpenUI("UIConversation");

            panel.transform.Find("btn_skip$").GetComponent<Button>().onClick.Invoke();
            ClientGame.Frames(20);
            Assert.True(run.Completed);
            Assert.Equal(RoadmapState.Complete, run.Roadmap.State);
            Assert.Null(AurorNodeMgr.GetInstance().FindRoadMap(DialogueGraph));
            Assert.False(UIManager.Instance.IsUIOpen("UIConversation"));
        }

        // Loaded and started in the home as a task's story is (DialogueLoader, Scenario), the graph blacks the screen,
        // places Mia, moves the camera, walks Mia, plays her two animations, then a 1.5 s timeline cut, a screen mask,
        // the audio nodes and Mia's speech bubble (preloaded by the main panel), and ends. A swipe moves the home
        // camera only after the end.
        [Fact]
        public void ActorGraphPlaysToTheEnd()
        {
            HomeGame.Enter();
            bool loaded = false;
            DialogueLoader loader = new DialogueLoader();
            loader.Init();
            loader.Load(ActorGraph, () => loaded = true);
            ClientGame.Frames(2);
            Assert.True(loaded);
            Character mia;
            Assert.True(CharacterMgr.GetInstance().TryGetValue(1, out mia));
            GameObject timeline;
            Assert.True(TimelineMgr.GetInstance().TryGetValue("Tl_garden", out timeline));
            Assert.False(timeline.activeSelf);
            Camera camera = Camera.main;

            StoryGame.Run run = StoryGame.Play(ActorGraph, RoadmapType.Scenario);
            ClientGame.Frames(5);
            Assert.True(UIManager.Instance.IsUIOpen("UIBlack"));
            Assert.True(mia.gameObject.activeSelf);
            Assert.True(mia.transform.position.x > 1f && mia.transform.position.x < 3f);
            PlayerLoop.Touch(0, TouchPhase.Began, 800, 1700);
            ClientGame.Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Moved, 740, 1700);

            ClientGame.Frames(30);
            Assert.Equal(new Vector3(3, 0, 2), mia.transform.position);
            Assert.Equal(new Vector3(0, 6, -10), camera.transform.position);
            PlayerLoop.Touch(0, TouchPhase.Ended, 740, 1700);
            Assert.False(timeline.activeSelf);

            ClientGame.Frames(62);
            Transform cut = timeline.transform.Find("Cut_1");
            Assert.True(cut.gameObject.activeSelf);
            Assert.False(camera.enabled);
            Assert.False(timeline.transform.Find("Character/Crowd").gameObject.activeSelf);
            Assert.False(run.Completed);

            ClientGame.Frames(46);
            Assert.False(cut.gameObject.activeSelf);
            Assert.True(UIManager.Instance.IsUIOpen("ScreenMaskUI"));
            Assert.False(run.Completed);

            ClientGame.Frames(30);
            UIBase bubble = UIManager.Instance.FindOpenUI("UINpcBubble");
            Assert.NotNull(bubble);
            ClientGame.Frames(20);
            Assert.Equal("What a lovely garden!", bubble.transform.Find("AnchorPoint/Bubble1/Bubble1$/text1$").GetComponent<LocalizationText>().text);
            Assert.False(run.Completed);

            ClientGame.Frames(50);
            Assert.True(run.Completed);
            Assert.False(UIManager.Instance.IsUIOpen("UINpcBubble"));
            Assert.False(UIManager.Instance.IsUIOpen("ScreenMaskUI"));
            Assert.False(timeline.activeSelf);
            Assert.True(camera.enabled);
            PlayerLoop.Touch(0, TouchPhase.Began, 800, 1700);
            ClientGame.Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Moved, 740, 1700);
            ClientGame.Frames(2);
            PlayerLoop.Touch(0, TouchPhase.Ended, 740, 1700);
            Assert.True(camera.transform.position.x > 0.1f);
            Assert.False(UIManager.Instance.IsUIOpen("UIBlack"));
            Assert.False(CharacterMgr.GetInstance().TryGetValue(1, out mia));
            Assert.Null(GameObject.Find("Mia"));
        }
    }
}
