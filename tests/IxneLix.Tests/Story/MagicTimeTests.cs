using IxneLix.AurorNode;
using IxneLix.Tests.Client;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace IxneLix.Tests.Story
{
    // The magic-time node of graph 30000003 opens UIMagicTimePanel on its game, 3 of magictime_config (trace points
    // 1, 7, 8): after the guide line, the player touches a point, drags through the others and lets go.
    [Collection("Engine")]
    public class MagicTimeTests
    {
        const int MagicGraph = 30000003;

        // The rating follows the failed traces before the right one (perfect, great, cool, good); the skip button
        // shows after the third failure and hides again on success; the panel closes and the graph ends.
        [Fact]
        public void RatedFromTheTracedPoints()
        {
            StoryGame.Start();
            string[] ratings = { "img_perfect$", "img_great$", "img_cool$", "img_good$" };
            for (int failures = 0; failures < ratings.Length; failures++)
            {
                StoryGame.Run run = StoryGame.Play(MagicGraph, RoadmapType.Decorate);
                ClientGame.Frames(90);
                UIBase panel = UIManager.Instance.FindOpenUI("UIMagicTimePanel");
                Transform bg = panel.transform.Find("img_bg");

                for (int i = 0; i < failures; i++)
                {
                    Trace(panel, 1, 5);
                    Assert.True(bg.Find("effect_result/img_failed$").gameObject.activeSelf);
                    Assert.Equal(i == 2, bg.Find("btn_skip$").gameObject.activeSelf);
                    ClientGame.Frames(50);
                }
                Trace(panel, 1, 7, 8);
                Assert.True(bg.Find("effect_result/" + ratings[failures]).gameObject.activeSelf);
                Assert.False(bg.Find("btn_skip$").gameObject.activeSelf);
                Assert.False(run.Completed);

                ClientGame.Frames(70);
                Assert.True(run.Completed);
                Assert.False(UIManager.Instance.IsUIOpen("UIMagicTimePanel"));
            }
        }

        // Touch the first point, drag into the others, let go.
        static void Trace(UIBase panel, params int[] points)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            for (int i = 0; i < points.Length; i++)
            {
                GameObject point = panel.transform.Find("img_bg/points#/point" + points[i] + "$").gameObject;
                if (i == 0)
                {
                    ExecuteEvents.Execute(point, data, ExecuteEvents.pointerDownHandler);
                    ExecuteEvents.Execute(panel.gameObject, data, ExecuteEvents.beginDragHandler);
                }
                else
                {
                    ExecuteEvents.Execute(point, data, ExecuteEvents.pointerEnterHandler);
                }
                ExecuteEvents.Execute(point, data, ExecuteEvents.pointerExitHandler);
            }
            ExecuteEvents.Execute(panel.gameObject, data, ExecuteEvents.endDragHandler);
        }
    }
}
