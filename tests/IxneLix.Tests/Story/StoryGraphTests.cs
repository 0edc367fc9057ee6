/*
 * Each test starts the client through StoryGame.Start, plays a graph with StoryGame.Play and then
 * advances the engine by fixed frame counts with ClientGame.Frames before reading the open panel,
 * the roadmap's state, the manager's lookup by graph id and the completion flag that Play's
 * callback sets. The two helpers at the end reach the conversation panel's content text and next
 * button by child path, so a renamed child makes the Find return null and the test fail there.
 */
using IxneLix.AurorNode;
using IxneLix.Common.ClientEvents;
using IxneLix.Tests.Client;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Story
{
    // Story graphs from conf/data_xmlsheet/node_graph, started as HDSelectState starts them.
    [Collection("Engine")]
    public class StoryGraphTests
    {
        const int DialogueGraph = 30000001;
        const int WaitGraph = 30000002;

        // Mask, a named conversation line, an aside, a sound and a timer: each line types out, a click goes on,
        // and the graph ends and calls back.
        [Fact]
        public void DialogueGraphPlaysToTheEnd()
        {
            StoryGame.Start();
            StoryGame.Run run = StoryGame.Play(DialogueGraph, RoadmapType.Decorate);
            // The roadmap is already in Start state as Play returns, before any frame has run.
            Assert.Equal(RoadmapState.Start, run.Roadmap.State);

            ClientGame.Frames(60);
            UIBase panel = UIManager.Instance.FindOpenUI("UIConversation");
            Assert.NotNull(panel);
            Assert.Equal("Mia", panel.transform.Find("img_name$/txt_name$").GetComponent<Text>().text);
            Assert.True(panel.transform.Find("img_name$/Purple").gameObject.activeSelf);
            Assert.False(panel.transform.Find("img_name$/Blue").gameObject.activeSelf);
            Assert.Equal("The garden needs some care.", Content(panel));
            Next(panel);

            ClientGame.Frames(60);
            // Looked up afresh after the click, so the checks read whatever conversation panel is
            // open now.
            panel = UIManager.Instance.FindOpenUI("UIConversation");
            Assert.False(panel.transform.Find("img_name$").gameObject.activeSelf);
            Assert.Equal("Later that day...", Content(panel));
            Assert.False(run.Completed);
            Next(panel);

            ClientGame.Frames(20);
            Assert.True(run.Completed);
            Assert.Equal(RoadmapState.Complete, run.Roadmap.State);
            // Once complete, the manager no longer finds the graph by its id.
            Assert.Null(AurorNodeMgr.GetInstance().FindRoadMap(DialogueGraph));
            Assert.False(UIManager.Instance.IsUIOpen("UIConversation"));
        }

        // A paused graph holds its timer; resumed, it ends; stopped, it ends without its callback.
        [Fact]
        public void PauseResumeAndStop()
        {
            StoryGame.Start();
            StoryGame.Run run = StoryGame.Play(WaitGraph, RoadmapType.Decorate);

            // Pause and Resume act on the manager, not on the run; the run must stay incomplete
            // across 90 paused frames and then complete within 70 after Resume.
            AurorNodeMgr.GetInstance().Pause();
            ClientGame.Frames(90);
            Assert.False(run.Completed);
            AurorNodeMgr.GetInstance().Resume();
            ClientGame.Frames(70);
            Assert.True(run.Completed);

            run = StoryGame.Play(WaitGraph, RoadmapType.Decorate);
            // Removed with true, the graph is dropped without its completion callback, so
            // Completed stays false and the lookup returns null.
            AurorNodeMgr.GetInstance().RemoveAndClear(WaitGraph, true);
            ClientGame.Frames(90);
            Assert.False(run.Completed);
            Assert.Null(AurorNodeMgr.GetInstance().FindRoadMap(WaitGraph));
        }

        // The item event node ends the graph when its item's conversation starts, before the timer would.
        [Fact]
        public void ItemEventNodeWaitsForItsEvent()
        {
            StoryGame.Start();
            StoryGame.Run run = StoryGame.Play(WaitGraph, RoadmapType.Decorate);

            ClientGame.Frames(5);
            // The event with the id from GetActorId(4) must leave the run open, while the one from
            // GetActorId(5) ends it; two frames after each push let the event be handled.
            ClientEventHelper.PushEvent(GameEventID.E_AURORA_CONVERSATION_START, WaitGraph, run.Roadmap.GetActorId(4));
            ClientGame.Frames(2);
            Assert.False(run.Completed);
            ClientEventHelper.PushEvent(GameEventID.E_AURORA_CONVERSATION_START, WaitGraph, run.Roadmap.GetActorId(5));
            ClientGame.Frames(2);
            Assert.True(run.Completed);
        }

        static string Content(UIBase panel)
        {
            return panel.transform.Find("txt_content$").GetComponent<LocalizationText>().text;
        }

        static void Next(UIBase panel)
        {
            // onClick is invoked directly, with no pointer event, so the listeners run whatever
            // the input state.
            panel.transform.Find("btn_next$").GetComponent<Button>().onClick.Invoke();
        }
    }
}
