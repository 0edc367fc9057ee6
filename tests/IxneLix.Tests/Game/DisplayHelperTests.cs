using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using UnityEngine;
using Xunit;
using Position = IxneLix.Common.Game.Position;

namespace IxneLix.Tests.Game
{
    [Collection("Engine")]
    public class DisplayHelperTests
    {
        class Progress : IMoveProgress
        {
            public float CompletedPercent { get; set; }
            public bool IsCompleted { get; set; }
        }

        [Fact]
        public void MoveControllerReachesItsTargetOnTheLastFrame()
        {
            var obj = new GameObject("mover");
            var mover = new MoveController { Transform = obj.transform, Paused = true };
            mover.MoveTo(4, new Vector3(4, 0, 0));
            mover.Tick();
            mover.Tick();
            Assert.Equal(2f, obj.transform.position.x, 3);
            mover.Tick();
            mover.Tick();
            Assert.Equal(new Vector3(4, 0, 0), obj.transform.position);
            Assert.True(mover.Paused);

            mover.BezierMoveTo(10, Vector3.zero);
            for (int i = 0; i < 5; i++) mover.Tick();
            Assert.True(obj.transform.position.y > 0);
            for (int i = 0; i < 5; i++) mover.Tick();
            Assert.Equal(Vector3.zero, obj.transform.position);

            var progress = new Progress { CompletedPercent = 0.25f };
            mover.MoveTo(progress, Vector3.zero, new Vector3(0, -8, 0));
            Assert.Equal(-2f, obj.transform.position.y, 3);
            progress.IsCompleted = true;
            mover.Tick();
            Assert.Equal(-8f, obj.transform.position.y, 3);
            Object.Destroy(obj);
        }

        [Fact]
        public void PositionUtilsFollowsTheGravity()
        {
            var p = new Position(3, 3);
            Assert.Equal(new Position(3, 2), PositionUtils.GetNextPosByGravity(p, ESide.Side_Bottom));
            Assert.Equal(new Position(3, 4), PositionUtils.GetPrePosByGravity(p, ESide.Side_Bottom));
            Assert.Equal(new Position(2, 3), PositionUtils.GetPrePosByGravity(p, ESide.Side_Right));
            Assert.Equal(ESide.Side_TopLeft, PositionUtils.GetNegativeGravity(ESide.Side_BottomRight));
            Assert.Equal(eDropEndDriection.Left, PositionUtils.GetDropEndDriection(ESide.Side_Left));
        }
    }
}
