/*
 * Points along Bezier curves, for paths that tweens follow.
 */
using UnityEngine;

namespace IxneLix.Common.Utility
{
    public static class BezierUtils
    {
        private const int CubicPointCount = 20;

        /// <summary>
        /// count points (count >= 2) of the quadratic curve from start to end with one control point,
        /// the first at start and the last at end.
        /// </summary>
        public static Vector3[] GetBeizerList(Vector3 start, Vector3 control, Vector3 end, int count)
        {
            Vector3[] points = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                float t = (float)i / (count - 1);
                float u = 1f - t;
                points[i] = u * u * start + 2f * u * t * control + t * t * end;
            }
            return points;
        }

        /// <summary>
        /// 20 points of the cubic curve from start to end with two control points.
        /// </summary>
        public static Vector3[] GetBeizerList(Vector3 start, Vector3 control1, Vector3 control2, Vector3 end)
        {
            Vector3[] points = new Vector3[CubicPointCount];
            for (int i = 0; i < CubicPointCount; i++)
            {
                float t = (float)i / (CubicPointCount - 1);
                float u = 1f - t;
                points[i] = u * u * u * start + 3f * u * u * t * control1 + 3f * u * t * t * control2 + t * t * t * end;
            }
            return points;
        }
    }
}
