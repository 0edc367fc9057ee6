/*
 * Holds task UI state in static fields shared across the program for its lifetime. Clear resets
 * only the clicked task and the open list, and SetBulbPos drops z through Vector3-to-Vector2
 * conversion.
 */
namespace IxneLix.UI
{
    using System.Collections.Generic;
    using UnityEngine;

    public static class UITaskData
    {
        public static int lastClickTask;
        public static List<int> lastOpenList = new List<int>();
        public static float lastProgress;
        public static bool disableClickTask = true;
        public static Vector2 bulbPos = Vector2.zero;
        public static Vector3 giftBoxPos;

        public static void Clear()
        {
            lastClickTask = 0;
            lastOpenList.Clear();
        }

        public static void SetBulbPos(Vector3 pos)
        {
            bulbPos = pos;
        }
    }
}
