using IxneLix.Tests.Client;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Home
{
    [Collection("Engine")]
    public class HomeCameraTests
    {
        // A left swipe slides the home camera right (CameraMovement, revert) to its range end (5 units); held past
        // it the camera turns about the up axis, and on release it turns back.
        [Fact]
        public void SwipeMovesWithinRangeAndBouncesBack()
        {
            HomeGame.Enter();
            Transform camera = Camera.main.transform;
            float startX = camera.position.x;
            PlayerLoop.Touch(0, TouchPhase.Began, 800, 1700);
            ClientGame.Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Moved, 740, 1700);
            ClientGame.Frames(2);
            Assert.InRange(camera.position.x - startX, 0.1f, 1f);

            ClientGame.Frames(40);
            Assert.Equal(5f, camera.position.x - startX, 3);
            Assert.True(camera.eulerAngles.y > 1f);

            PlayerLoop.Touch(0, TouchPhase.Ended, 740, 1700);
            ClientGame.Frames(30);
            Assert.Equal(0f, camera.eulerAngles.y, 3);
        }

        // A task focus moves the camera 3 units along its range; the next swipe goes on from there.
        [Fact]
        public void SwipeAfterTaskFocusStartsWhereTheFocusLeftTheCamera()
        {
            HomeGame.Enter();
            Transform camera = Camera.main.transform;
            float startX = camera.position.x;
            IxneLix.Common.Task.TaskManager.OnTaskFocus(camera.position + camera.right * 3f);
            ClientGame.Frames(60);
            Assert.Equal(3f, camera.position.x - startX, 3);

            PlayerLoop.Touch(0, TouchPhase.Began, 800, 1700);
            ClientGame.Frames(1);
            PlayerLoop.Touch(0, TouchPhase.Moved, 740, 1700);
            ClientGame.Frames(2);
            PlayerLoop.Touch(0, TouchPhase.Ended, 740, 1700);
            ClientGame.Frames(1);
            Assert.InRange(camera.position.x - startX, 3.1f, 4f);
        }
    }
}
