// Stand-in for EasyTouch's Gesture: what one gesture event reports (finger positions and movement, the pinch
// change, how many fingers are down) and the object under the finger.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int touchCount;
        public Vector2 startPosition;
        public Vector2 position;
        // Movement since the previous frame, and since the gesture started.
        public Vector2 deltaPosition;
        public Vector2 swipeVector;
        // Change of the distance between two fingers since the previous frame, in pixels.
        public float deltaPinch;
        public float actionTime;
        public GameObject pickedObject;

        // The object whose collider is under the finger now (cast from the main camera).
        public GameObject GetCurrentPickedObject()
        {
            return EasyTouch.Pick(position);
        }
    }
}
